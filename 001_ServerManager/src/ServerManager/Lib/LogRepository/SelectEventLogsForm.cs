/*
 * Shows a dialog with a checkable tree of log repositories, from which the caller collects event
 * log ids and, optionally, host group ids after an OK result. On Shown, the tree is built from a
 * root node, every level is refreshed recursively, and one repository node is preselected. OK
 * keeps just the highlighted node when it is unchecked, and otherwise gathers every checked node;
 * Search hands the choice to a separate criteria dialog. Three static factories also map a data
 * provider configuration to a concrete repository class, chosen by the configuration's concrete
 * type or type code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.LogRepository
{
    public class SelectEventLogsForm : CBForm
    {
        /// <summary>
        /// Created in the Load handler and reused by every later Search call.
        /// </summary>
        SearchEventLogCriteriaForm searchCriteriaForm = null;
        private Dats dats;
        /// <summary>
        /// Null when the two-argument constructor is used; LoadChildren then preselects a node
        /// whose role is LogRepository instead of matching an id.
        /// </summary>
        private DataProviderCfg initialDpCfg;
        /// <summary>
        /// When false, host group nodes are ignored both for the highlighted node and for checked
        /// nodes, and GroupValues stays empty.
        /// </summary>
        private bool enableGroupSelection;

        private System.ComponentModel.IContainer components = null;
        private CBTreeView tvw;
        private Button btnCancel;
        private Button btnOK;
        private Button btnSelect;

        /// <summary>
        /// Read by the caller after an OK result. OK rebuilds both lists from scratch, double-click
        /// adds to Values, and Search replaces Values with another list.
        /// </summary>
        public List<RepositoryEventLogId> Values = new List<RepositoryEventLogId>();
        public List<RepositoryGroupId> GroupValues = new List<RepositoryGroupId>();

        public SelectEventLogsForm(Dats dats, bool enableGroupSelection)
        {
            this.dats = dats;
            this.enableGroupSelection = enableGroupSelection;
            this.InitializeComponent();
            // Uses the main form's shared image list so tree node icons match the main tree.
            this.tvw.ImageList = MainFormHelper.IMainForm.TreeViewImageList;
        }

        public SelectEventLogsForm(Dats dats, DataProviderCfg dpCfg, bool enableGroupSelection)
        {
            this.dats = dats;
            this.initialDpCfg = dpCfg;
            this.enableGroupSelection = enableGroupSelection;
            this.InitializeComponent();
            this.tvw.ImageList = MainFormHelper.IMainForm.TreeViewImageList;
        }

        private void SelectEventLogsForm_Load(object sender, EventArgs e)
        {
             this.searchCriteriaForm = new SearchEventLogCriteriaForm(this.dats);
        }


        /// <summary>
        /// The tree is built in Shown, not Load, so the dialog is already on screen under the wait
        /// cursor while every node is refreshed. The cursor is reset after the catch, so it is
        /// restored on error too.
        /// </summary>
        void SelectEventLogsForm_Shown(object sender, EventArgs e)
        {
            try
            {
                SetWaitCursor();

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
            Cursor = Cursors.Default;
        }


        /// <summary>
        /// Selection rule: if the highlighted node is unchecked, only that node counts. For
        /// example, with log A highlighted and unchecked and logs B and C checked, Values becomes
        /// [A]. If A is checked, or the highlighted node is neither a log nor a group, the checked
        /// nodes are gathered instead: A, B and C.
        /// </summary>
        void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                this.Values.Clear();
                this.GroupValues.Clear();
               
                if (this.tvw.SelectedNode != null && this.tvw.SelectedNode.Checked == false)
                {
                    EventLogTreeNode evtNode = this.tvw.SelectedNode as EventLogTreeNode;
                    if (evtNode != null)
                    {
                        if (!this.Values.Contains(evtNode.RepositoryLogId))
                        {
                            this.Values.Add(evtNode.RepositoryLogId);
                        }
                    }

                    if (enableGroupSelection)
                    {
                        HostGroupTreeNode grpNode = tvw.SelectedNode as HostGroupTreeNode;
                        if (grpNode != null)
                        {
                            if (!this.GroupValues.Contains(grpNode.RepositoryGroupId))
                            {
                                this.GroupValues.Add(grpNode.RepositoryGroupId);
                            }
                        }
                    }
                }

                // Checked nodes are read only when the highlighted node gave nothing, so the two
                // sources are never mixed.
                if (enableGroupSelection)
                {
                    if (Values.Count == 0 && GroupValues.Count == 0)
                    {
                        AddCheckedTreeNodesToList(tvw.Nodes);
                    }

                    if (Values.Count == 0 && GroupValues.Count == 0)
                    {
                        // The catch below shows this message and DialogResult stays unset, so the
                        // dialog stays open for another try.
                        throw new Exception("Please select at least one Event Log or Host Group.");
                    }
                }
                else
                {
                    if (this.Values.Count == 0)
                    {
                        AddCheckedTreeNodesToList(tvw.Nodes);
                    }

                    if (Values.Count == 0)
                    {
                        throw new Exception("Please select at least one Event Log.");
                    }
                }

                // Setting DialogResult on a modal form closes it and returns OK to ShowDialog.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        void btnSelect_Click(object sender, EventArgs e)
        {
            Search();
        }

        /// <summary>
        /// Double-clicking an event log node accepts at once without clearing Values first, so the
        /// id is added to whatever the list already holds. Double-clicking any other node type does
        /// nothing.
        /// </summary>
        private void tvw_DoubleClick(object sender, EventArgs e)
        {
            if (tvw.SelectedNode != null)
            {
                EventLogTreeNode evtNode = this.tvw.SelectedNode as EventLogTreeNode;
                if (evtNode != null)
                {
                    if (!this.Values.Contains(evtNode.RepositoryLogId))
                    {
                        this.Values.Add(evtNode.RepositoryLogId);
                    }
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// KeyData must equal the exact combination, so Ctrl+A and Ctrl+F act only with no other
        /// modifier held. Ctrl+A checks the whole tree, and Ctrl+F runs the same search as the
        /// button.
        /// </summary>
        private void tvw_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.A | Keys.Control))
            {
                Check(tvw.Nodes);
            }
            if (e.KeyData == (Keys.F | Keys.Control))
            {
                Search();
            }
        }

        /// <summary>
        /// Depth-first walk over the whole tree. Children are visited even under an unchecked
        /// parent, so a checked log below an unchecked host is still collected. The Contains checks
        /// keep each id once.
        /// </summary>
        private void AddCheckedTreeNodesToList(TreeNodeCollection nodes)
        {
            foreach (TreeNode tn in nodes)
            {
                if (tn.Checked)
                {
                    EventLogTreeNode evtNode = tn as EventLogTreeNode;
                    if (evtNode != null)
                    {
                        RepositoryEventLogId repLogId = evtNode.RepositoryLogId;
                        if (!this.Values.Contains(repLogId))
                        {
                            this.Values.Add(repLogId);
                        }
                    }

                    if (enableGroupSelection)
                    {
                        HostGroupTreeNode grpNode = tn as HostGroupTreeNode;
                        if (grpNode != null)
                        {
                            RepositoryGroupId repGrpId = grpNode.RepositoryGroupId;
                            if (!this.GroupValues.Contains(repGrpId))
                            {
                                this.GroupValues.Add(repGrpId);
                            }
                        }
                    }
                }

                AddCheckedTreeNodesToList(tn.Nodes);
            }
        }

        /// <summary>
        /// Checks every node at every depth; each Checked assignment may raise the tree's check
        /// events.
        /// </summary>
        void Check(TreeNodeCollection nodes)
        {
            foreach (TreeNode tn in nodes)
            {
                tn.Checked = true;
                Check(tn.Nodes);
            }
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CBHelpNavigator.Show(HelpTopics.SELECT_MULTIPLE_LOGS);
        }

        /// <summary>
        /// Walks up Parent links until it finds a repository node. Callers rely on the node having
        /// such an ancestor.
        /// </summary>
        LogRepositoryTreeNode GetCurrentLogRepositoryTreeNode(TreeNode tn)
        {
            if (tn is LogRepositoryTreeNode)
            {
                return (LogRepositoryTreeNode)tn;
            }
            else
            {
                return GetCurrentLogRepositoryTreeNode(tn.Parent);
            }
        }

        /// <summary>
        /// Loads the whole tree eagerly by calling RefreshChildren on every node, recursively. Each
        /// match overwrites the selection, so the last matching repository in walk order wins. The
        /// try is per call, so an error inside one node's subtree shows a message and stops that
        /// node's remaining children, while the parent's loop goes on.
        /// </summary>
        private void LoadChildren(BaseTreeNode tn)
        {
            try
            {
                tn.RefreshChildren();
                foreach (BaseTreeNode btn in tn.Nodes)
                {
                    LogRepositoryTreeNode commTn = btn as LogRepositoryTreeNode;
                    if (commTn != null)
                    {
                        if (this.initialDpCfg != null)
                        {
                            if (commTn.Cfg.Id == this.initialDpCfg.Id)
                            {
                                this.tvw.SelectedNode = commTn;
                            }
                        }
                        else if (commTn.Cfg.Role == DataProviderRoles.LogRepository)
                        {
                            this.tvw.SelectedNode = commTn;
                        }
                    }

                    LoadChildren(btn);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }


        private void PopulateNodes()
        {
            // Clearing first lets the tree be rebuilt without duplicate roots.
            this.tvw.Nodes.Clear();
            LogRepositoriesTreeNode logRepTn = new LogRepositoriesTreeNode(this.dats, null);
            this.tvw.Nodes.Add(logRepTn);
            LoadChildren(logRepTn);
            // The root is expanded after loading, and the preselected repository is expanded too,
            // so its children are visible at once.
            logRepTn.Expand();

            if (this.tvw.SelectedNode != null)
            {
                this.tvw.SelectedNode.Expand();
            }
        }

        /// <summary>
        /// With nothing selected, the root becomes the selection. A host group node searches within
        /// its owning repository, limited to that group. Any node that is neither a repository node
        /// nor a host group node leads to the no-selection error.
        /// </summary>
        private void Search()
        {
            try
            {
                if (this.tvw.SelectedNode == null)
                {
                    if (this.tvw.Nodes.Count == 0)
                    {
                        throw new Exception(Resources.STR_SELECT_LOG_ERROR_NO_NODES);
                    }

                    this.tvw.SelectedNode = this.tvw.Nodes[0];
                }

                // Get the current Log Repisory
                LogRepositoryTreeNode logRepTn = this.tvw.SelectedNode as LogRepositoryTreeNode;

                // Is it a host group
                HostGroupTreeNode grpTn = this.tvw.SelectedNode as HostGroupTreeNode;
                if (grpTn != null)
                {
                    logRepTn = GetCurrentLogRepositoryTreeNode(grpTn);
                }

                if (logRepTn == null)
                {
                    throw new Exception(Resources.STR_SELECT_LOG_ERROR_NO_SELECTION);
                }

                this.searchCriteriaForm.SearchIn(logRepTn, grpTn);

                DialogResult drSearch = this.searchCriteriaForm.ShowDialog(this);
                if (DialogResult.OK == drSearch)
                {
                    // Replaces the Values list outright with the criteria form's list and leaves
                    // GroupValues as it was, then closes this dialog with OK as well.
                    this.Values = this.searchCriteriaForm.SelectedRepLogs;
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectEventLogsForm));
            this.tvw = new CBTreeView();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.btnSelect = new Button();
            this.SuspendLayout();
            // 
            // tvw
            // 
            this.tvw.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tvw.CheckBoxes = true;
            this.tvw.HideSelection = false;
            this.tvw.Location = new Point(0, 0);
            this.tvw.Name = "tvw";
            this.tvw.Size = new Size(392, 436);
            this.tvw.TabIndex = 0;
            this.tvw.DoubleClick += new EventHandler(this.tvw_DoubleClick);
            this.tvw.KeyDown += new KeyEventHandler(this.tvw_KeyDown);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(308, 444);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(220, 444);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(80, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnSelect.Image = Resources.find;
            this.btnSelect.Location = new Point(8, 444);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new Size(80, 24);
            this.btnSelect.TabIndex = 3;
            this.btnSelect.Text = "&Search...";
            this.btnSelect.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new EventHandler(this.btnSelect_Click);
            // 
            // SelectEventLogsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(392, 473);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tvw);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(340, 400);
            this.Name = "SelectEventLogsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Multiple Event Logs";
            this.Load += new EventHandler(this.SelectEventLogsForm_Load);
            this.Shown += new EventHandler(this.SelectEventLogsForm_Shown);
            this.HelpRequested += new HelpEventHandler(this.Form_HelpRequested);
            this.ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// Checks the configuration's BaseCfg against SQL Server, MySQL, file system and Oracle types
    /// in that order, and the first match wins. The primary configuration gets the constructor
    /// without a name, and any other configuration also passes its Name. Any other BaseCfg type
    /// raises NotImplementedException.
    /// </summary>
    public static class SyslogRepositoryFactory
    {
        public static IRepositorySyslog Create(Dat.Dats dats, string host)
        {
            return Create(
                host,
                dats.DataProvidersDat.PrimaryDataProviderCfg);
        }

        public static IRepositorySyslog Create(string host, DataProviderCfg dpCfg)
        {
            // Dats comes from the configuration itself, so "primary" means primary within that
            // configuration's own Dats, whichever overload was called.
            Dat.Dats dats = dpCfg.Dats;

            Data.SqlServer.SqlServerDataProviderCfg sqlServerDpCfg = dpCfg.BaseCfg as Data.SqlServer.SqlServerDataProviderCfg;
            if (sqlServerDpCfg != null)
            {
                // Compared with ==, so this is reference equality unless DataProviderCfg overloads
                // the operator.
                if (dpCfg == dats.DataProvidersDat.PrimaryDataProviderCfg)
                {
                    return new SqlServer.SqlServerSyslogRepository(host, sqlServerDpCfg);
                }
                else
                {
                    return new SqlServer.SqlServerSyslogRepository(host, sqlServerDpCfg, dpCfg.Name);
                }
            }

            Data.MySQL.MySQLDataProviderCfg mySqlDpCfg = dpCfg.BaseCfg as Data.MySQL.MySQLDataProviderCfg;
            if (mySqlDpCfg != null)
            {
                if (dpCfg == dats.DataProvidersDat.PrimaryDataProviderCfg)
                {
                    return new MySql.MySqlSyslogRepository(host, mySqlDpCfg);
                }
                else
                {
                    return new MySql.MySqlSyslogRepository(host, mySqlDpCfg, dpCfg.Name);
                }
            }

            Data.FileSystem.FileSystemDataProviderCfg fsDpCfg = dpCfg.BaseCfg as Data.FileSystem.FileSystemDataProviderCfg;
            if (fsDpCfg != null)
            {
                if (dpCfg == dats.DataProvidersDat.PrimaryDataProviderCfg)
                {
                    return new FileSystem.FileSystemSyslogRepository(host, fsDpCfg);
                }
                else
                {
                    return new FileSystem.FileSystemSyslogRepository(host, fsDpCfg, dpCfg.Name);
                }
            }

            Data.Oracle.OracleDataProviderCfg ocDpCfg = dpCfg.BaseCfg as Data.Oracle.OracleDataProviderCfg;
            if (ocDpCfg != null)
            {
                if (dpCfg == dats.DataProvidersDat.PrimaryDataProviderCfg)
                {
                    return new Oracle.OracleSyslogRepository(host, ocDpCfg);
                }
                else
                {
                    return new Oracle.OracleSyslogRepository(host, ocDpCfg, dpCfg.Name);
                }
            }

            throw new NotImplementedException();
        }

        public static IRepositorySyslog Create(RepositorySyslogId repLogId)
        { 
            return Create(
                repLogId.Host,
                repLogId.DataProviderCfg);
        }
        /// <summary>
        /// Uses the archive configuration; unless it is the same object as the primary, it gets the
        /// named constructor.
        /// </summary>
        public static IRepositorySyslog CreateArchive(Dat.Dats dats, string host)
        {

            return Create(
                host,
                dats.DataProvidersDat.ArchiveDataProviderCfg);
        }
    }

    /// <summary>
    /// Follows the same type order and primary-or-named rule as the syslog factory, but also
    /// carries the log name.
    /// </summary>
    public static class EventLogRepositoryFactory
    {
        public static IRepositoryEventLog Create(Dat.Dats dats, string host, string log)
        {
            return Create(
                host,
                log,
                dats.DataProvidersDat.PrimaryDataProviderCfg);
        }

        public static IRepositoryEventLog Create(string host, string log, DataProviderCfg dpCfg)
        {
            Dat.Dats dats = dpCfg.Dats;

            Data.SqlServer.SqlServerDataProviderCfg sqlServerDpCfg = dpCfg.BaseCfg as Data.SqlServer.SqlServerDataProviderCfg;
            if (sqlServerDpCfg != null)
            {
                if (dpCfg == dats.DataProvidersDat.PrimaryDataProviderCfg)
                {
                    return new SqlServer.SqlServerEventLogRepository(host, log, sqlServerDpCfg);
                }
                else
                {
                    return new SqlServer.SqlServerEventLogRepository(host, log, sqlServerDpCfg, dpCfg.Name);
                }
            }

            Data.MySQL.MySQLDataProviderCfg mySqlDpCfg = dpCfg.BaseCfg as Data.MySQL.MySQLDataProviderCfg;
            if (mySqlDpCfg != null)
            {
                if (dpCfg == dats.DataProvidersDat.PrimaryDataProviderCfg)
                {
                    return new MySql.MySqlEventLogRepository(host, log, mySqlDpCfg);
                }
                else
                {
                    return new MySql.MySqlEventLogRepository(host, log, mySqlDpCfg, dpCfg.Name);
                }
            }

            Data.FileSystem.FileSystemDataProviderCfg fsDpCfg = dpCfg.BaseCfg as Data.FileSystem.FileSystemDataProviderCfg;
            if (fsDpCfg != null)
            {
                if (dpCfg == dats.DataProvidersDat.PrimaryDataProviderCfg)
                {
                    return new FileSystem.FileSystemEventLogRepository(host, log, fsDpCfg);
                }
                else
                {
                    return new FileSystem.FileSystemEventLogRepository(host, log, fsDpCfg, dpCfg.Name);
                }
            }

            Data.Oracle.OracleDataProviderCfg ocDpCfg = dpCfg.BaseCfg as Data.Oracle.OracleDataProviderCfg;
            if (ocDpCfg != null)
            {
                if (dpCfg == dats.DataProvidersDat.PrimaryDataProviderCfg)
                {
                    return new Oracle.OracleEventLogRepository(host, log, ocDpCfg);
                }
                else
                {
                    return new Oracle.OracleEventLogRepository(host, log, ocDpCfg, dpCfg.Name);
                }
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Rebuilds a repository from a stored id, using that id's own host, log and configuration.
        /// </summary>
        public static IRepositoryEventLog Create(RepositoryEventLogId repLogId)
        {
            return Create(
                repLogId.Host,
                repLogId.Log,
                repLogId.DataProviderCfg);
        }
        public static IRepositoryEventLog CreateArchive(Dat.Dats dats, string host, string log)
        {

            return Create(
                host,
                log,
                dats.DataProvidersDat.ArchiveDataProviderCfg);
        }
    }

    /// <summary>
    /// Chooses the implementation from BaseCfg.Type and then casts BaseCfg to the matching class.
    /// If the type code and the actual class disagree, the cast throws InvalidCastException.
    /// </summary>
    public static class RepositoryFactory
    {
        public static IRepository Create(DataProviderCfg cfg)
        {
            // A null configuration gets an explicit message rather than a null dereference on
            // BaseCfg.
            if (cfg == null)
            {
                throw new Exception("No Log Repository conigured.");
            }

            switch (cfg.BaseCfg.Type)
            {
                case DataProviderTypes.FileSystem:
                    return new FileSystem.LMFileSystem((Data.FileSystem.FileSystemDataProviderCfg)cfg.BaseCfg);
                case DataProviderTypes.SqlServer:
                    return new SqlServer.LMSqlServer((Data.SqlServer.SqlServerDataProviderCfg)cfg.BaseCfg);
                case DataProviderTypes.MySQL:
                    return new MySql.LMMySQL((Data.MySQL.MySQLDataProviderCfg)cfg.BaseCfg);
                case DataProviderTypes.Oracle:
                    return new Oracle.LMOracle((Data.Oracle.OracleDataProviderCfg)cfg.BaseCfg);
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
