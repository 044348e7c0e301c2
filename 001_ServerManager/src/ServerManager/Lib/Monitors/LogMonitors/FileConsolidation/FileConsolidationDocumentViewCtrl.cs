/*
 * Tabbed document view for a file consolidation monitor: a General detail tab, an Explorer tree
 * built from monitor state, and a Chart tab where choosing a directory loads the chart control.
 * The Explorer and Chart tabs load the first time they are selected, guarded by explorerLoaded and
 * chartLoaded. The class also acts as the explorer's controller. It passes itself to
 * explorerCtrl.Initialize and builds rootNode in GetRootTreeNodes, and later state updates and
 * pointer synchronization are forwarded to that node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.TreeNodes;
using ActiproSoftware.UIStudio.Bar;

namespace ServerManager.Lib.Monitors.LogMonitors.FileConsolidation
{
	public class FileConsolidationDocumentViewCtrl : BaseMonitorDocumentViewCtrl, IExplorerController
	{
		#region Fields

		/// <summary>
		/// Null until GetRootTreeNodes runs, so the state and synchronize handlers skip it until
		/// then.
		/// </summary>
		BaseDirectoryHostTreeNode rootNode;
		bool chartLoaded;
		bool explorerLoaded;
		
		private System.ComponentModel.IContainer components;
		private ServerManager.Lib.Monitors.DiskMonitors.Explorer.ExplorerCtrl explorerCtrl;
		private TabControl tabCtrl;
		private System.Windows.Forms.TabPage tpGeneral;
		private System.Windows.Forms.TabPage tpExplorer;
		private MonitorDetailCtrl generalCtrl;
		private System.Windows.Forms.TabPage tpChart;
		private FileConsolidationChartCtrl chartCtrl;
		private System.Windows.Forms.Label lblConsumptionRateItem;
		private System.Windows.Forms.ComboBox cbxChartItem;
		#endregion
		#region Constructors

		public FileConsolidationDocumentViewCtrl()
		{
			InitializeComponent();
		}

		#endregion
		#region Methods

		#region Initialization
		public override void Initialize(HostTemplateContainer container)
		{
			base.Initialize(container);

			generalCtrl.Initialize(container, state);
		}
		#endregion
		public override void SynchronizePointerObject()
		{
			base.SynchronizePointerObject();

			generalCtrl.SynchronizePointerObject(container);

			if (rootNode != null) { rootNode.SynchronizePointerObject(); }

			explorerCtrl.SynchronizePointerObject(container);
		}
		public override void OnMonitorStateUpdated(MonitorStateUpdateData data)
		{
			base.OnMonitorStateUpdated(data);

			generalCtrl.OnMonitorStateUpdated(data);
			if (rootNode != null)
			{
				rootNode.OnStateUpdated(data);

				// The list view is redrawn only when the root node is the selected tree node.
				if (rootNode.IsSelected) { explorerCtrl.RefreshListView(); }
			}
		}
		public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
		{
			if(tabCtrl.SelectedTab == tpExplorer)
			{
				// Explorer commands are passed on only while the explorer has focus. Returning
				// false means the command was not handled here.
				if(CBControl.IsFocused(explorerCtrl)) { return explorerCtrl.ToolBarCommandClick(sender, e); }
			}
			else if (tabCtrl.SelectedTab == tpChart)
			{
				// Refresh reruns the selection handler, which reinitializes the chart for the
				// directory currently shown.
				if (e.Command.FullName == "View.Refresh")
				{
					cbxChartItem_SelectedIndexChanged(sender, e);
					return true;
				}
			}
			return false;
		}
		#region Event Handlers
		private void tabCtrl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (tabCtrl.SelectedTab == tpExplorer)
				{
					if (!explorerLoaded)
					{
						SetWaitCursor();
						explorerCtrl.Initialize(container, this);
						explorerLoaded = true;
					}
				}
				else if (tabCtrl.SelectedTab == tpChart)
				{
					// chartLoaded is set only after the combo receives items, so a load that
					// throws first is retried the next time the tab is selected.
					if (!chartLoaded)
					{
						SetWaitCursor();

						StateDat sd = (StateDat)dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg);
						FileConsolidationResult result = (FileConsolidationResult)sd.Result;
						// The target is listed first, then each item. Its display text later
						// serves as the chart path.
						cbxChartItem.Items.Add(result.Target);
						cbxChartItem.Items.AddRange(result.Items.ToArray());
						if (cbxChartItem.Items.Count > 0) { chartLoaded = true; }
						// With one entry, meaning the target and no items, it is selected
						// automatically. With target plus three items (count 4), nothing is
						// selected until the user picks one.
						if (cbxChartItem.Items.Count == 1) { cbxChartItem.SelectedIndex = 0; }
					}
				}
			}
			catch (System.Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			SetDefaultCursor();
		}
		private void cbxChartItem_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// The combo's displayed text is the path given to the chart, and empty text hides
				// the chart.
				string path = cbxChartItem.Text;
				if (!string.IsNullOrEmpty(path))
				{
					chartCtrl.Visible = true;
					chartCtrl.Initialize(container, path);
				}
				else { chartCtrl.Visible = false; }
			}
			catch (System.Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			SetDefaultCursor();
		}
		#endregion
		#region IExplorerController Members

		public List<BaseTreeNode> GetRootTreeNodes()
		{
			List<BaseTreeNode> rootTreeNodes = new List<BaseTreeNode>();

			// Each call fetches state again and replaces rootNode, which later updates are
			// forwarded to.
			StateDat sd = (StateDat)dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg);
			rootNode = new FileConsolidationHostTreeNode(container, sd);
			rootTreeNodes.Add(rootNode);

			return rootTreeNodes;
		}

		#endregion
		#endregion
		#region Component Designer generated code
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
		#region InitializeComponent
		private void InitializeComponent()
		{
			this.explorerCtrl = new ServerManager.Lib.Monitors.DiskMonitors.Explorer.ExplorerCtrl();
			this.tabCtrl = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.generalCtrl = new ServerManager.Lib.Monitors.MonitorDetailCtrl();
			this.tpExplorer = new System.Windows.Forms.TabPage();
			this.tpChart = new System.Windows.Forms.TabPage();
			this.lblConsumptionRateItem = new System.Windows.Forms.Label();
			this.cbxChartItem = new System.Windows.Forms.ComboBox();
			this.chartCtrl = new ServerManager.Lib.Monitors.LogMonitors.FileConsolidation.FileConsolidationChartCtrl();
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
			this.explorerCtrl.Size = new System.Drawing.Size(626, 384);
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
			this.tpGeneral.Size = new System.Drawing.Size(632, 390);
			this.tpGeneral.TabIndex = 0;
			this.tpGeneral.Text = "General";
			this.tpGeneral.UseVisualStyleBackColor = true;
			// 
			// generalCtrl
			// 
			this.generalCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generalCtrl.Location = new System.Drawing.Point(3, 3);
			this.generalCtrl.Name = "generalCtrl";
			this.generalCtrl.Size = new System.Drawing.Size(626, 384);
			this.generalCtrl.TabIndex = 1;
			// 
			// tpExplorer
			// 
			this.tpExplorer.Controls.Add(this.explorerCtrl);
			this.tpExplorer.Location = new System.Drawing.Point(4, 22);
			this.tpExplorer.Name = "tpExplorer";
			this.tpExplorer.Padding = new System.Windows.Forms.Padding(3);
			this.tpExplorer.Size = new System.Drawing.Size(632, 390);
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
			this.lblConsumptionRateItem.Text = "Directory:";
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
			// FileConsolidationDocumentViewCtrl
			// 
			this.Controls.Add(this.tabCtrl);
			this.Name = "FileConsolidationDocumentViewCtrl";
			this.Controls.SetChildIndex(this.tabCtrl, 0);
			this.tabCtrl.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpExplorer.ResumeLayout(false);
			this.tpChart.ResumeLayout(false);
			this.tpChart.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
