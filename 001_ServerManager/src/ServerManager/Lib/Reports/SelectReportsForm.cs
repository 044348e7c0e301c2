/*
 * Lets the user pick one or more reports from a tree of report groups, optionally filtered to one
 * configured report type. When the form is shown, PopulateControls fills the type list, and
 * selecting its first entry triggers PopulateNodes, which rebuilds the tree. Each later type
 * change rebuilds the tree again. OK runs SelectReports to collect the choice into values, which
 * the caller reads through Values, while a double-click returns one report directly. The same
 * collection step drives Delete, which removes the chosen reports from the stored data and from
 * the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Reports
{
    public partial class SelectReportsForm : CBForm
    {
        #region Private Fields

        /// <summary>
        /// Placed first in the filter list only when more than one type is configured; it is a
        /// string rather than a report definition, so selecting it gives no filter.
        /// </summary>
        private const string ALL = "(ALL)";

        private Dats dats;
        /// <summary>
        /// Applied only when OK is pressed; Delete never restricts the selection to one type.
        /// </summary>
        private bool enforceSingleType;
        private List<ReportCfg> values = new List<ReportCfg>();

        #endregion
        #region Constructors

        public SelectReportsForm(Dats dats, bool enforceSingleType)
        {
            this.dats = dats;
            this.enforceSingleType = enforceSingleType;

            InitializeComponent();

            tvw.ImageList = MainFormHelper.IMainForm.TreeViewImageList;
        }

        #endregion
        #region Public Properties

        public List<ReportCfg> Values
        {
            get
            {
                // Each read builds a new list sorted by name, so changes made by the caller don't
                // touch values.
                return values.OrderBy(i => i.Name).ToList();
            }
        }

        #endregion
        #region Private Properties

        private IReportDefinition FilteredReportDefinition
        {
            get
            {
                // Null when nothing is selected or when the ALL entry is selected; PopulateNodes
                // treats null as no filter.
                return cbxTypes.SelectedItem as IReportDefinition;
            }
        }

        #endregion
        #region Event Handlers

        private void SelectReportsForm_Shown(object sender, EventArgs e)
        {
            try
            {
                SetWaitCursor();

                PopulateControls();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            // Sits outside the try so the cursor is reset even when populating fails.
            SetDefaultCursor();
        }

        private void cbxTypes_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                PopulateNodes();

                if (tvw.Nodes.Count > 0)
                {
                    tvw.Nodes[0].EnsureVisible();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Zero is the top-level parent id, as used by PopulateNodes; it is kept unless the
                // selected node is a report group.
                uint parentGroupId = 0;
                ReportGroupTreeNode tn = tvw.SelectedNode as ReportGroupTreeNode;
                if (tn != null)
                {
                    parentGroupId = tn.GroupId;
                }

                SelectReportTypeForm typeForm = new SelectReportTypeForm(dats);
                if (DialogResult.OK == typeForm.ShowDialog())
                {
                    ReportCfgForm form = new ReportCfgForm(dats, parentGroupId, typeForm.Def.Type);
                    if (DialogResult.OK == form.ShowDialog(this))
                    {
                        //  report was probably added, grab it for selection

                        PopulateNodes();

                        // Rebuilding the tree discards earlier checks and selection, so the view
                        // is scrolled back to the top.
                        if (tvw.Nodes.Count > 0)
                        {
                            tvw.Nodes[0].EnsureVisible();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                //  select the nodes
                SelectReports(false);

                // The list shown comes from Values, sorted by name; SelectReports throws first
                // when nothing is chosen, and the handler then only shows that message.
                if (DialogResult.Yes == CBMessageBox.AskQuestion("Are you sure you want to delete the following reports:\r\n\r\n" + Values.Cast<object>().ToListString()))
                {
                    SetWaitCursor();
                    foreach (ReportCfg cfg in values)
                    {
                        dats.ReportsDat.DeleteItem(cfg, false);
                    }
                    // All deletions are written with a single save after the loop.
                    dats.ReportsDat.Save();

                    // Nodes are removed in place rather than by rebuilding the tree, so the
                    // remaining checks survive.
                    foreach (TreeNode tn in tvw.GetSelectedTreeNodes())
                    {
                        tn.Remove();
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            SetDefaultCursor();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // If SelectReports throws, DialogResult is not set, so the form stays open after
                // the message.
                SelectReports(enforceSingleType);

                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void tvw_DoubleClick(object sender, EventArgs e)
        {
            if (tvw.SelectedNode != null)
            {
                ReportTreeNode node = tvw.SelectedNode as ReportTreeNode;
                if (node != null)
                {
                    // Earlier picks are dropped and only this report is returned; the form closes
                    // at once and SelectReports is not called here.
                    values.Clear();
                    values.Add(node.Cfg);

                    DialogResult = DialogResult.OK;
                }
            }
        }

        private void tvw_KeyDown(object sender, KeyEventArgs e)
        {
            // Checks every node, groups and root included; only report nodes are collected later.
            if (e.KeyData == (Keys.A | Keys.Control))
            {
                //  Ctrl+A

                Check(tvw.Nodes);
            }
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(HelpTopics.SELECT_MULTIPLE_REPORTS);
        }

        #endregion
        #region Private Functions

        /// <summary>
        /// Recurses into every node's children whether or not the parent is checked; a checked
        /// group adds nothing itself, and a report already in values is skipped.
        /// </summary>
        private void AddCheckedTreeNodesToList(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked && node is ReportTreeNode)
                {
                    ReportCfg cfg = ((ReportTreeNode)node).Cfg;
                    if (!values.Contains(cfg))
                    {
                        values.Add(cfg);
                    }
                }

                AddCheckedTreeNodesToList(node.Nodes);
            }
        }

        private void Check(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                node.Checked = true;

                Check(node.Nodes);
            }
        }

        private void PopulateControls()
        {
            // Example: with three configured types the list gets ALL plus three definitions sorted
            // by name, and ALL is selected, so no filter applies. With one type only its
            // definition is listed and selected, so the tree is filtered to it. With none, nothing
            // is selected and PopulateNodes is not called from here.
            ReportTypes[] types = dats.ReportsDat.GetConfiguredReportTypes();

            if (types.Length > 1)
            {
                cbxTypes.Items.Add(ALL);
            }

            IReportDefinition[] defs = new IReportDefinition[types.Length];

            for (int i = 0; i < types.Length; i++)
            {
                defs[i] = ReportFactory.GetDefinition(types[i]);
            }

            cbxTypes.Items.AddRange(defs.OrderBy(i => i.Name).ToArray());

            if (cbxTypes.Items.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, which builds the tree.
                cbxTypes.SelectedIndex = 0;
            }
        }

        private void PopulateNodes()
        {
            tvw.Nodes.Clear();

            ReportsTreeNode treeNode = new ReportsTreeNode(dats, null);
            tvw.Nodes.Add(treeNode);
            PopulateNodes(0, treeNode.Nodes);

            treeNode.Expand();
            if (FilteredReportDefinition != null)
            {
                // With a filter, all groups are expanded so that matching reports nested in groups
                // are visible.
                tvw.ExpandAll();
            }
        }

        /// <summary>
        /// Adds the report groups under parentId sorted by text and fills each one recursively,
        /// then adds the reports of that parent after them, also sorted by text. Groups are added
        /// even when the filter leaves them without reports.
        /// </summary>
        private void PopulateNodes(uint parentId, TreeNodeCollection nodes)
        {
            List<BaseTreeNode> childNodes;

            //  children
            childNodes = null;
            foreach (ReportGroupCfg cfg in dats.ReportGroupsDat.GetChildren(parentId))
            {
                if (childNodes == null)
                {
                    childNodes = new List<BaseTreeNode>();
                }
                childNodes.Add(new ReportGroupTreeNode(null, cfg));
            }
            if (childNodes != null)
            {
                nodes.AddRange(childNodes.OrderBy(i => i.Text).ToArray());

                foreach (BaseTreeNode n in nodes)
                {
                    ReportGroupTreeNode node = n as ReportGroupTreeNode;
                    if (node != null)
                    {
                        PopulateNodes(node.GroupId, node.Nodes);
                    }
                }
            }

            //  items
            childNodes = null;
            IReportDefinition def = FilteredReportDefinition;

            // Without a filter every report in the group is listed; with one, only reports of that
            // type.
            foreach (ReportCfg cfg in def == null ? 
                dats.ReportsDat.GetReportGroupItems(parentId) :
                dats.ReportsDat.GetReportGroupItems(parentId, def.Type))
            {
                if (childNodes == null)
                {
                    childNodes = new List<BaseTreeNode>();
                }
                ReportTreeNode node = new ReportTreeNode(null, cfg, null);
                childNodes.Add(node);
            }
            if (childNodes != null)
            {
                nodes.AddRange(childNodes.OrderBy(i => i.Text).ToArray());
            }
        }
      
        /// <summary>
        /// The selected node wins: if it is an unchecked report, only that report is returned and
        /// checked nodes are ignored; otherwise all checked reports are collected. Example: with
        /// report A selected but unchecked and B and C checked, the result is just A.
        /// </summary>
        private void SelectReports(bool _enforceSingleType)
        {
            values.Clear();

            //  if the selected node isn't checked, add it too

            if (tvw.SelectedNode != null && !tvw.SelectedNode.Checked)
            {
                ReportTreeNode node = tvw.SelectedNode as ReportTreeNode;
                if (node != null && !values.Contains(node.Cfg))
                {
                    values.Add(node.Cfg);
                }
            }

            //  add all other checked nodes

            if (values.Count == 0)
            {
                AddCheckedTreeNodesToList(tvw.Nodes);
            }

            //  error if none are selected

            if (values.Count == 0)
            {
                throw new Exception("Please select at least one report.");
            }

            //  error if there are no "like" types of reports, if specified

            if (_enforceSingleType)
            {
                List<ReportTypes> types = new List<ReportTypes>();
                foreach (ReportCfg cfg in values)
                {
                    if (!types.Contains(cfg.BaseCfg.Type))
                    {
                        types.Add(cfg.BaseCfg.Type);
                    }
                }

                if (types.Count > 1)
                {
                    // Clears every check as well as values before reporting the mixed types, so
                    // the user starts the selection again.
                    tvw.CheckAll(false);
                    values.Clear();
                    throw new Exception(string.Format(Resources.STR_SELECT_REPORTS_ERROR,
                        types.Cast<object>().ToListString()));
                }
            }
        }
        #endregion
    }
}
