/*
 * Loads one directory's size history for a host and template on a background worker, then shows
 * its consumption rate in an attribute list and as a ZedGraph chart. Initialize stores the
 * container and path and starts the first run, and the Re-Calculate button starts later runs.
 * Execute shows the waiting control and starts DoWork, which fetches the history location and
 * records off the UI thread. ProgressChanged then updates the controls with the records, or shows
 * the error. The fields location, recalculateDateTimeRangeAndNotifyUser and dcCfg are written by
 * the worker side and read by the UI side.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using ZedGraph;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Forms;
using ServerManager.Lib.History;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectorySize
{
	/// <summary>
	/// Summary description for ConsumptionRateCtrl.
	/// </summary>
	public class ConsumptionRateCtrl : CBCtrl
	{
		private HostTemplateContainer container;
		private string path;
		private DateCriteriaCfg dcCfg;
		/// <summary>
		/// A new worker is created on each run, and its IsBusy flag keeps runs from overlapping.
		/// </summary>
		private System.ComponentModel.BackgroundWorker t;
		/// <summary>
		/// Set by DoWork when the chosen range gave fewer than two points and the unfiltered
		/// history was used instead, cleared by Execute, and read by ProgressChanged.
		/// </summary>
		private bool recalculateDateTimeRangeAndNotifyUser;
		private string location;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnRun;
		private System.Windows.Forms.Panel pnlDetail;
		private System.Windows.Forms.Label lblHistoryLocation;
		private ZedGraph.ZedGraphControl zed;
		private ServerManager.Lib.Forms.CBTextBox txtLocation;
		private System.Windows.Forms.Label lblDateTimeRange;
		private ServerManager.Lib.History.DateCriteriaCfgCtrl dtRangeCtrl;
		private ServerManager.Lib.Forms.AttributeValueListCtrl crCtrl;
		private ServerManager.Lib.Forms.WaitingCtrl waitingCtrl;

		public ConsumptionRateCtrl()
		{
			this.InitializeComponent();

			this.dcCfg = new DateCriteriaCfg();
			// The range control and DoWork share this same object, so a range picked in the drop
			// down is the one that gets queried.
			this.dtRangeCtrl.Value = this.dcCfg;
		}

		/// <summary>
		/// Must run before any Execute, because DoWork dereferences container without a null check.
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
				// Only errors raised while starting a run reach this box; errors inside the worker
				// come back through ProgressChanged.
				CBMessageBox.Show(ex);
			}
		}

		private void Execute()
		{
			// A click during a running query is dropped, not queued.
			if (this.t != null && this.t.IsBusy)
			{
				return;
			}

			this.pnlDetail.Visible = false;
			this.waitingCtrl.Wait(true);
			
			// In case we have a bad criteria range and are recalculating.
			this.recalculateDateTimeRangeAndNotifyUser = false;

			// It could already be calculated if they used our drop down.
			this.dcCfg.UpdateTimes(DateTime.Now);

			// No RunWorkerCompleted handler is attached, so both results and exceptions reach the
			// UI through a single ReportProgress call.
			this.t = new BackgroundWorker();

			this.t.DoWork += new DoWorkEventHandler(DoWork);
			this.t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
			this.t.WorkerReportsProgress = true;

			this.t.RunWorkerAsync();
		}

		/// <summary>
		/// Runs on a pool thread and must not touch controls; any exception is caught and passed as
		/// the progress user state.
		/// </summary>
		private void DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				this.location = this.container.Dats.IpcClient.GetHistoryLocation(this.container.HostCfg, this.container.TemplateCfg);

				List<BaseCollectionMonitorResultItem> items = this.container.Dats.IpcClient.GetDiskMonitorHistory(
					this.container.HostCfg, 
					this.container.TemplateCfg, 
					this.path, 
					this.dcCfg);

				// Informational records are removed before counting. For example, three records of
				// which two are informational leave one point, which triggers the unfiltered
				// retry.
				items = ZedGraphHelper.RemoveInformationalRecords(items);

				// No reason to graph 1 point.
				if (items == null || items.Count < 2)
				{
					// Now we want to graph as much as we can so let's not use the criteria dates.
					items = this.container.Dats.IpcClient.GetDiskMonitorHistory(
						this.container.HostCfg, 
						this.container.TemplateCfg, 
						this.path);

					items = ZedGraphHelper.RemoveInformationalRecords(items);
					if (items == null || items.Count < 2)
					{
						throw new Exception(Properties.Resources.STR_NOT_ENOUGH_DATA);
					}

					this.recalculateDateTimeRangeAndNotifyUser = true;
				}

				this.t.ReportProgress(100, items);
			}
			catch (Exception ex)
			{
				this.t.ReportProgress(100, ex);
			}
		}

		/// <summary>
		/// Raised through the synchronization context captured by RunWorkerAsync, so on the UI
		/// thread when the run starts there.
		/// </summary>
		private void ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				this.txtLocation.Text = this.location;

				List<BaseCollectionMonitorResultItem> items = e.UserState as List<BaseCollectionMonitorResultItem>;

				if (items != null)
				{
					if (this.recalculateDateTimeRangeAndNotifyUser)
					{
						CBMessageBox.ShowInformation(Properties.Resources.STR_NO_DATA_IN_DATE_RANGE);
						// Replaces the config with a last-90-days range so the range control shows
						// a usable range for the next run.
						this.dcCfg = new DateCriteriaCfg();
						this.dcCfg.Value = DateTimeRange.DateTimeRanges.LAST_90_DAYS;
						this.dtRangeCtrl.Value = this.dcCfg;
					}

					ConsumptionRateHelper helper = new ConsumptionRateHelper(items);
					
					this.crCtrl.SetAttributeValues(helper.DirectoryAttributeValues);

					ZedGraphHelper.PopulateDirectorySizeChart(this.container, this.path, items, this.zed);

					this.pnlDetail.Visible = true;
					this.waitingCtrl.Complete();
				}
				else
				{
					// Rethrowing sends the failure to the catch below, which shows its message in
					// the waiting control while the detail panel stays hidden.
					Exception ex = e.UserState as Exception;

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

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnRun = new System.Windows.Forms.Button();
			this.pnlDetail = new System.Windows.Forms.Panel();
			this.lblDateTimeRange = new System.Windows.Forms.Label();
			this.lblHistoryLocation = new System.Windows.Forms.Label();
			this.zed = new ZedGraph.ZedGraphControl();
			this.crCtrl = new ServerManager.Lib.Forms.AttributeValueListCtrl();
			this.dtRangeCtrl = new ServerManager.Lib.History.DateCriteriaCfgCtrl();
			this.txtLocation = new ServerManager.Lib.Forms.CBTextBox();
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
			this.pnlDetail.Controls.Add(this.lblDateTimeRange);
			this.pnlDetail.Controls.Add(this.dtRangeCtrl);
			this.pnlDetail.Controls.Add(this.txtLocation);
			this.pnlDetail.Controls.Add(this.lblHistoryLocation);
			this.pnlDetail.Controls.Add(this.zed);
			this.pnlDetail.Controls.Add(this.btnRun);
			this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlDetail.Location = new System.Drawing.Point(0, 0);
			this.pnlDetail.Name = "pnlDetail";
			this.pnlDetail.Size = new System.Drawing.Size(640, 480);
			this.pnlDetail.TabIndex = 0;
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
			this.zed.Location = new System.Drawing.Point(216, 8);
			this.zed.Name = "zed";
			this.zed.ScrollGrace = 0;
			this.zed.ScrollMaxX = 0;
			this.zed.ScrollMaxY = 0;
			this.zed.ScrollMaxY2 = 0;
			this.zed.ScrollMinX = 0;
			this.zed.ScrollMinY = 0;
			this.zed.ScrollMinY2 = 0;
			this.zed.Size = new System.Drawing.Size(416, 352);
			this.zed.TabIndex = 0;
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
			this.waitingCtrl.TabIndex = 1;
			// 
			// ConsumptionRateCtrl
			// 
			this.Controls.Add(this.pnlDetail);
			this.Controls.Add(this.waitingCtrl);
			this.Name = "ConsumptionRateCtrl";
			this.Size = new System.Drawing.Size(640, 480);
			this.pnlDetail.ResumeLayout(false);
			this.pnlDetail.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
