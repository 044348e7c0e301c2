/*
 * Charts the stored file count history of one directory for one host and template. Execute starts
 * a BackgroundWorker. DoWork asks the IPC client for the history location and for the history in
 * the selected date range, falling back to the full history when fewer than two non-informational
 * records remain. It passes either the records or the exception through ReportProgress, and
 * ProgressChanged draws the graph or shows the error in the waiting control. A call to Execute
 * while a run is busy is remembered and replayed in RunWorkerCompleted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using ZedGraph;
using ServerManager.Lib.Forms;
using ServerManager.Lib.History;
using ServerManager.Lib.DateTimeRange;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Monitors.DiskMonitors.FileCount
{
	public class FileCountChartCtrl : CBCtrl
	{
		private HostTemplateContainer container;
        private string path;
        private DateCriteriaCfg dcCfg;
		private BackgroundWorker t;
        /// <summary>
        /// Set by the worker when the date range held too few records and the full history was
        /// used. ProgressChanged reads it to tell the user and reset the range control.
        /// </summary>
        private bool recalculateDateTimeRangeAndNotifyUser;
        /// <summary>
        /// Set when Execute is called while the worker is busy. The busy run's result is then
        /// ignored and a fresh run starts once that run completes.
        /// </summary>
        private bool executePending;

        /// <summary>
        /// Written on the worker thread in DoWork and shown in the location box by ProgressChanged.
        /// </summary>
        private string location;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnExecute;
		private System.Windows.Forms.Panel pnlDetail;
		private ZedGraphControl zed;
        private CBTextBox txtLocation;
        private System.Windows.Forms.Label lblHistoryLocation;
		private WaitingCtrl waitingCtrl;
        private System.Windows.Forms.Label lblDateTimeRange;
        private DateCriteriaCfgCtrl dtRangeCtrl;

		public FileCountChartCtrl()
		{
			this.InitializeComponent();

            this.dcCfg = new DateCriteriaCfg();
            this.dtRangeCtrl.Value = this.dcCfg;
		}

        /// <summary>
        /// The container and path must be set before any run, because DoWork reads both. Calling
        /// this starts loading right away.
        /// </summary>
        public void Initialize(HostTemplateContainer container, string path)
		{
            this.container = container;
            this.path = path;

            this.Execute();
		}

		private void btnExecute_Click(object sender, System.EventArgs e)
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
			// There is no queue: any number of calls during a busy run collapse into one rerun.
			if (this.t != null && this.t.IsBusy)
            {
                this.executePending = true;
                return;
            }

            this.pnlDetail.Visible = false;
			this.waitingCtrl.Wait(true);

            // The flag is reset for each run, so a fallback notice from an earlier run is not
            // shown again.
            this.recalculateDateTimeRangeAndNotifyUser = false;

            // Times are refreshed from the current moment before the worker reads dcCfg.
            this.dcCfg.UpdateTimes(DateTime.Now);

			// A new worker is created for every run, with its handlers attached before
			// RunWorkerAsync.
			this.t = new BackgroundWorker();
			this.t.DoWork += new DoWorkEventHandler(this.DoWork);
			this.t.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChanged);
			this.t.WorkerReportsProgress = true;
			this.t.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
			this.t.RunWorkerAsync();
		}

		private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// A run requested while this one was busy starts now. Its failure is shown in the
			// waiting control instead of being thrown.
			if (this.executePending)
			{
				this.executePending = false;
				try
				{
					this.Execute();
				}
				catch (Exception ex)
				{
					this.waitingCtrl.Complete(ex.Message);
				}
			}
		}

		private void DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				this.location = this.container.Dats.IpcClient.GetHistoryLocation(this.container.HostCfg, this.container.TemplateCfg);

                List<BaseCollectionMonitorResultItem> records = this.container.Dats.IpcClient.GetDiskMonitorHistory(
                    this.container.HostCfg, this.container.TemplateCfg, this.path, this.dcCfg);
				records = ZedGraphHelper.RemoveInformationalRecords(records);

                // If nothing was returned (no data within date range), get all the data
                if (records == null || records.Count < 2)
                {
                    records = this.container.Dats.IpcClient.GetDiskMonitorHistory(
                        this.container.HostCfg, this.container.TemplateCfg, this.path);
                    records = ZedGraphHelper.RemoveInformationalRecords(records);

                    // If nothing was returned, no data exists for this host/dir
                    if (records == null || records.Count < 2)
                        throw new Exception(Resources.STR_NOT_ENOUGH_DATA);

                    this.recalculateDateTimeRangeAndNotifyUser = true;
                }
                
                // Records and exceptions both travel as the UserState of a 100% report, and
                // ProgressChanged tells them apart by type.
                this.t.ReportProgress(100, records);
			}
			catch (Exception ex)
			{
				this.t.ReportProgress(100, ex);
			}
		}

		private void ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			try
			{
                // The result is stale because another run is pending. The waiting control stays in
                // its waiting state until that run reports.
                if (this.executePending)
                    return;

                this.txtLocation.Text = this.location;

				List<BaseCollectionMonitorResultItem> records = e.UserState as List<BaseCollectionMonitorResultItem>;
				if (records != null)
				{
                    if (this.recalculateDateTimeRangeAndNotifyUser)
                    {
                        CBMessageBox.ShowInformation(Resources.STR_NO_DATA_IN_DATE_RANGE);
                        // The range control is reset to the last 90 days, but the graph below
                        // still draws the full history fetched by the fallback.
                        this.dcCfg = new DateCriteriaCfg();
                        this.dcCfg.Value = DateTimeRanges.LAST_90_DAYS;
                        this.dtRangeCtrl.Value = this.dcCfg;
                    }

                    ZedGraphHelper.PopulateFileCountGraph(this.container, this.path, records, this.zed);

                    this.pnlDetail.Visible = true;
                    this.waitingCtrl.Complete();
				}
				else
				{
					// A reported exception is rethrown so that the catch below shows its message
					// in the waiting control.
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
            this.components = new System.ComponentModel.Container();
            this.btnExecute = new System.Windows.Forms.Button();
            this.pnlDetail = new System.Windows.Forms.Panel();
            this.lblDateTimeRange = new System.Windows.Forms.Label();
            this.lblHistoryLocation = new System.Windows.Forms.Label();
            this.zed = new ZedGraph.ZedGraphControl();
            this.dtRangeCtrl = new ServerManager.Lib.History.DateCriteriaCfgCtrl();
            this.txtLocation = new ServerManager.Lib.Forms.CBTextBox();
            this.waitingCtrl = new ServerManager.Lib.Forms.WaitingCtrl();
            this.pnlDetail.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnExecute
            // 
            this.btnExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnExecute.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExecute.Location = new System.Drawing.Point(352, 375);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new System.Drawing.Size(80, 24);
            this.btnExecute.TabIndex = 3;
            this.btnExecute.Text = "&Re-Calculate";
            this.btnExecute.UseVisualStyleBackColor = true;
            this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
            // 
            // pnlDetail
            // 
            this.pnlDetail.Controls.Add(this.lblDateTimeRange);
            this.pnlDetail.Controls.Add(this.dtRangeCtrl);
            this.pnlDetail.Controls.Add(this.txtLocation);
            this.pnlDetail.Controls.Add(this.lblHistoryLocation);
            this.pnlDetail.Controls.Add(this.btnExecute);
            this.pnlDetail.Controls.Add(this.zed);
            this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetail.Location = new System.Drawing.Point(0, 0);
            this.pnlDetail.Name = "pnlDetail";
            this.pnlDetail.Size = new System.Drawing.Size(640, 480);
            this.pnlDetail.TabIndex = 1;
            this.pnlDetail.Visible = false;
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
            this.zed.Location = new System.Drawing.Point(8, 8);
            this.zed.Name = "zed";
            this.zed.ScrollGrace = 0;
            this.zed.ScrollMaxX = 0;
            this.zed.ScrollMaxY = 0;
            this.zed.ScrollMaxY2 = 0;
            this.zed.ScrollMinX = 0;
            this.zed.ScrollMinY = 0;
            this.zed.ScrollMinY2 = 0;
            this.zed.Size = new System.Drawing.Size(624, 352);
            this.zed.TabIndex = 0;
            // 
            // dtRangeCtrl
            // 
            this.dtRangeCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.dtRangeCtrl.Location = new System.Drawing.Point(112, 376);
            this.dtRangeCtrl.Name = "dtRangeCtrl";
            this.dtRangeCtrl.Size = new System.Drawing.Size(232, 72);
            this.dtRangeCtrl.TabIndex = 2;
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
            // waitingCtrl
            // 
            this.waitingCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.waitingCtrl.Location = new System.Drawing.Point(0, 0);
            this.waitingCtrl.Name = "waitingCtrl";
            this.waitingCtrl.Size = new System.Drawing.Size(640, 480);
            this.waitingCtrl.TabIndex = 0;
            // 
            // FileCountChartCtrl
            // 
            this.Controls.Add(this.pnlDetail);
            this.Controls.Add(this.waitingCtrl);
            this.Name = "FileCountChartCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.pnlDetail.ResumeLayout(false);
            this.pnlDetail.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
