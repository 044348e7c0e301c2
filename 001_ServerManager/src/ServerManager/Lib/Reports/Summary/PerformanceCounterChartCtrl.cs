/*
 * Shows the performance counter monitors of a summary report. PerformanceCounterChartCtrl displays
 * one monitor: a state icon, an attribute list filled straight from the item's result, and a
 * history chart loaded on a BackgroundWorker. The chart is shown once data arrives, or the waiting
 * control shows the error text instead. PerformanceCounterChartGroupCtrl lays out a group of
 * report items in its panel. Monitors that have not run, are disabled or have errored go into one
 * list at the top, and each remaining item gets its own 320-pixel chart control stacked below; the
 * group then sizes itself to the stacked content.
 */
using ServerManager.Lib.Dat;
using ServerManager.Lib.History;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter;
using ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Templates;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Forms;
using ZedGraph;

namespace ServerManager.Lib.Reports.Summary
{
    public class PerformanceCounterChartCtrl : CBCtrl
    {
        private const int MAX_DAYS = 365 * 20;

        private Dats dats;
        private SummaryReportCfg cfg;
        /// <summary>
        /// Date criteria set by Execute on the UI thread and read by DoWork on the worker thread.
        /// </summary>
        private DateCriteriaCfg dtCfg;
        private BackgroundWorker t;
        private SummaryReportItem srItem;

        private IContainer components;
        private ZedGraphControl zed;
        private PictureBox pic;
        private WaitingCtrl waitingCtrl;
        private AttributeValueListCtrl avListCtrl;

        public PerformanceCounterChartCtrl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Must be called once after construction; it fills the attribute list and starts the
        /// history load.
        /// </summary>
        public void Initialize(SummaryReportCfg cfg, SummaryReportItem srItem)
        {
            this.dats = cfg.ReportCfg.Dats;
            this.cfg = cfg;
            this.srItem = srItem;

            // The cast throws if the item's Result is not a PerformanceCounterResult.
            PerformanceCounterResult result = (PerformanceCounterResult)srItem.Result;
            this.pic.Image = ImageIndexHelper.GetMonitorImage(srItem.Result.MonitorState);

            List<string[]> attrVals = new List<string[]>();
            attrVals.Add(new string[] { "Status", srItem.Result.MonitorState.ToString() });
            attrVals.Add(new string[] { "Host", srItem.HostCfg.ToString() });
            // The Value row appears only for the OK state. The Message row appears whenever the
            // trigger message is non-null, even when it is empty. Time comes last.
            if (srItem.Result.MonitorState == MonitorStates.OK)
            {
                attrVals.Add(new string[] { "Value", result.Value.ToString() });
            }

            if (result.TriggerMessage != null)
            {
                attrVals.Add(new string[] { "Message", result.TriggerMessage });
            }
            attrVals.Add(new string[] { "Time", result.StartTimeString });
            this.avListCtrl.SetAttributeValues(attrVals);

            this.Execute();
        }

