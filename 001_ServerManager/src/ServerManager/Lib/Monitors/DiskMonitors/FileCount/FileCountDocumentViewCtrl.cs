/*
 * Shows a file count monitor in General, Explorer and Chart tabs, and also serves as the
 * explorer's controller by supplying its root tree node. Explorer and Chart load only the first
 * time their tab is selected. The chart tab fills a directory list from the monitor's state dat,
 * fetched over IPC, and picking a directory hands it to the chart control. State updates and
 * pointer synchronisation are passed on to the general control, the explorer and the root node.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Forms;
using ServerManager.Lib.TreeNodes;
using ActiproSoftware.UIStudio.Bar;

namespace ServerManager.Lib.Monitors.DiskMonitors.FileCount
{
	public class FileCountDocumentViewCtrl : BaseMonitorDocumentViewCtrl, Explorer.IExplorerController
	{
        /// <summary>
        /// Stays null until the explorer asks for root nodes, which is why the update and sync
        /// paths check it first.
        /// </summary>
        private Monitors.DiskMonitors.Explorer.TreeNodes.BaseDirectoryHostTreeNode rootNode;
        /// <summary>
        /// Set only when at least one directory was found, so an empty state dat is fetched again
        /// the next time the Chart tab is chosen.
        /// </summary>
        private bool chartLoaded;
        private bool explorerLoaded;
		private System.ComponentModel.IContainer components;
        private Explorer.ExplorerCtrl explorerCtrl;
        private System.Windows.Forms.TabControl tabCtrl;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpExplorer;
        private MonitorDetailCtrl generalCtrl;
        private System.Windows.Forms.TabPage tpChart;
        private FileCountChartCtrl fileCountChartCtrl;
        private System.Windows.Forms.Label lblChartItem;
        private System.Windows.Forms.ComboBox cbxChartItem;

		public FileCountDocumentViewCtrl()
		{
			this.InitializeComponent();
		}

        public override void Initialize(HostTemplateContainer container)
        {
            base.Initialize(container);

            this.generalCtrl.Initialize(container, this.state);
        }

        public override void SynchronizePointerObject()
        {
            base.SynchronizePointerObject();

            this.generalCtrl.SynchronizePointerObject(this.container);

            if (this.rootNode != null)
                this.rootNode.SynchronizePointerObject();

            this.explorerCtrl.SynchronizePointerObject(this.container);
        }

        public override void OnMonitorStateUpdated(MonitorStateUpdateData data)
        {
            base.OnMonitorStateUpdated(data);

            this.generalCtrl.OnMonitorStateUpdated(data);

            if (this.rootNode != null)
            {
                this.rootNode.OnStateUpdated(data);

                // The explorer list is redrawn only when the root node itself is selected.
                if (this.rootNode.IsSelected)
                    this.explorerCtrl.RefreshListView();
            }
        }

        public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            // Explorer commands are forwarded only while the explorer has focus. On the Chart tab,
            // only View.Refresh is handled. Returning false leaves the command to other handlers.
            if (this.tabCtrl.SelectedTab == this.tpExplorer)
            {
                if (CBControl.IsFocused(this.explorerCtrl))
                    return this.explorerCtrl.ToolBarCommandClick(sender, e);
            }
            else if (this.tabCtrl.SelectedTab == this.tpChart)
            {
                if (e.Command.FullName == "View.Refresh")
                {
                    // A refresh goes through the selection handler again, which reinitialises the
                    // chart for the current directory and starts a new load.
                    this.cbxChartItem_SelectedIndexChanged(sender, e);
                    return true;
                }
            }

            return false;
        }

		private void tabCtrl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (this.tabCtrl.SelectedTab == this.tpExplorer)
				{
					if (!this.explorerLoaded)
					{
						this.SetWaitCursor();
						this.explorerCtrl.Initialize(this.container, this);
						this.explorerLoaded = true;
					}
				}
				else if (this.tabCtrl.SelectedTab == this.tpChart)
				{
					if (!this.chartLoaded)
					{
						this.SetWaitCursor();

						FileCountResult result = (FileCountResult) ((StateDat) dats.IpcClient.GetMonitorStateDat(this.container.HostCfg, this.container.TemplateCfg)).Result;
						// The result's items are added as combo items, and the combo text of the
						// selected item is later passed as the directory path.
						this.cbxChartItem.Items.AddRange(result.Items.ToArray());

						if (this.cbxChartItem.Items.Count > 0)
							this.chartLoaded = true;

						// With exactly one directory, it is selected automatically, which raises
						// SelectedIndexChanged and loads its chart; with several, the user must
						// pick one.
						if (this.cbxChartItem.Items.Count == 1)
							this.cbxChartItem.SelectedIndex = 0;
					}
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}

			// The cursor is reset after the catch, so it is restored even when loading failed.
			this.SetDefaultCursor();
		}

        private void cbxChartItem_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                string dir = this.cbxChartItem.Text;

                // Empty text hides the chart instead of initialising it with no path.
                if (!String.IsNullOrEmpty(dir))
                {
                    this.fileCountChartCtrl.Visible = true;
                    this.fileCountChartCtrl.Initialize(this.container, dir);
                }
                else
                {
                    this.fileCountChartCtrl.Visible = false;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            this.SetDefaultCursor();
        }

        public List<BaseTreeNode> GetRootTreeNodes()
        {
            List<BaseTreeNode> nodes = new List<BaseTreeNode>();

            // Every call fetches the state dat again and replaces rootNode, so updates go to the
            // newest node.
            StateDat dat = (StateDat) dats.IpcClient.GetMonitorStateDat(this.container.HostCfg, this.container.TemplateCfg);
            this.rootNode = new Monitors.DiskMonitors.Explorer.TreeNodes.FileCountHostTreeNode(this.container, dat);

            nodes.Add(this.rootNode);

            return nodes;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.explorerCtrl = new ServerManager.Lib.Monitors.DiskMonitors.Explorer.ExplorerCtrl();
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.generalCtrl = new ServerManager.Lib.Monitors.MonitorDetailCtrl();
            this.tpExplorer = new System.Windows.Forms.TabPage();
            this.tpChart = new System.Windows.Forms.TabPage();
            this.lblChartItem = new System.Windows.Forms.Label();
            this.cbxChartItem = new System.Windows.Forms.ComboBox();
            this.fileCountChartCtrl = new ServerManager.Lib.Monitors.DiskMonitors.FileCount.FileCountChartCtrl();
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
            this.tpChart.Controls.Add(this.lblChartItem);
            this.tpChart.Controls.Add(this.cbxChartItem);
            this.tpChart.Controls.Add(this.fileCountChartCtrl);
            this.tpChart.Location = new System.Drawing.Point(4, 22);
            this.tpChart.Name = "tpChart";
            this.tpChart.Padding = new System.Windows.Forms.Padding(3);
            this.tpChart.Size = new System.Drawing.Size(632, 390);
            this.tpChart.TabIndex = 2;
            this.tpChart.Text = "Chart";
            this.tpChart.UseVisualStyleBackColor = true;
            // 
            // lblChartItem
            // 
            this.lblChartItem.AutoSize = true;
            this.lblChartItem.Location = new System.Drawing.Point(16, 19);
            this.lblChartItem.Name = "lblChartItem";
            this.lblChartItem.Size = new System.Drawing.Size(52, 13);
            this.lblChartItem.TabIndex = 2;
            this.lblChartItem.Text = "&Directory:";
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
            // fileCountChartCtrl
            // 
            this.fileCountChartCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileCountChartCtrl.Location = new System.Drawing.Point(8, 48);
            this.fileCountChartCtrl.Name = "fileCountChartCtrl";
            this.fileCountChartCtrl.Size = new System.Drawing.Size(616, 336);
            this.fileCountChartCtrl.TabIndex = 1;
            this.fileCountChartCtrl.Visible = false;
            // 
            // FileCountDocumentViewCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "FileCountDocumentViewCtrl";
            this.Controls.SetChildIndex(this.tabCtrl, 0);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpExplorer.ResumeLayout(false);
            this.tpChart.ResumeLayout(false);
            this.tpChart.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
