/*
 * Shows a file size monitor document with a General tab and a Historical Chart tab. Initialize,
 * SynchronizePointerObject and OnMonitorStateUpdated call the base class and then the general
 * detail control. The chart tab's combo box is filled the first time the tab is selected, using
 * the monitor state fetched through the IPC client. Choosing an entry, or running View.Refresh on
 * that tab, re-initializes the chart control for that file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Monitors.DiskMonitors;
using ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize
{
    public class FileSizeDocumentViewCtrl : BaseMonitorDocumentViewCtrl
    {
        #region Member Variables

        /// <summary>
        /// Becomes true only once the combo box holds at least one item. An empty result leaves it
        /// false, so the fetch is retried on the next tab selection.
        /// </summary>
        private bool consumptionRateLoaded;

        #endregion

        #region Controls

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TabControl tabCtrl;
        private System.Windows.Forms.TabPage tpGeneral;
        private MonitorDetailCtrl generalCtrl;
        private System.Windows.Forms.TabPage tpChart;
        private System.Windows.Forms.Label lblConsumptionRateItem;
        private System.Windows.Forms.ComboBox cbxChartItem;
		private FileSizeChartCtrl chartCtrl;

        #endregion

        #region Constructors

        public FileSizeDocumentViewCtrl()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        public override void Initialize(HostTemplateContainer container)
        {
            base.Initialize(container);
            generalCtrl.Initialize(container, state);
        }

        public override void SynchronizePointerObject()
        {
            base.SynchronizePointerObject();
            generalCtrl.SynchronizePointerObject(container);
        }

        public override void OnMonitorStateUpdated(MonitorStateUpdateData data)
        {
            base.OnMonitorStateUpdated(data);
            generalCtrl.OnMonitorStateUpdated(data);
        }

        public override bool MainBarManager_CommandClick(object sender, BarCommandLinkEventArgs e)
        {
            // Only View.Refresh on the chart tab is handled. Every other command or tab returns
            // false.
            if (tabCtrl.SelectedTab == tpChart && e.Command.FullName == "View.Refresh")
            {
                // Re-runs the selection handler, which reloads the chart for the current file or
                // hides the chart when nothing is selected.
                cbxChartItem_SelectedIndexChanged(sender, e);
                return true;
            }

            return false;
        }

        private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (tabCtrl.SelectedTab == tpChart && !consumptionRateLoaded)
                {
                    SetWaitCursor();
                    // Unlike the consolidation view, the state comes from the IPC client rather
                    // than from TemplateFactory.
                    FileSizeResult result = (FileSizeResult)dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg).Result;
                    // The result items themselves are added, so the combo box shows each item's
                    // ToString text, and that text is later used as the file name.
                    cbxChartItem.Items.AddRange(result.Items.ToArray());
                    if (cbxChartItem.Items.Count > 0) consumptionRateLoaded = true;
                    // With a single file, setting the index fires
                    // cbxChartItem_SelectedIndexChanged and the chart loads without user action.
                    if (cbxChartItem.Items.Count == 1) cbxChartItem.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            SetDefaultCursor();
        }

        private void cbxChartItem_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The displayed text is passed as the full file name. FileSizeChartCtrl.Initialize
                // throws if no mask matches it, and that error is caught below.
                string fullName = cbxChartItem.Text;
                if (!String.IsNullOrEmpty(fullName))
                {
                    chartCtrl.Visible = true;
                    // Starts a background load. Errors from the worker are shown inside the chart
                    // control, so they do not reach this catch.
                    chartCtrl.Initialize(container, fullName);
                }
                else
                {
                    chartCtrl.Visible = false;
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            // Resets the wait cursor that tabCtrl_SelectedIndexChanged set when its auto-selection
            // led here.
            SetDefaultCursor();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tabCtrl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.generalCtrl = new ServerManager.Lib.Monitors.MonitorDetailCtrl();
            this.tpChart = new System.Windows.Forms.TabPage();
			this.chartCtrl = new ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize.FileSizeChartCtrl();
            this.lblConsumptionRateItem = new System.Windows.Forms.Label();
            this.cbxChartItem = new System.Windows.Forms.ComboBox();
            this.tabCtrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpChart.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCtrl
            // 
            this.tabCtrl.Controls.Add(this.tpGeneral);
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
            // tpChart
            // 
			this.tpChart.Controls.Add(this.chartCtrl);
            this.tpChart.Controls.Add(this.lblConsumptionRateItem);
            this.tpChart.Controls.Add(this.cbxChartItem);
            this.tpChart.Location = new System.Drawing.Point(4, 22);
            this.tpChart.Name = "tpChart";
            this.tpChart.Padding = new System.Windows.Forms.Padding(3);
            this.tpChart.Size = new System.Drawing.Size(632, 390);
            this.tpChart.TabIndex = 2;
            this.tpChart.Text = "Historical Chart";
            this.tpChart.UseVisualStyleBackColor = true;
            // 
            // chartCtrl
            // 
            this.chartCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chartCtrl.Location = new System.Drawing.Point(8, 48);
            this.chartCtrl.Name = "chartCtrl";
            this.chartCtrl.Size = new System.Drawing.Size(616, 336);
            this.chartCtrl.TabIndex = 4;
            this.chartCtrl.Visible = false;
            // 
            // lblConsumptionRateItem
            // 
            this.lblConsumptionRateItem.AutoSize = true;
            this.lblConsumptionRateItem.Location = new System.Drawing.Point(16, 19);
            this.lblConsumptionRateItem.Name = "lblConsumptionRateItem";
            this.lblConsumptionRateItem.Size = new System.Drawing.Size(26, 13);
            this.lblConsumptionRateItem.TabIndex = 2;
            this.lblConsumptionRateItem.Text = "&File:";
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
            // FileSizeDocumentViewCtrl
            // 
            this.Controls.Add(this.tabCtrl);
            this.Name = "FileSizeDocumentViewCtrl";
            this.Controls.SetChildIndex(this.tabCtrl, 0);
            this.tabCtrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpChart.ResumeLayout(false);
            this.tpChart.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region Dispose Methods

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #endregion
    }
}