        /// <summary>
        /// Does nothing while a load is running. Otherwise it hides the chart, shows the waiting
        /// state, and resolves the date criteria against the current time, taken from the report's
        /// performance counter options or from defaults.
        /// </summary>
        private void Execute()
        {
            if (this.t != null && this.t.IsBusy)
                return;

            this.zed.Visible = false;
            this.waitingCtrl.Wait(true);

            PerformanceCounterSummaryReportTemplateOptionsCfg templateOptionsCfg =
                this.cfg.GetTemplateOptionsCfg(TemplateTypes.PerformanceCounter) as
                PerformanceCounterSummaryReportTemplateOptionsCfg;
            this.dtCfg = templateOptionsCfg != null ?
                templateOptionsCfg.DateCriteriaCfg :
                new DateCriteriaCfg();
            this.dtCfg.UpdateTimes(DateTime.Now);

            this.t = new BackgroundWorker();
            this.t.DoWork += new DoWorkEventHandler(DoWork);
            this.t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            this.t.WorkerReportsProgress = true;
            this.t.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread. If the date window has fewer than two non-informational
        /// records, it retries with the full history. If that also has fewer than two, it raises
        /// the not-enough-data exception, which, like any failure, is handed to ProgressChanged as
        /// progress state.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                List<BaseResult> list = this.dats.IpcClient.GetHistory(
                    this.srItem.HostCfg,
                    this.srItem.TemplateCfg,
                    this.dtCfg);
                list = ZedGraphHelper.RemoveInformationalRecords(list);
                if (list == null || list.Count < 2)
                {
                    list = this.dats.IpcClient.GetHistory(
                        this.srItem.HostCfg,
                        this.srItem.TemplateCfg);
                    list = ZedGraphHelper.RemoveInformationalRecords(list);
                    if (list == null || list.Count < 2)
                    {
                        throw new Exception(
                            "Sorry there has not been enough data collected to generate the chart or consumption rate.  Please try again after the software has scanned the disk several times.");
                    }
                }
                this.t.ReportProgress(100, list);
            }
            catch (Exception ex)
            {
                this.t.ReportProgress(100, ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread. A list fills the chart, makes it visible and ends the waiting
        /// state. An exception is rethrown into the local catch so the waiting control shows its
        /// message.
        /// </summary>
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                List<BaseResult> list = e.UserState as List<BaseResult>;
                if (list != null)
                {
                    ZedGraphHelper.PopulatePerformanceCounterChart(
                        new HostTemplateContainer(this.srItem.HostCfg, this.srItem.TemplateCfg),
                        list, this.zed);
                    this.zed.Visible = true;
                    this.waitingCtrl.Complete();
                }
                else
                {
                    Exception ex = e.UserState as Exception;
                    if (ex != null)
                        throw ex;
                }
            }
            catch (Exception ex)
            {
                this.waitingCtrl.Complete(ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.zed = new ZedGraph.ZedGraphControl();
            this.pic = new System.Windows.Forms.PictureBox();
            this.avListCtrl = new ServerManager.Lib.Forms.AttributeValueListCtrl();
            this.waitingCtrl = new ServerManager.Lib.Forms.WaitingCtrl();
            ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
            this.SuspendLayout();
            // 
            // zed
            // 
            this.zed.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.zed.Location = new System.Drawing.Point(264, 8);
            this.zed.Name = "zed";
            this.zed.ScrollGrace = 0D;
            this.zed.ScrollMaxX = 0D;
            this.zed.ScrollMaxY = 0D;
            this.zed.ScrollMaxY2 = 0D;
            this.zed.ScrollMinX = 0D;
            this.zed.ScrollMinY = 0D;
            this.zed.ScrollMinY2 = 0D;
            this.zed.Size = new System.Drawing.Size(208, 304);
            this.zed.TabIndex = 6;
            this.zed.Visible = false;
            // 
            // pic
            // 
            this.pic.Location = new System.Drawing.Point(8, 8);
            this.pic.Name = "pic";
            this.pic.Size = new System.Drawing.Size(16, 16);
            this.pic.TabIndex = 8;
            this.pic.TabStop = false;
            // 
            // avListCtrl
            // 
            this.avListCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.avListCtrl.AttributeStringAlignment = System.Drawing.StringAlignment.Far;
            this.avListCtrl.AutoSize = true;
            this.avListCtrl.Location = new System.Drawing.Point(32, 8);
            this.avListCtrl.Name = "avListCtrl";
            this.avListCtrl.Size = new System.Drawing.Size(224, 304);
            this.avListCtrl.TabIndex = 23;
            this.avListCtrl.Text = "";
            this.avListCtrl.ValueStringAlignment = System.Drawing.StringAlignment.Near;
            // 
            // waitingCtrl
            // 
            this.waitingCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.waitingCtrl.Location = new System.Drawing.Point(264, 8);
            this.waitingCtrl.Name = "waitingCtrl";
            this.waitingCtrl.Size = new System.Drawing.Size(208, 304);
            this.waitingCtrl.TabIndex = 21;
            // 
            // PerformanceCounterChartCtrl
            // 
            this.Controls.Add(this.avListCtrl);
            this.Controls.Add(this.pic);
            this.Controls.Add(this.waitingCtrl);
            this.Controls.Add(this.zed);
            this.Name = "PerformanceCounterChartCtrl";
            this.Size = new System.Drawing.Size(480, 320);
            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    public class PerformanceCounterChartGroupCtrl : BaseGroupCtrl
    {
        private IContainer components;
        private Panel pnl;

        #region Constructors (1) 

        public PerformanceCounterChartGroupCtrl()
        {
            this.InitializeComponent();
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// Returns the bottom of the lowest child in the panel plus the panel's top offset, so the
        /// whole stacked content fits without scrolling.
        /// </summary>
        public override int IdealHeight
        {
            get 
            {
                int iHeight = 0;
                foreach (Control c in this.pnl.Controls)
                {
                    iHeight = Math.Max(iHeight, c.Bottom);
                }
                return this.pnl.Top + iHeight;
            }
        }

        #endregion Properties 

        #region Methods (2) 

        // Public Methods (1) 

        public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items)
        {
            base.Initialize(owner, cfg, items);

            // Only the items returned by cfg.FilterItems are laid out.
            items = cfg.FilterItems(items);

            List<SummaryReportItem> srItems = new List<SummaryReportItem>();
            List<SummaryReportItem> srErrItems = new List<SummaryReportItem>();
            foreach (SummaryReportItem sri in items)
            {
                // Not yet run, disabled and errored monitors get no chart. They share a single
                // list at the top.
                switch (sri.Result.MonitorState)
                {
                    case MonitorStates.Initialized:
                    case MonitorStates.Disabled:
                    case MonitorStates.Error:
                        srErrItems.Add(sri);
                        break;
                    default:
                        srItems.Add(sri);
                        break;
                }
            }

            // y is the next free top offset inside the panel. For example, an error list 100 high
            // puts the first chart at 100; that chart ends at 420, and the 8-pixel gap moves the
            // second chart to 428.
            int y = 0;

            if (srErrItems.Count > 0)
            {
                y = this.AddErrorCtrl(y, srErrItems);
            }

            foreach (SummaryReportItem srItem in srItems)
            {
                y = this.AddPerformanceCounterChartCtrl(y, srItem) + 8;
            }

            // Continuing the example, with the panel at 24 and the second chart ending at 748, the
            // group's height becomes 772.
            this.Height = this.IdealHeight;
        }

        // Private Methods (2) 

        private int AddErrorCtrl(int y, List<SummaryReportItem> srItems)
        {
            // The list is added to the panel before Initialize, then sized to the group's client
            // width and to the list's own IdealHeight. The return value is the next free y.
            GenericListCtrl ctrl = new GenericListCtrl();
            ctrl.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            ctrl.Location = new System.Drawing.Point(0, y);
            this.pnl.Controls.Add(ctrl);
            ctrl.Initialize(this.cfg, srItems);
            ctrl.Width = this.ClientSize.Width;
            ctrl.Height = ctrl.IdealHeight;
            return y + ctrl.Height;
        }

        private int AddPerformanceCounterChartCtrl(int y, SummaryReportItem srItem)
        {
            // Each chart gets the group's width and a fixed height of 320 before it is added and
            // initialized, and Initialize starts its history load at once. The return value is the
            // chart's bottom edge.
            PerformanceCounterChartCtrl ctrl = new PerformanceCounterChartCtrl();
            ctrl.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            ctrl.Location = new System.Drawing.Point(0, y);
            ctrl.Size = new System.Drawing.Size(this.Width, 320);
            this.pnl.Controls.Add(ctrl);
            ctrl.Initialize(this.cfg, srItem);
            return y + ctrl.Height;
        }

        #endregion Methods 

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnl = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnl
            // 
            this.pnl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnl.Location = new System.Drawing.Point(0, 24);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(640, 456);
            this.pnl.TabIndex = 101;
            // 
            // PerformanceCounterChartGroupCtrl
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnl);
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
        }
    }
}
