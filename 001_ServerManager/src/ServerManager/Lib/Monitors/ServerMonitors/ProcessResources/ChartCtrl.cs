/*
 * Loads a host/template's history on a background worker and draws it as four charts laid out in a
 * 2x2 grid. Initialize stores the container and starts the first run through Execute, which hides
 * the charts, shows the waiting control and starts a new worker. DoWork queries history within the
 * chosen date range and falls back to all history when too few records remain; it sends either the
 * record list or the caught exception through ReportProgress. ProgressChanged then fills the
 * charts or shows the error. The location and fallback flag are written on the worker thread and
 * read afterwards in ProgressChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.DateTimeRange;
using ServerManager.Lib.Forms;
using ServerManager.Lib.History;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Properties;
using ZedGraph;

namespace ServerManager.Lib.Monitors.ServerMonitors.ProcessResources
{
	/// <summary>
	/// Summary description for ChartCtrl.
	/// </summary>
	public class ChartCtrl : CBCtrl
	{
		/// <summary>
		/// Set only by Initialize; DoWork dereferences it, so Initialize has to run before any
		/// Execute.
		/// </summary>
		private HostTemplateContainer container;
		private DateCriteriaCfg dcCfg;
		private BackgroundWorker t;
		/// <summary>
		/// Reset by each Execute and set by DoWork only when it had to fall back to the unfiltered
		/// history.
		/// </summary>
		private bool recalculateDateTimeRangeAndNotifyUser;
		private String location;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlDetail;
		private CBTextBox txtLocation;
		private System.Windows.Forms.Label lblHistoryLocation;
		private ZedGraphControl zed11;
		private System.Windows.Forms.Button btnExecute;
		private System.Windows.Forms.Label lblDateTimeRange;
		private DateCriteriaCfgCtrl dtRangeCtrl;
		private WaitingCtrl waitingCtrl;
		private ZedGraphControl zed22;
		private ZedGraphControl zed21;
		private ZedGraphControl zed12;

		public ChartCtrl()
		{
			InitializeComponent();

			this.dcCfg = new DateCriteriaCfg();
			this.dtRangeCtrl.Value = this.dcCfg;
		}

		public void Initialize(HostTemplateContainer container)
		{
			this.container = container;

			Execute();
		}

		private void btnExecute_Click(object sender, EventArgs e)
		{
			try
			{
				Execute();
			}
			catch (Exception x)
			{
				CBMessageBox.Show(x);
			}
		}

		private void pnlDetail_Resize(object sender, EventArgs e)
		{
			try
			{
				int bottom = this.lblDateTimeRange.Top;

				// Leaves an 8-pixel margin at both outer edges and between the charts; e.g. width
				// 640 gives (640-24)/2 = 308, so zed12 starts at 8+308+8 = 324 and ends at 632.
				int width = (this.pnlDetail.ClientSize.Width - 24) / 2;
				int height = (bottom - 24) / 2;

				// Row 1
				this.zed11.Width = width;
				this.zed11.Height = height;

				this.zed12.Left = this.zed11.Right + 8;
				this.zed12.Width = width;
				this.zed12.Height = height;

				// Row 2
				this.zed21.Top = this.zed11.Bottom + 8;
				this.zed21.Width = width;
				this.zed21.Height = height;

				this.zed22.Left = this.zed12.Left;
				this.zed22.Top = this.zed21.Top;
				this.zed22.Width = width;
				this.zed22.Height = height;
			}
			catch (Exception) {}
		}

		private void Execute()
		{
			// Ignores a second request while a run is still in progress, so two workers never
			// write the shared fields at once.
			if (t != null && t.IsBusy)
				return;

			this.pnlDetail.Visible = false;
			this.waitingCtrl.Wait(true);

			this.recalculateDateTimeRangeAndNotifyUser = false;
			// Passes the current time to dcCfg before the worker reads it.
			this.dcCfg.UpdateTimes(DateTime.Now);

			// Uses a fresh worker for each run; no completion handler is attached, so results
			// arrive only through ReportProgress.
			t = new BackgroundWorker();
			t.DoWork += new DoWorkEventHandler(DoWork);
			t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
			t.WorkerReportsProgress = true;
			t.RunWorkerAsync();
		}

		private void DoWork(object sender, DoWorkEventArgs e)
		{ 
			try
			{
				this.location = this.container.Dats.IpcClient.GetHistoryLocation(this.container.HostCfg, this.container.TemplateCfg);
				var l = this.container.Dats.IpcClient.GetHistory(this.container.HostCfg, this.container.TemplateCfg, this.dcCfg);

				l = ZedGraphHelper.RemoveInformationalRecords(l);

				// A null list or fewer than two records triggers a second query without date
				// criteria; if that also returns fewer than two, the error message is sent
				// instead.
				if (l == null || l.Count < 2)
				{
					l = this.container.Dats.IpcClient.GetHistory(this.container.HostCfg, this.container.TemplateCfg);

					l = ZedGraphHelper.RemoveInformationalRecords(l);

					if (l == null || l.Count < 2)
						throw new Exception(Resources.STR_NOT_ENOUGH_DATA);

					this.recalculateDateTimeRangeAndNotifyUser = true;
				}

				// Data and errors both report 100 percent; ProgressChanged tells them apart by the
				// type of UserState.
				this.t.ReportProgress(100, l);
			}
			catch (Exception x)
			{
				this.t.ReportProgress(100, x);
			}
		}
					
		private void ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				// Set even when loading failed, in which case it still shows the previous run's
				// value.
				this.txtLocation.Text = this.location;

				var l = e.UserState as List<BaseResult>;
				if (l != null)
				{
					// After a fallback, the user is told, and a new 90-day criteria replaces dcCfg
					// and is shown in the range control, so the next Re-Calculate uses it.
					if (this.recalculateDateTimeRangeAndNotifyUser)
					{
						CBMessageBox.ShowInformation(Resources.STR_NO_DATA_IN_DATE_RANGE);
						this.dcCfg = new DateCriteriaCfg();
						this.dcCfg.Value = DateTimeRanges.LAST_90_DAYS;
						this.dtRangeCtrl.Value = this.dcCfg;
					}

					ZedGraphHelper.PopulateProcessResourcesChart(this.container, l, this.zed11, this.zed12, this.zed21, this.zed22);
					this.pnlDetail.Visible = true;
					this.waitingCtrl.Complete();
				}
				else
				{
					Exception x = e.UserState as Exception;
					if (x != null)
						throw x;
				}
			}
			catch (Exception x)
			{
				this.waitingCtrl.Complete(x.Message);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pnlDetail = new System.Windows.Forms.Panel();
			this.zed22 = new ZedGraphControl();
			this.zed21 = new ZedGraphControl();
			this.zed12 = new ZedGraphControl();
			this.lblDateTimeRange = new System.Windows.Forms.Label();
			this.dtRangeCtrl = new DateCriteriaCfgCtrl();
			this.txtLocation = new CBTextBox();
			this.lblHistoryLocation = new System.Windows.Forms.Label();
			this.zed11 = new ZedGraphControl();
			this.btnExecute = new System.Windows.Forms.Button();
			this.waitingCtrl = new WaitingCtrl();
			this.pnlDetail.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlDetail
			// 
			this.pnlDetail.Controls.Add(this.zed22);
			this.pnlDetail.Controls.Add(this.zed21);
			this.pnlDetail.Controls.Add(this.zed12);
			this.pnlDetail.Controls.Add(this.lblDateTimeRange);
			this.pnlDetail.Controls.Add(this.dtRangeCtrl);
			this.pnlDetail.Controls.Add(this.txtLocation);
			this.pnlDetail.Controls.Add(this.lblHistoryLocation);
			this.pnlDetail.Controls.Add(this.zed11);
			this.pnlDetail.Controls.Add(this.btnExecute);
			this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlDetail.Location = new System.Drawing.Point(0, 0);
			this.pnlDetail.Name = "pnlDetail";
			this.pnlDetail.Size = new System.Drawing.Size(640, 480);
			this.pnlDetail.TabIndex = 0;
			this.pnlDetail.Visible = false;
			this.pnlDetail.Resize += new System.EventHandler(this.pnlDetail_Resize);
			// 
			// zed22
			// 
			this.zed22.Location = new System.Drawing.Point(320, 192);
			this.zed22.Name = "zed22";
			this.zed22.ScrollGrace = 0D;
			this.zed22.ScrollMaxX = 0D;
			this.zed22.ScrollMaxY = 0D;
			this.zed22.ScrollMaxY2 = 0D;
			this.zed22.ScrollMinX = 0D;
			this.zed22.ScrollMinY = 0D;
			this.zed22.ScrollMinY2 = 0D;
			this.zed22.Size = new System.Drawing.Size(304, 176);
			this.zed22.TabIndex = 8;
			// 
			// zed21
			// 
			this.zed21.Location = new System.Drawing.Point(8, 192);
			this.zed21.Name = "zed21";
			this.zed21.ScrollGrace = 0D;
			this.zed21.ScrollMaxX = 0D;
			this.zed21.ScrollMaxY = 0D;
			this.zed21.ScrollMaxY2 = 0D;
			this.zed21.ScrollMinX = 0D;
			this.zed21.ScrollMinY = 0D;
			this.zed21.ScrollMinY2 = 0D;
			this.zed21.Size = new System.Drawing.Size(304, 176);
			this.zed21.TabIndex = 7;
			// 
			// zed12
			// 
			this.zed12.Location = new System.Drawing.Point(320, 8);
			this.zed12.Name = "zed12";
			this.zed12.ScrollGrace = 0D;
			this.zed12.ScrollMaxX = 0D;
			this.zed12.ScrollMaxY = 0D;
			this.zed12.ScrollMaxY2 = 0D;
			this.zed12.ScrollMinX = 0D;
			this.zed12.ScrollMinY = 0D;
			this.zed12.ScrollMinY2 = 0D;
			this.zed12.Size = new System.Drawing.Size(304, 176);
			this.zed12.TabIndex = 6;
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
			// txtLocation
			// 
			this.txtLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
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
			// zed11
			// 
			this.zed11.Location = new System.Drawing.Point(8, 8);
			this.zed11.Name = "zed11";
			this.zed11.ScrollGrace = 0D;
			this.zed11.ScrollMaxX = 0D;
			this.zed11.ScrollMaxY = 0D;
			this.zed11.ScrollMaxY2 = 0D;
			this.zed11.ScrollMinX = 0D;
			this.zed11.ScrollMinY = 0D;
			this.zed11.ScrollMinY2 = 0D;
			this.zed11.Size = new System.Drawing.Size(304, 176);
			this.zed11.TabIndex = 0;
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
			// waitingCtrl
			// 
			this.waitingCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.waitingCtrl.Location = new System.Drawing.Point(0, 0);
			this.waitingCtrl.Name = "waitingCtrl";
			this.waitingCtrl.Size = new System.Drawing.Size(640, 480);
			this.waitingCtrl.TabIndex = 1;
			// 
			// ChartCtrl
			// 
			this.Controls.Add(this.pnlDetail);
			this.Controls.Add(this.waitingCtrl);
			this.Name = "ChartCtrl";
			this.Size = new System.Drawing.Size(640, 480);
			this.pnlDetail.ResumeLayout(false);
			this.pnlDetail.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
