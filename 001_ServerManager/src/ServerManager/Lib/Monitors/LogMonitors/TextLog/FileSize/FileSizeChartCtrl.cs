/*
 * Charts the size history of one file watched by a file size monitor. Initialize finds the mask
 * that covers the file and starts a load. A BackgroundWorker fetches the history location and the
 * records for that mask within the date criteria, keeps only this file's non-informational
 * records, and falls back to the full history when fewer than two remain. Records or errors are
 * handed to the UI thread through ReportProgress, where the chart is drawn or the waiting control
 * shows the message. Execute allows only one worker at a time and folds requests made during a run
 * into a single rerun.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.DateTimeRange;
using ServerManager.Lib.Forms;
using ServerManager.Lib.History;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Monitors.DiskMonitors;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize;
using ZedGraph;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize
{
    public class FileSizeChartCtrl : CBCtrl
    {
        /// <summary>
        /// Hides the inherited member of the same name. This copy is set only by Initialize.
        /// </summary>
        private new HostTemplateContainer container;
        private MaskCfg maskCfg;
        private string fullName;

        private DateCriteriaCfg dcCfg;

        private BackgroundWorker t;
		/// <summary>
		/// Set by the worker when it had to fall back to the full history. ProgressChanged reads it
		/// to inform the user and reset the range.
		/// </summary>
		private bool recalculateDateTimeRangeAndNotifyUser;
		/// <summary>
		/// Several Execute calls made while the worker is busy collapse into a single rerun.
		/// </summary>
		private bool executePending;

        /// <summary>
        /// Written on the worker thread and read on the UI thread in ProgressChanged.
        /// </summary>
        private string location;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnExecute;
        private System.Windows.Forms.Panel pnlDetail;
        private ZedGraph.ZedGraphControl zed;
        private CBTextBox txtLocation;
        private System.Windows.Forms.Label lblHistoryLocation;
        private WaitingCtrl waitingCtrl;
        private System.Windows.Forms.Label lblDateTimeRange;
        private DateCriteriaCfgCtrl dtRangeCtrl;

        public FileSizeChartCtrl()
        {
            InitializeComponent();
            dcCfg = new DateCriteriaCfg();
            dtRangeCtrl.Value = dcCfg;
        }

        public void Initialize(HostTemplateContainer container, string fullName)
        {
            FileSizeTemplateCfg cfg = (FileSizeTemplateCfg)container.TemplateCfg.BaseCfg;
            maskCfg = (MaskCfg)cfg.GetMaskFromFileName(container.HostCfg, fullName);
            // Throws before container and fullName are assigned, so the fields from a previous
            // file remain unchanged.
            if (maskCfg == null) throw new Exception(String.Format("Mask not found.  File: {0}", fullName));

            this.container = container;
            this.fullName = fullName;

			Execute();
		}

		private void btnExecute_Click(object sender, EventArgs e)
		{
			try
			{
				Execute();
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		private void Execute()
		{
			// Only one load runs at a time. A call made while the worker is busy is run again once
			// that load completes.
			if (t != null)
			{
				if (t.IsBusy) { executePending = true; return; }
			}

			pnlDetail.Visible = false;
			waitingCtrl.Wait(true);

			// Cleared before each run so that a fallback from an earlier run is not reported
			// again.
			this.recalculateDateTimeRangeAndNotifyUser = false;

			// Recomputes the criteria against the current time before the worker's query uses
			// them.
			this.dcCfg.UpdateTimes(DateTime.Now);

			t = new BackgroundWorker();
			t.DoWork += new DoWorkEventHandler(DoWork);
			t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
			t.WorkerReportsProgress = true;
			// If a request arrived during this run, the completion handler starts exactly one new
			// load.
			t.RunWorkerCompleted += delegate { if (executePending) { executePending = false; Execute(); } };
			t.RunWorkerAsync();
		}

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                location = container.Dats.IpcClient.GetHistoryLocation(container.HostCfg, container.TemplateCfg);
                List<BaseCollectionMonitorResultItem> items =
                    container.Dats.IpcClient.GetDiskMonitorHistory(container.HostCfg, container.TemplateCfg, maskCfg.Key, dcCfg);
                // The history covers every file matching the mask. The cast assumes each returned
                // item is a FileSizeResultItem.
                items = items.Where(i => ((FileSizeResultItem)i).FileName == fullName).ToList();
                items = ZedGraphHelper.RemoveInformationalRecords(items);
                // At least two records are required. For example, if the chosen range holds one
                // record, the query is repeated without date criteria.
                if (items == null || items.Count < 2)
                {
                    items = container.Dats.IpcClient.GetDiskMonitorHistory(container.HostCfg, container.TemplateCfg, maskCfg.Key);
                    items = items.Where(i => ((FileSizeResultItem)i).FileName == fullName).ToList();
                    items = ZedGraphHelper.RemoveInformationalRecords(items);
                    // Still fewer than two records across the full history, so the not-enough-data
                    // message becomes the error shown.
                    if (items == null || items.Count < 2) throw new Exception(Resources.STR_NOT_ENOUGH_DATA);
					this.recalculateDateTimeRangeAndNotifyUser = true;
                }
                // Both results and errors go through ReportProgress, so they are handled on the UI
                // thread. RunWorkerCompleted only starts a load requested meanwhile.
                t.ReportProgress(100, items);
            }
            catch (Exception ex)
            {
                t.ReportProgress(100, ex);
            }
        }
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // The result of a run that a pending request superseded is dropped, and the
                // waiting control stays up for the rerun.
                if (executePending) return;
                txtLocation.Text = location;

                List<BaseCollectionMonitorResultItem> items = e.UserState as List<BaseCollectionMonitorResultItem>;
                if (items != null)
                {
					if (this.recalculateDateTimeRangeAndNotifyUser)
					{
						CBMessageBox.ShowInformation(Resources.STR_NO_DATA_IN_DATE_RANGE);
						// Replaces the criteria with a last-90-days range and shows it in the
						// range control, so the next Re-Calculate uses it. The chart drawn now
						// still holds the full history.
						this.dcCfg = new DateCriteriaCfg();
						this.dcCfg.Value = DateTimeRanges.LAST_90_DAYS;
						this.dtRangeCtrl.Value = this.dcCfg;
					}
                    ZedGraphHelper.PopulateFileSizeChart(container, fullName, items, zed);
                    pnlDetail.Visible = true;
                    waitingCtrl.Complete();
                }
                else
                {
                    Exception ex = e.UserState as Exception;
                    // Rethrown into the catch below, so worker errors appear in the waiting
                    // control rather than in a message box.
                    if (ex != null) throw ex;
                }
            }
            catch (Exception ex)
            {
                // The detail panel stays hidden, leaving only the error text visible.
                waitingCtrl.Complete(ex.Message);
            }
        }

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

        #region Windows Form Designer generated code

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
            this.zed.ScrollGrace = 0D;
            this.zed.ScrollMaxX = 0D;
            this.zed.ScrollMaxY = 0D;
            this.zed.ScrollMaxY2 = 0D;
            this.zed.ScrollMinX = 0D;
            this.zed.ScrollMinY = 0D;
            this.zed.ScrollMinY2 = 0D;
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
            // FileSizeChartCtrl
            // 
            this.Controls.Add(this.pnlDetail);
            this.Controls.Add(this.waitingCtrl);
            this.Name = "FileSizeChartCtrl";
            this.Size = new System.Drawing.Size(640, 480);
            this.pnlDetail.ResumeLayout(false);
            this.pnlDetail.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
