/*
 * A modal dialog that lists report definitions and categories in a tree, where category nodes
 * recursively hold their reports and subcategories. Selecting a node shows its help text and
 * enables Select. Pressing Select, or double-clicking, on a licensed report node stores that
 * definition in Def and closes the dialog with OK. The tree is filled when the form is shown, not
 * in the constructor.
 */
using System;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports
{
  public partial class SelectReportTypeForm : Form
  {
    /// <summary>
    /// Stays null unless the dialog closes with OK through btnOk_Click.
    /// </summary>
    public IReportDefinition Def = null;

    Dat.Dats dats;

    public SelectReportTypeForm( Dat.Dats dats )
    {
      this.dats = dats;
      InitializeComponent();
    }

    private void SelectReportTypeForm_Shown( object sender, EventArgs e )
    {
      try
      {
        // Uncategorised definitions are added at the root ahead of the categories.
        foreach ( IReportDefinition def in ReportFactory.Definitions )
          tvw.Nodes.Add( new ReportTreeNode(dats, def ) );

        foreach ( IReportCategoryDefinition catDef in ReportFactory.Categories )
          tvw.Nodes.Add( new CategoryTreeNode( dats, catDef ) );
        
        tvw.ExpandAll();
      }
      catch ( Exception ex )
      {        
        CBMessageBox.Show( ex );
      }
    }

    void btnOk_Click( object sender, EventArgs e )
    {
      try
      {
        // Category nodes are not ReportTreeNode, so Select on a category does nothing even though
        // the button is enabled.
        ReportTreeNode node = tvw.SelectedNode as ReportTreeNode;
        if ( node != null )
        {
          // Unlicensed reports appear grey but can be selected; the license is checked here, the
          // message is shown and the dialog stays open.
          if (!dats.IsReportLicensed(node.Def.Type))
            throw new Exception("Sorry this report is not available with your current licensing.");

          Def = node.Def;
          // Setting DialogResult on a modal form closes it.
          this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
      }
      catch ( Exception ex )
      {        
        CBMessageBox.Show( ex );
      }
    }

    private void tvwMonitors_AfterSelect( object sender, TreeViewEventArgs e )
    {
      try
      {
        IDefinitionNode node = e.Node as IDefinitionNode;
        if ( node != null )
          txtHelp.Text = node.HelpText;

        // Both report and category nodes implement IDefinitionNode, so either type enables the
        // button.
        btnOk.Enabled = ( node != null );
      }
      catch ( Exception ex )
      {        
        CBMessageBox.Show( ex );
      }
    }

    private void tvwMonitors_NodeMouseDoubleClick( object sender, TreeNodeMouseClickEventArgs e )
    {
      // Double-click reuses the Select path, including its licensing check.
      btnOk_Click( sender, e );
    }

    /// <summary>
    /// Lets the selection handler read help text without knowing which node type was chosen.
    /// </summary>
    private interface IDefinitionNode
    {
      String HelpText { get; }
    }

    private void Form_HelpRequested( object sender, HelpEventArgs hlpevent )
    {
      CBHelpNavigator.Show( 102 );
    }

    private class ReportTreeNode : TreeNode, IDefinitionNode
    {
      public IReportDefinition Def;

      public ReportTreeNode( Dat.Dats dats, IReportDefinition def )
        : base( def.Name )
      {
        Def = def;

        // Licensing is evaluated once, when the node is built.
        ForeColor = dats.IsReportLicensed(def.Type) ? System.Drawing.Color.Black : System.Drawing.Color.Gray;

        SelectedImageIndex = ImageIndex = 1;
      }

      public String HelpText
      {
        get { return Def.Description; }
      }
    }

    private class CategoryTreeNode : TreeNode, IDefinitionNode
    {
      public IReportCategoryDefinition Def;

      Dat.Dats dats;

      public CategoryTreeNode( Dat.Dats dats, IReportCategoryDefinition catDef )
        : base( catDef.Name )
      {        
        this.dats = dats;

        Def = catDef;

        // Unavailable categories are greyed out; the others keep the default colour.
        this.ForeColor = catDef.IsAvailable ? ForeColor : System.Drawing.Color.Gray;

        SelectedImageIndex = ImageIndex = 0;

        // Reports are added before subcategories, and each subcategory builds its own subtree
        // recursively.
        foreach ( IReportDefinition def in catDef.Definitions )
          Nodes.Add( new ReportTreeNode( dats, def ) );

        foreach ( IReportCategoryDefinition childCatDef in catDef.SubCategoryDefinitions )
        {
          this.Expand();
          Nodes.Add( new CategoryTreeNode( dats, childCatDef ) );
        }
      }

      public String HelpText
      {
        get { return Def.Description; }
      }
    }
  }
}
