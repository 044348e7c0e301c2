/*
 * Loads a directory's cleaning history on a background worker and draws it as a chart, with a
 * consumption-rate list beside it. Initialize and the Re-Calculate button both call Execute, which
 * shows the waiting control and starts a BackgroundWorker. DoWork queries the history for the
 * chosen date range and falls back to the full history when that range yields fewer than two
 * records. It hands either the list or the exception to ProgressChanged on the UI thread, which
 * then fills the chart or shows the error in the waiting control.
 */
using System;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.History;
using System.ComponentModel;
using System.Collections.Generic;
using ServerManager.Lib.DateTimeRange;
using ZedGraph;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner
{
    public class DirectoryCleanerChartCtrl : CBCtrl
    {
        private HostTemplateContainer container;
        /// <summary>
        /// Directory whose history is charted; set by Initialize and passed to every history query.
        /// </summary>
        private string path = null;
        private DateCriteriaCfg dcCfg = null;
        private BackgroundWorker t = null;
        /// <summary>
        /// Set by DoWork when it had to drop the date range; ProgressChanged reads it to tell the
        /// user and to reset the range control.
        /// </summary>
        private bool recalculateDateTimeRangeAndNotifyUser = false;
        /// <summary>
        /// Set when Execute is called while a load is running; the completed handler clears it and
        /// starts exactly one more load, so several clicks during a load collapse into a single
        /// rerun.
        /// </summary>
        private bool executePending;
        /// <summary>
        /// History location fetched by DoWork and shown in the read-only text box when the result
        /// arrives.
        /// </summary>
        private string location;

        public DirectoryCleanerChartCtrl() : base()
        {
            InitializeComponent();

            this.dcCfg = new DateCriteriaCfg();
            this.dtRangeCtrl.Value = this.dcCfg;
        }

        #region Methods

        /// <summary>
        /// Must be called before any other load, because every query needs the container and the
        /// path.
        /// </summary>
        public void Initialize(HostTemplateContainer container, string uncPath)
        {
            this.container = container;
            this.path = uncPath;

            this.Execute();
        }

        private void btnExecute_Click(object sender, EventArgs e)
        {
            try
            {
                this.Execute();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void Execute()
        {
            // A request made while a load is running is run again once that load completes.
            if (this.t != null && this.t.IsBusy) { this.executePending = true; return; }

            this.pnlDetail.Visible = false;
            this.waitingCtrl.Wait(true);

            this.recalculateDateTimeRangeAndNotifyUser = false;
            // Passes the current time to the date criteria before each load, so the query uses
            // times taken at this run.
            this.dcCfg.UpdateTimes(DateTime.Now);

            this.t = new BackgroundWorker();
            this.t.DoWork += new DoWorkEventHandler(DoWork);
            this.t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            this.t.WorkerReportsProgress = true;
            this.t.RunWorkerCompleted += delegate { if (this.executePending) { this.executePending = false; this.Execute(); } };
            // The result comes back through ReportProgress, whose ProgressChanged handler runs on
            // the UI thread; RunWorkerCompleted only starts a load requested meanwhile.
            this.t.RunWorkerAsync();
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.location = this.container.Dats.IpcClient.GetHistoryLocation(this.container.HostCfg, this.container.TemplateCfg);

                List<BaseCollectionMonitorResultItem> list = this.container.Dats.IpcClient.GetDiskMonitorHistory(
                    this.container.HostCfg, this.container.TemplateCfg, path, dcCfg);

                // Informational records are removed before counting, so they never count toward
                // the two-record minimum.
                list = ZedGraphHelper.RemoveInformationalRecords(list);

                // For example, if the chosen range holds one record, the history is fetched again
                // without date criteria. If that returns five records, the chart is drawn from all
                // five and the user is told the range had no data.
                if (list == null || list.Count < 2)
                {
                    list = this.container.Dats.IpcClient.GetDiskMonitorHistory(
                        this.container.HostCfg, this.container.TemplateCfg, path);

                    list = ZedGraphHelper.RemoveInformationalRecords(list);

                    if (list == null || list.Count < 2) throw new Exception(Resources.STR_NOT_ENOUGH_DATA);

                    recalculateDateTimeRangeAndNotifyUser = true;
                }

                t.ReportProgress(100, list);
            }
            catch (Exception ex)
            {
                // Exceptions are reported instead of thrown, so the UI-thread handler can show
                // them in the waiting control.
                t.ReportProgress(100, ex);
            }
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // A newer load is queued, so this result is dropped and the waiting control stays
                // up until that load reports.
                if (this.executePending) return;
                this.txtLocation.Text = this.location;

                List<BaseCollectionMonitorResultItem> list = e.UserState as List<BaseCollectionMonitorResultItem>;

                if (list != null)
                {
                    // The date criteria are replaced with a last-90-days range and shown in the
                    // control, so the next Re-Calculate queries that range instead of the one that
                    // came up empty.
                    if (recalculateDateTimeRangeAndNotifyUser)
                    {
                        CBMessageBox.ShowInformation(Resources.STR_NO_DATA_IN_DATE_RANGE);

                        this.dcCfg = new DateCriteriaCfg();
                        this.dcCfg.Value = DateTimeRanges.LAST_90_DAYS;
                        this.dtRangeCtrl.Value = this.dcCfg;
                    }

                    ConsumptionRateHelper helper = new ConsumptionRateHelper(list);

                    this.crCtrl.SetAttributeValues(helper.DirectoryAttributeValues);

                    ZedGraphHelper.PopulateDirectoryCleanerChart(this.container, this.path, list, this.zed);

                    this.pnlDetail.Visible = true;
                    this.waitingCtrl.Complete();
                }
                else
                {
                    Exception ex = e.UserState as Exception;

                    // Rethrown so the catch below shows its message in the waiting control; a
                    // UserState that is neither a list nor an exception changes nothing.
                    if (ex != null)
                    {
                        throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                this.waitingCtrl.Complete(ex.Message);
            }
        }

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
        /// The detail panel and the waiting control both fill this control. The panel starts
        /// hidden, so the waiting control shows until ProgressChanged makes the panel visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnRun = new System.Windows.Forms.Button();
            this.pnlDetail = new System.Windows.Forms.Panel();
            this.crCtrl = new ServerManager.Lib.Forms.AttributeValueListCtrl();
            this.txtLocation = new ServerManager.Lib.Forms.CBTextBox();
            this.lblHistoryLocation = new System.Windows.Forms.Label();
            this.zed = new ZedGraph.ZedGraphControl();
            this.lblDateTimeRange = new System.Windows.Forms.Label();
            this.dtRangeCtrl = new ServerManager.Lib.History.DateCriteriaCfgCtrl();
            this.waitingCtrl = new ServerManager.Lib.Forms.WaitingCtrl();
            this.pnlDetail.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnRun
            // 
            this.btnRun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRun.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRun.Location = new System.Drawing.Point(352, 375);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(80, 24);
            this.btnRun.TabIndex = 3;
            this.btnRun.Text = "&Re-Calculate";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.btnExecute_Click);
            // 
            // pnlDetail
            // 
            this.pnlDetail.Controls.Add(this.crCtrl);
            this.pnlDetail.Controls.Add(this.txtLocation);
            this.pnlDetail.Controls.Add(this.lblHistoryLocation);
            this.pnlDetail.Controls.Add(this.zed);
            this.pnlDetail.Controls.Add(this.btnRun);
            this.pnlDetail.Controls.Add(this.lblDateTimeRange);
            this.pnlDetail.Controls.Add(this.dtRangeCtrl);
            this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetail.Location = new System.Drawing.Point(0, 0);
            this.pnlDetail.Name = "pnlDetail";
            this.pnlDetail.Size = new System.Drawing.Size(640, 480);
            this.pnlDetail.TabIndex = 1;
            this.pnlDetail.Visible = false;
            // 
            // crCtrl
            // 
            this.crCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.crCtrl.AttributeStringAlignment = System.Drawing.StringAlignment.Far;
            this.crCtrl.Location = new System.Drawing.Point(8, 8);
            this.crCtrl.Name = "crCtrl";
            this.crCtrl.Size = new System.Drawing.Size(192, 352);
            this.crCtrl.TabIndex = 8;
            this.crCtrl.Text = "Consumption Rate";
            // 
            // txtLocation
            // 
            this.txtLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLocation.Location = new System.Drawing.Point(112, 456);
            this.txtLocation.Name = "txtLocation";
            this.txtLocation.ReadOnly = true;
            this.txtLocation.Size = new System.Drawing.Size(520, 20);
            this.txtLocation.TabIndex = 5;
            // 
            // lblHistoryLocation
            // 
            this.lblHistoryLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblHistoryLocation.AutoSize = true;
            this.lblHistoryLocation.Location = new System.Drawing.Point(8, 459);
            this.lblHistoryLocation.Name = "lblHistoryLocation";
            this.lblHistoryLocation.Size = new System.Drawing.Size(86, 13);
            this.lblHistoryLocation.TabIndex = 4;
            this.lblHistoryLocation.Text = "History Location:";
            // 
            // zed
            // 
            this.zed.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.zed.Location = new System.Drawing.Point(216, 8);
            this.zed.Name = "zed";
            this.zed.ScrollGrace = 0D;
            this.zed.ScrollMaxX = 0D;
            this.zed.ScrollMaxY = 0D;
            this.zed.ScrollMaxY2 = 0D;
            this.zed.ScrollMinX = 0D;
            this.zed.ScrollMinY = 0D;
            this.zed.ScrollMinY2 = 0D;
            this.zed.Size = new System.Drawing.Size(416, 352);
            this.zed.TabIndex = 0;
            this.zed.Visible = false;
            // 
            // lblDateTimeRange
            // 
            this.lblDateTimeRange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblDateTimeRange.AutoSize = true;
            this.lblDateTimeRange.Location = new System.Drawing.Point(8, 379);
            this.lblDateTimeRange.Name = "lblDateTimeRange";
            this.lblDateTimeRange.Size = new System.Drawing.Size(96, 13);
            this.lblDateTimeRange.TabIndex = 1;
            this.lblDateTimeRange.Text = "&Date/Time Range:";
            // 
            // dtRangeCtrl
            // 
            this.dtRangeCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.dtRangeCtrl.Location = new System.Drawing.Point(112, 376);
            this.dtRangeCtrl.Name = "dtRangeCtrl";
            this.dtRangeCtrl.Size = new System.Drawing.Size(232, 72);
            this.dtRangeCtrl.TabIndex = 2;
            // 
            // waitingCtrl
            // 
            this.waitingCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.waitingCtrl.Location = new System.Drawing.Point(0, 0);
            this.waitingCtrl.Name = "waitingCtrl";
            this.waitingCtrl.Size = new System.Drawing.Size(640, 480);
            this.waitingCtrl.TabIndex = 0;
            // 
            // DirectoryCleanerChartCtrl
            // 
            this.Controls.Add(this.pnlDetail);
            this.Controls.Add(this.waitingCtrl);
            this.Name = "DirectoryCleanerChartCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.pnlDetail.ResumeLayout(false);
            this.pnlDetail.PerformLayout();
            this.ResumeLayout(false);

        }
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.Panel pnlDetail;
        private ZedGraph.ZedGraphControl zed;
        private CBTextBox txtLocation;
        private System.Windows.Forms.Label lblHistoryLocation;
        private AttributeValueListCtrl crCtrl;
        private System.Windows.Forms.Label lblDateTimeRange;
        private DateCriteriaCfgCtrl dtRangeCtrl;
        private WaitingCtrl waitingCtrl;

        #endregion
    }
}
