/*
 * Presents a directory cleaner monitor in three tabs: general details, an explorer of the
 * monitored directories, and a history chart for each directory. The explorer and chart tabs load
 * on first selection, and a flag records each load. The chart tab fills a combo box with the
 * directories of the current monitor state, and choosing one hands its path to the chart control.
 * As the explorer controller, the view builds the root tree node and keeps it so that later state
 * updates and pointer synchronization reach it. Toolbar commands are routed according to the tab
 * that is showing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Views;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner
{
    public class DirectoryCleanerDocumentViewCtrl : BaseMonitorDocumentViewCtrl, IExplorerController
    {
        /// <summary>
        /// Null until GetRootTreeNodes builds it; every method here that uses it checks for null
        /// first.
        /// </summary>
        private BaseDirectoryHostTreeNode rootNode;
        /// <summary>
        /// Set only once the combo box holds at least one directory, so an empty result is fetched
        /// again on the next visit to the chart tab.
        /// </summary>
        private bool chartLoaded;
        /// <summary>
        /// Set after the explorer's first initialization, so later visits to the tab do not reload
        /// it.
        /// </summary>
        private bool explorerLoaded;

        public DirectoryCleanerDocumentViewCtrl()
            : base()
        {
            InitializeComponent();
        }

        #region Methods

        public override void Initialize(HostTemplateContainer container)
        {
            base.Initialize(container);

            // The general tab is initialized here at once, unlike the explorer and chart tabs.
            this.generalCtrl.Initialize(this.container, base.state);
        }

        #region SynchronizePointerObject

        public override void SynchronizePointerObject()
        {
            base.SynchronizePointerObject();

            this.generalCtrl.SynchronizePointerObject(this.container);

            if (this.rootNode != null)
                this.rootNode.SynchronizePointerObject();

            this.explorerCtrl.SynchronizePointerObject(this.container);
        }

        #endregion

        #region OnMonitorStateUpdated

        public override void OnMonitorStateUpdated(MonitorStateUpdateData data)
        {
            base.OnMonitorStateUpdated(data);

            this.generalCtrl.OnMonitorStateUpdated(data);

            if (this.rootNode != null)
            {
                rootNode.OnStateUpdated(data);

                // The explorer list view is refreshed only while the root node is the selected
                // node.
                if (this.rootNode.IsSelected)
                {
                    this.explorerCtrl.RefreshListView();
                }
            }
        }

        #endregion

        #region MainBarManager_CommandClick

        public override bool MainBarManager_CommandClick(object sender, ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
        {
            // Returns true only when this view handled the command: explorer commands while the
            // explorer has focus, or View.Refresh on the chart tab. Anything else returns false
            // for the caller to handle.
            if (this.tabCtrl.SelectedTab == this.tpExplorer)
            {
                if (CBControl.IsFocused(this.explorerCtrl))
                {
                    return this.explorerCtrl.ToolBarCommandClick(sender, e);
                }
            }
            else if (this.tabCtrl.SelectedTab == this.tpChart)
            {
                if (e.Command.FullName == "View.Refresh")
                {
                    // Refresh reruns the selection handler, which reinitializes the chart control
                    // and so starts a new history load for the directory that is shown.
                    this.cbxChartItem_SelectedIndexChanged(sender, e);

                    return true;
                }
            }

            return false;
        }

        #endregion

        #region tabCtrl_SelectedIndexChanged

        private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.tabCtrl.SelectedTab == this.tpExplorer)
                {
                    if (!this.explorerLoaded)
                    {
                        this.SetWaitCursor();

                        // Passes this view as the controller the explorer works with.
                        this.explorerCtrl.Initialize(this.container, this);

                        this.explorerLoaded = true;
                    }
                }
                else if (this.tabCtrl.SelectedTab == this.tpChart)
                {
                    if (!this.chartLoaded)
                    {
                        this.SetWaitCursor();

                        // Fetches the current state dat and casts its result; a result of another
                        // type throws, and the catch below shows the error.
                        DirectoryCleanerResult result = (DirectoryCleanerResult)((StateDat)this.dats.IpcClient.GetMonitorStateDat(
                            this.container.HostCfg,
                            this.container.TemplateCfg)).Result;

                        this.cbxChartItem.Items.AddRange(result.Items.ToArray());

                        if (this.cbxChartItem.Items.Count > 0)
                            this.chartLoaded = true;

                        // With exactly one directory it is selected at once, which triggers the
                        // chart load; with several, the user picks one.
                        if (this.cbxChartItem.Items.Count == 1)
                            this.cbxChartItem.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            // Runs whether or not loading failed, undoing the wait cursor set above.
            this.SetDefaultCursor();
        }

        #endregion

        #region cbxChartItem_SelectedIndexChanged

        private void cbxChartItem_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The path is the combo box's displayed text; empty text hides the chart instead
                // of loading it.
                string path = this.cbxChartItem.Text;

                if (!String.IsNullOrEmpty(path))
                {
                    this.chartCtrl.Visible = true;

                    this.chartCtrl.Initialize(this.container, path);
                }
                else
                {
                    this.chartCtrl.Visible = false;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            this.SetDefaultCursor();
        }

        #endregion

        #region GetRootTreeNodes

        public List<BaseTreeNode> GetRootTreeNodes()
        {
            List<BaseTreeNode> list = new List<BaseTreeNode>();

            // Each call builds a new root node from the current state dat and replaces the stored
            // one.
            StateDat dat = (StateDat)this.dats.IpcClient.GetMonitorStateDat(this.container.HostCfg, this.container.TemplateCfg);

            this.rootNode = new DirectoryCleanerHostTreeNode(container, dat);

            list.Add(rootNode);

            return list;
        }

        #endregion

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Three tab pages share one tab control. The chart tab holds the directory combo box above
        /// the chart control, which starts hidden until a directory is chosen.
        /// </summary>
        private void InitializeComponent()
        {
            this.explorerCtrl = new ServerManager.Lib.Monitors.DiskMonitors.Explorer.ExplorerCtrl();
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.generalCtrl = new MonitorDetailCtrl();
            this.tpExplorer = new System.Windows.Forms.TabPage();
            this.tpChart = new System.Windows.Forms.TabPage();
            this.lblConsumptionRateItem = new System.Windows.Forms.Label();
            this.cbxChartItem = new System.Windows.Forms.ComboBox();
            this.chartCtrl = new DirectoryCleanerChartCtrl();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpExplorer.SuspendLayout();
            this.tpChart.SuspendLayout();
            this.SuspendLayout();
            // 
            // explorerCtrl
            // 
            this.explorerCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.explorerCtrl.Location = new System.Drawing.Point(3, 3);
            this.explorerCtrl.Name = "explorerCtrl";
            this.explorerCtrl.Size = new System.Drawing.Size(629, 410);
            this.explorerCtrl.TabIndex = 0;
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tpGeneral);
            this.tabCtrl.Controls.Add(this.tpExplorer);
            this.tabCtrl.Controls.Add(this.tpChart);
            this.tabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtrl.Location = new System.Drawing.Point(0, 64);
            this.tabCtrl.Name = "tabCtrl";
            this.tabCtrl.SelectedIndex = 0;
            this.tabCtrl.Size = new System.Drawing.Size(640, 416);
            this.tabCtrl.TabIndex = 1;
            this.tabCtrl.SelectedIndexChanged += new System.EventHandler(this.tabCtrl_SelectedIndexChanged);
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.generalCtrl);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(635, 416);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "General";
            this.tpGeneral.UseVisualStyleBackColor = true;
            // 
            // generalCtrl
            // 
            this.generalCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.generalCtrl.Location = new System.Drawing.Point(3, 3);
            this.generalCtrl.Name = "generalCtrl";
            this.generalCtrl.Size = new System.Drawing.Size(629, 410);
            this.generalCtrl.TabIndex = 1;
            // 
            // tpExplorer
            // 
            this.tpExplorer.Controls.Add(this.explorerCtrl);
            this.tpExplorer.Location = new System.Drawing.Point(4, 22);
            this.tpExplorer.Name = "tpExplorer";
            this.tpExplorer.Padding = new System.Windows.Forms.Padding(3);
            this.tpExplorer.Size = new System.Drawing.Size(635, 416);
            this.tpExplorer.TabIndex = 1;
            this.tpExplorer.Text = "Explorer";
            this.tpExplorer.UseVisualStyleBackColor = true;
            // 
            // tpChart
            // 
            this.tpChart.Controls.Add(this.lblConsumptionRateItem);
            this.tpChart.Controls.Add(this.cbxChartItem);
            this.tpChart.Controls.Add(this.chartCtrl);
            this.tpChart.Location = new System.Drawing.Point(4, 22);
            this.tpChart.Name = "tpChart";
            this.tpChart.Padding = new System.Windows.Forms.Padding(3);
            this.tpChart.Size = new System.Drawing.Size(632, 390);
            this.tpChart.TabIndex = 2;
            this.tpChart.Text = "Chart";
            this.tpChart.UseVisualStyleBackColor = true;
            // 
            // lblConsumptionRateItem
            // 
            this.lblConsumptionRateItem.AutoSize = true;
            this.lblConsumptionRateItem.Location = new System.Drawing.Point(16, 19);
            this.lblConsumptionRateItem.Name = "lblConsumptionRateItem";
            this.lblConsumptionRateItem.Size = new System.Drawing.Size(52, 13);
            this.lblConsumptionRateItem.TabIndex = 2;
            this.lblConsumptionRateItem.Text = "&Directory:";
            // 
            // cbxChartItem
            // 
            this.cbxChartItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxChartItem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxChartItem.FormattingEnabled = true;
            this.cbxChartItem.Location = new System.Drawing.Point(80, 16);
            this.cbxChartItem.Name = "cbxChartItem";
            this.cbxChartItem.Size = new System.Drawing.Size(536, 21);
            this.cbxChartItem.TabIndex = 3;
            this.cbxChartItem.SelectedIndexChanged += new System.EventHandler(this.cbxChartItem_SelectedIndexChanged);
            // 
            // chartCtrl
            // 
            this.chartCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chartCtrl.Location = new System.Drawing.Point(8, 48);
            this.chartCtrl.Name = "chartCtrl";
            this.chartCtrl.Size = new System.Drawing.Size(616, 336);
            this.chartCtrl.TabIndex = 1;
            this.chartCtrl.Visible = false;
            // 
            // DirectoryCleanerDocumentViewCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "DirectoryCleanerDocumentViewCtrl";
            this.Controls.SetChildIndex(this.tabCtrl, 0);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpExplorer.ResumeLayout(false);
            this.tpChart.ResumeLayout(false);
            this.tpChart.PerformLayout();
            this.ResumeLayout(false);

        }
        private ExplorerCtrl explorerCtrl;
        private System.Windows.Forms.TabControl tabCtrl;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpExplorer;
        private MonitorDetailCtrl generalCtrl;
        private System.Windows.Forms.TabPage tpChart;
        private DirectoryCleanerChartCtrl chartCtrl;
        private Label lblConsumptionRateItem;
        private ComboBox cbxChartItem;

        #endregion
    }
}
