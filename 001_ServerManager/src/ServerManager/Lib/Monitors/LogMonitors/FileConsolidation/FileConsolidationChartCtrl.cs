/*
 * Loads disk monitor history for one path on a background worker and shows it as consumption-rate
 * values and a chart. Initialize stores the container and path and calls Execute, as does the
 * button. Execute shows the waiting control and starts a BackgroundWorker whose DoWork fetches the
 * history location and records, passing either the list or the caught exception through
 * ReportProgress so that ProgressChanged updates the UI. A request made while the worker is busy
 * sets executePending, which makes ProgressChanged drop the stale result and the completion
 * handler run Execute again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.DateTimeRange;
using ServerManager.Lib.History;
using BinaryComponents.SuperList;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Monitors.LogMonitors.FileConsolidation
{
	public partial class FileConsolidationChartCtrl : CBCtrl
	{
		HostTemplateContainer container;
		string path;
		DateCriteriaCfg dcCfg;

		BackgroundWorker t;
		/// <summary>
		/// Set by DoWork when the chosen range gave fewer than two usable records and the whole
		/// history was used instead.
		/// </summary>
		bool recalculateDateTimeRangeAndNotifyUser;
		bool executePending;
		/// <summary>
		/// Written by the worker thread and read in ProgressChanged.
		/// </summary>
		string location;
		#region Constructors
		public FileConsolidationChartCtrl()
		{
			InitializeComponent();

			dcCfg = new DateCriteriaCfg();
			this.dtRangeCtrl.Value = dcCfg;
		}
		#endregion
		#region Initialize
		public void Initialize(HostTemplateContainer container, string path)
		{
			this.container = container;
			this.path = path;

			Execute();
		}
		#endregion
		#region Methods
		#region Event Handlers
		void btnExecute_Click(object sender, EventArgs e)
		{
			try { Execute(); }
			catch (Exception ex) { CBMessageBox.Show(ex); }
		}
		#endregion
		#endregion
		void Execute()
		{
			// Only one load runs at a time, so a request while the worker is busy is run again once
			// that load completes.
			if (t != null && t.IsBusy) { executePending = true; return; }
			pnlDetail.Visible = false;
			waitingCtrl.Wait(true);

			recalculateDateTimeRangeAndNotifyUser = false;
			// Runs before the worker starts, so DoWork reads dcCfg with times updated against the
			// current moment.
			dcCfg.UpdateTimes(DateTime.Now);

			t = new BackgroundWorker();
			t.DoWork += new DoWorkEventHandler(DoWork);
			t.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
			t.WorkerReportsProgress = true;
			t.RunWorkerCompleted += delegate { if (executePending) { executePending = false; Execute(); } };
			t.RunWorkerAsync();
		}

		void DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				location = container.Dats.IpcClient.GetHistoryLocation(container.HostCfg, container.TemplateCfg);
				// Get data in datetime range
				List<BaseCollectionMonitorResultItem> items = container.Dats.IpcClient.GetDiskMonitorHistory(container.HostCfg, container.TemplateCfg, path, dcCfg);
				// Remove info records
				items = ZedGraphHelper.RemoveInformationalRecords(items);

				// Two records are the minimum needed. For example, one record in range but five
				// overall charts all five and sets the notify flag. If fewer than two exist
				// overall, it throws.
				if (items == null || items.Count < 2)
				{
					items = container.Dats.IpcClient.GetDiskMonitorHistory(container.HostCfg, container.TemplateCfg, path);
					items = ZedGraphHelper.RemoveInformationalRecords(items);
					if (items == null || items.Count < 2) { throw new Exception(Resources.STR_NOT_ENOUGH_DATA); }
					else { recalculateDateTimeRangeAndNotifyUser = true; }
				}
				// Errors are also passed as UserState rather than escaping DoWork, so
				// ProgressChanged handles both outcomes.
				t.ReportProgress(100, items);
			}
			catch (Exception ex) { t.ReportProgress(100, ex); }
		}
		void ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				// A newer request is waiting, so this result is discarded and the waiting control
				// stays up until the rerun.
				if (executePending) { return; }
				txtLocation.Text = location;
				List<BaseCollectionMonitorResultItem> list = e.UserState as List<BaseCollectionMonitorResultItem>;
				if (list != null)
				{
					if (recalculateDateTimeRangeAndNotifyUser)
					{
						CBMessageBox.ShowInformation(Resources.STR_NO_DATA_IN_DATE_RANGE);
						// The range control is reset to the last 90 days for later runs, while
						// this run displays the full-history list.
						dcCfg = new DateCriteriaCfg();
						dcCfg.Value = DateTimeRanges.LAST_90_DAYS;
						this.dtRangeCtrl.Value = dcCfg;
					}
					ConsumptionRateHelper cha = new ConsumptionRateHelper(list);
					this.crCtrl.SetAttributeValues(cha.DirectoryAttributeValues);
					ZedGraphHelper.PopulateFileConsolidationChart(container, path, list, zed);
					pnlDetail.Visible = true;
					waitingCtrl.Complete();
				}
				else
				{
					Exception ex = e.UserState as Exception;
					// Rethrown so the catch below shows its message in the waiting control.
					if (ex != null) { throw ex; }
				}
			}
			catch (Exception ex)
			{
				waitingCtrl.Complete(ex.Message);
			}
		}
	}
}
