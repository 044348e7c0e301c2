/*
 * Dialog for picking one or more text logs from a tree of log repositories; the chosen logs come
 * back in Values as RepositoryTextLogId objects. On Shown it builds the whole tree under a
 * LogRepositoriesTreeNode and preselects the repository matching the given provider, or else one
 * whose role is LogRepository. OK returns the highlighted node when it is an unchecked text log,
 * and otherwise every checked text-log node. Double-click returns the highlighted log. Search
 * passes the selected repository and host group to a criteria form and takes that form's result;
 * Ctrl+A checks every node and Ctrl+F starts a search.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Drawing;

using ServerManager.Lib.Properties;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.LogRepository
{
  /// <summary>
  /// Form for selecting multiple Text logs.
  /// </summary>
  public class SelectTextLogsForm : CBForm
  {
    private System.ComponentModel.IContainer components;
    private CBTreeView tvw;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    private Button btnSelect;
    /// <summary>
    /// Configuration passed to the tree nodes and to the search form.
    /// </summary>
    private Dats dats;
    /// <summary>
    /// Created in Load, so Search depends on Load having run first.
    /// </summary>
    private SearchTextLogCriteriaForm searchCriteriaForm;
    
    /// <summary>
    /// Repository to preselect; null means preselect a node whose role is LogRepository.
    /// </summary>
    private DataProviderCfg initialDpCfg;

    /// <summary>
    /// Read by the caller after an OK result; Search replaces this list object instead of filling
    /// it.
    /// </summary>
    public List<RepositoryTextLogId> Values = new List<RepositoryTextLogId>();
    
    /// <summary>
    /// Constructor to initialize the form.
    /// </summary>
    /// <param name="dats">The configuration data.</param>
    public SelectTextLogsForm(Dats dats)
    {
      this.dats = dats;
      InitializeComponent();
      tvw.ImageList = MainFormHelper.IMainForm.TreeViewImageList;
    }

    public SelectTextLogsForm(Dats dats, DataProviderCfg dpCfg)
    {
      this.dats = dats;
      this.initialDpCfg = dpCfg;
      InitializeComponent();
      tvw.ImageList = MainFormHelper.IMainForm.TreeViewImageList;
    }

    private void SelectTextLogsForm_Load(object sender, System.EventArgs e)
    {
      searchCriteriaForm = new SearchTextLogCriteriaForm(this.dats);
    }

    #region Form data management

		/// <summary>
		/// An error while populating is shown in a message box, and the default cursor is restored
		/// whether or not loading failed.
		/// </summary>
		private void SelectTextLogsForm_Shown(object sender, EventArgs e)
		{
      try
      {
        this.SetWaitCursor();
        PopulateNodes();
        if (this.tvw.Nodes.Count > 0)
        {
          this.tvw.Nodes[0].EnsureVisible();
        }
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
      this.Cursor = System.Windows.Forms.Cursors.Default;
    }
    
    /// <summary>
    /// Values is rebuilt on each press. An unchecked highlighted text log wins over any checked
    /// nodes, and checked nodes are gathered only when it does not apply. An empty result shows an
    /// error and keeps the dialog open, because DialogResult is set only on success.
    /// </summary>
    private void btnOK_Click(object sender, System.EventArgs e)
    {
      try
      {
        this.Values.Clear();
        if (tvw.SelectedNode != null && !this.tvw.SelectedNode.Checked)
        {
          TextLogTreeNode tn = this.tvw.SelectedNode as TextLogTreeNode;
          if (tn != null && !Values.Contains(tn.RepositoryLogId))
          {
            Values.Add(tn.RepositoryLogId);
          }
        }
        if (Values.Count == 0)
        {
          AddCheckedTreeNodesToList(this.tvw.Nodes);
        }
        if (Values.Count == 0)
        {
          throw new Exception("Please select at least one Text Log.");
        }
        this.DialogResult = DialogResult.OK;
      }
      catch (System.Exception ex)
      {
        ServerManager.Lib.Forms.CBMessageBox.Show(ex);
      }
    }

    private void btnSelect_Click(object sender, EventArgs e)
		{
      Search();
    }

    /// <summary>
    /// Only a text-log node closes the dialog; double-clicking a repository or host node does
    /// nothing in this handler.
    /// </summary>
    private void tvw_DoubleClick(object sender, System.EventArgs e)
    {
      if (this.tvw.SelectedNode != null)
      {
        TextLogTreeNode tn = this.tvw.SelectedNode as TextLogTreeNode;
        if (tn != null)
        {
          if(!Values.Contains(tn.RepositoryLogId))
          {
            Values.Add(tn.RepositoryLogId);
          }
          this.DialogResult = DialogResult.OK;
        }
      }
    }

    /// <summary>
    /// Ctrl+A checks nodes at every level, including repository and host nodes, but only text-log
    /// nodes count when OK gathers checked nodes.
    /// </summary>
    private void tvw_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (e.KeyData == (Keys.A | Keys.Control))
      {
        Check(this.tvw.Nodes);
      }
      if (e.KeyData == (Keys.F | Keys.Control))
      {
        Search();
      }
    }

    private void Form_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
    {
      CBHelpNavigator.Show(122);
    }   

  /// <summary>
  /// Walks the whole tree depth-first and also descends into unchecked nodes, so a checked log
  /// under an unchecked host is still collected. Contains relies on RepositoryTextLogId.Equals to
  /// skip duplicates.
  /// </summary>
  private void AddCheckedTreeNodesToList(TreeNodeCollection nodes)
    {
      foreach (TreeNode tn in nodes)
      {
        if (tn.Checked)
        {
          if (tn is TextLogTreeNode)
          {
            RepositoryTextLogId id = ((TextLogTreeNode)tn).RepositoryLogId;
            if (!Values.Contains(id))
            {
              Values.Add(id);
            }
          }
        }
        AddCheckedTreeNodesToList(tn.Nodes);
      }
    }

    private void Check(System.Windows.Forms.TreeNodeCollection nodes)
    {
      foreach (System.Windows.Forms.TreeNode tn in nodes)
      {
        tn.Checked = true;
        Check(tn.Nodes);
      }
    }

    /// <summary>
    /// Climbs parents until a LogRepositoryTreeNode is found, so tn is expected to lie under a
    /// repository node.
    /// </summary>
    private LogRepositoryTreeNode GetCurrentLogRepositoryTreeNode(TreeNode tn)
    {
      if(tn is LogRepositoryTreeNode)
      {
        return (LogRepositoryTreeNode)tn;
      }
      return GetCurrentLogRepositoryTreeNode(tn.Parent);
    }

    /// <summary>
    /// Refreshes and recurses through every level, so the whole tree is loaded up front. Each
    /// matching repository node overwrites SelectedNode, so the last match in tree order stays
    /// selected. An exception is shown and ends the loop at that level only; callers higher up
    /// carry on with their siblings.
    /// </summary>
    private void LoadChildren(BaseTreeNode tn)
    {
      try
      {
        tn.RefreshChildren();
        foreach (BaseTreeNode compTn in tn.Nodes)
        {
          LogRepositoryTreeNode lrtn = compTn as LogRepositoryTreeNode;
          if (lrtn != null)
          {
            if (initialDpCfg != null)
            {
              if (lrtn.Cfg.Id == initialDpCfg.Id)
              {
                tvw.SelectedNode = lrtn;
              }
            }
            else if (lrtn.Cfg.Role == DataProviderRoles.LogRepository)
            {
              tvw.SelectedNode = lrtn;
            }
          }
          LoadChildren(compTn);
        }
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }

    /// <summary>
    /// Rebuilds the tree from scratch; after loading, the root and the preselected repository are
    /// expanded.
    /// </summary>
    private void PopulateNodes()
    {
      this.tvw.Nodes.Clear();
      LogRepositoriesTreeNode ltn = new LogRepositoriesTreeNode(this.dats, null);
      this.tvw.Nodes.Add(ltn);
      LoadChildren(ltn);
      ltn.Expand();
      if (this.tvw.SelectedNode != null)
      {
        this.tvw.SelectedNode.Expand();
      }
    }

    /// <summary>
    /// With nothing selected it falls back to the root node. A host-group selection is resolved to
    /// its enclosing repository and is also passed on as the search scope. Any node that is neither
    /// a repository nor a host group raises the no-selection error. On OK from the criteria form
    /// its SelectedRepLogs become Values and this dialog closes with OK.
    /// </summary>
    private void Search()
    {
      try
      {
        if(tvw.SelectedNode==null)
        {
          if(tvw.Nodes.Count==0)
          {
            throw new Exception(Resources.STR_SELECT_LOG_ERROR_NO_NODES);
          }
          tvw.SelectedNode=tvw.Nodes[0];
        }
        LogRepositoryTreeNode lrtn=tvw.SelectedNode as LogRepositoryTreeNode;
        HostGroupTreeNode htn = tvw.SelectedNode as HostGroupTreeNode;
        if (htn != null)
        {
          lrtn = this.GetCurrentLogRepositoryTreeNode(htn);
        }
        if (lrtn == null)
        {
          throw new Exception(Resources.STR_SELECT_LOG_ERROR_NO_SELECTION);
        }
        this.searchCriteriaForm.SearchIn(lrtn,htn);
        if (DialogResult.OK == this.searchCriteriaForm.ShowDialog(this))
        {
          this.Values = searchCriteriaForm.SelectedRepLogs;
          this.DialogResult = DialogResult.OK;
        }
      }
      catch (System.Exception ex)
      {
        ServerManager.Lib.Forms.CBMessageBox.Show(ex);
      }
      this.Cursor = System.Windows.Forms.Cursors.Default;
    }

    #endregion Form data management

    #region Form generated Code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectTextLogsForm));
      this.tvw = new ServerManager.Lib.Forms.CBTreeView();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnSelect = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // tvw
      // 
      this.tvw.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tvw.CheckBoxes = true;
      this.tvw.HideSelection = false;
      this.tvw.Location = new System.Drawing.Point(0, 0);
      this.tvw.Name = "tvw";
      this.tvw.Size = new System.Drawing.Size(392, 436);
      this.tvw.TabIndex = 0;
      this.tvw.DoubleClick += new System.EventHandler(this.tvw_DoubleClick);
      this.tvw.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tvw_KeyDown);
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(308, 444);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(80, 24);
      this.btnCancel.TabIndex = 2;
      this.btnCancel.Text = "Cancel";
      // 
      // btnOK
      // 
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOK.Location = new System.Drawing.Point(220, 444);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(80, 24);
      this.btnOK.TabIndex = 1;
      this.btnOK.Text = "OK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnSelect
      // 
      this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnSelect.Image = global::ServerManager.Lib.Properties.Resources.find;
      this.btnSelect.Location = new System.Drawing.Point(8, 444);
      this.btnSelect.Name = "btnSelect";
      this.btnSelect.Size = new System.Drawing.Size(80, 24);
      this.btnSelect.TabIndex = 3;
      this.btnSelect.Text = "&Search...";
      this.btnSelect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btnSelect.UseVisualStyleBackColor = true;
      this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
      // 
      // SelectTextLogsForm
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(392, 473);
      this.Controls.Add(this.btnSelect);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.tvw);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(340, 400);
      this.Name = "SelectTextLogsForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Select Multiple Text Logs";
      this.Load += new System.EventHandler(this.SelectTextLogsForm_Load);
      this.Shown += new System.EventHandler(this.SelectTextLogsForm_Shown);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form_HelpRequested);
      this.ResumeLayout(false);

    }
    #endregion Form generated Code Code

  }
}
