/*
 * Shows one disk's current state next to a chart and a consumption-rate summary built from its
 * stored history. Initialize fills the state list at once and starts a background load only when
 * the result item has a key. DoWork fetches history for the configured date range, drops
 * informational records, and falls back to the full history when fewer than two records remain. It
 * hands either the list or the exception to ProgressChanged, which fills the rate list and chart
 * or shows the error. Context-menu commands can reload the monitor result and refill the state
 * list from the same disk key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using System.ComponentModel;
using ServerManager.Lib.History;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.Properties;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Hosts;
using ZedGraph;

namespace ServerManager.Lib.Reports.Summary {
	public class DiskSpaceConsumptionRateCtrl : CBCtrl, ICommandClick, IOnMouseUp {

		#region Control

		private const int MAX_DAYS = 7300;

		/// <summary>
		/// Taken from cfg in Initialize, and used for every IPC call below.
		/// </summary>
		private ServerManager.Lib.Dat.Dats dats;
		SummaryReportCfg cfg;
		/// <summary>
		/// Set by Execute before the worker starts, then read by DoWork on the worker thread.
		/// </summary>
		DateCriteriaCfg dcCfg;

		/// <summary>
		/// The single active worker; Execute returns early while it is busy, so at most one history
		/// load runs at a time.
		/// </summary>
		private BackgroundWorker t;
		SummaryReportItem srItem;
		/// <summary>
		/// Replaced after ClearAlert or ExecuteMonitorV when the reloaded result still holds the
		/// same key.
		/// </summary>
		DiskSpaceResultItem itemResult;

		private System.ComponentModel.IContainer components;
		private ZedGraphControl zed;
		private PictureBox pic;
		private AttributeValueListCtrl crCtrl;
		private AttributeValueListCtrl stateCtrl;
		private WaitingCtrl waitingCtrl;

		public DiskSpaceConsumptionRateCtrl() {
			InitializeComponent();			
		}

		/// <summary>
		/// Call once the data is ready. The state list is filled before any history load, so it
		/// shows even when no chart can be drawn. An empty key leaves nothing to query, so only the
		/// waiting control is hidden and the chart stays hidden.
		/// </summary>
		public void Initialize(SummaryReportCfg cfg, SummaryReportItem srItem, DiskSpaceResultItem itemResult) {
			this.dats = cfg.ReportCfg.Dats;
			this.cfg = cfg;
			this.srItem = srItem;
			this.itemResult = itemResult;
			this.PopulateStateCtrl();

			if (String.IsNullOrEmpty(itemResult.Key)) {
				this.waitingCtrl.Visible = false;
			} else {
				this.Execute();
			}
		}

		#endregion

		#region Populate

		/// <summary>
		/// Rows come out in a fixed order, with Free, Used and Capacity only for valid data and
		/// Message only when non-empty. For example, valid data with no trigger message gives seven
		/// rows: State, Host, Disk, Free, Used, Capacity, Time. Invalid data with a message gives
		/// five: State, Host, Disk, Time, Message.
		/// </summary>
		private void PopulateStateCtrl() {
			this.pic.Image = ImageIndexHelper.GetDiskMonitorImage(itemResult.MonitorState);

			List<string[]> rows = new List<string[]>();
			rows.Add(new string[] { "State", this.itemResult.MonitorState.ToString() });
			rows.Add(new string[] { "Host", this.srItem.HostCfg.ToString() });
			rows.Add(new string[] { "Disk", this.itemResult.Caption });
			if (itemResult.IsDataValid) {
				rows.Add(new string[] { "Free", String.Format("{0} / {1}", itemResult.PercentFreeString, itemResult.FreeSpaceString) });
				rows.Add(new string[] { "Used", String.Format("{0} / {1}", itemResult.PercentUsedString, itemResult.UsedSpaceString) });
				rows.Add(new string[] { "Capacity", itemResult.SizeString });
			}
			rows.Add(new string[] { "Time", itemResult.StartTimeString });

			string m = itemResult.TriggerMessage;
			if (!String.IsNullOrEmpty(m)) {
				rows.Add(new string[] { "Message", m });
			}
			this.stateCtrl.SetAttributeValues(rows);
		}

		#endregion

		#region Thread

		/// <summary>
		/// The chart is hidden and the waiting indicator shown before work starts. The date range
		/// comes from the disk-space template options, or from a default DateCriteriaCfg when there
		/// are none. UpdateTimes anchors that range to now, before the worker reads dcCfg.
		/// </summary>
		private void Execute() {
			if (t != null && t.IsBusy)
				return;
			this.zed.Visible = false;
			this.waitingCtrl.Wait(true);
			DiskSpaceSummaryReportTemplateOptionsCfg templateOptionsCfg = cfg.GetTemplateOptionsCfg(TemplateTypes.DiskSpace) as DiskSpaceSummaryReportTemplateOptionsCfg;
			dcCfg = templateOptionsCfg != null ? templateOptionsCfg.DateCriteriaCfg : new DateCriteriaCfg();
			dcCfg.UpdateTimes(DateTime.Now);
			// A new worker is made per run, and its only handler is ProgressChanged. Both results
			// and errors travel through ReportProgress, and no completion handler is used.
			t = new BackgroundWorker();
			t.DoWork += new DoWorkEventHandler(this.DoWork);
			t.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChanged);
			t.WorkerReportsProgress = true;
			t.RunWorkerAsync();
		}

		/// <summary>
		/// Runs off the UI thread, so it touches no controls and only reports its outcome.
		/// </summary>
		private void DoWork(object sender, DoWorkEventArgs e) {
			try {
				List<BaseCollectionMonitorResultItem> results = dats.IpcClient.GetDiskMonitorHistory(
					srItem.HostCfg, srItem.TemplateCfg, itemResult.Key, dcCfg);
				results = ZedGraphHelper.RemoveInformationalRecords(results);
                // Fewer than two non-informational records counts as not enough data here. The
                // second query omits dcCfg and is filtered the same way before the final check.
                if (results == null || results.Count < 2) { //take all data if nothing found within defined time range
                    results = dats.IpcClient.GetDiskMonitorHistory(srItem.HostCfg, srItem.TemplateCfg, itemResult.Key);
                    results = ZedGraphHelper.RemoveInformationalRecords(results);
                    if (results == null || results.Count < 2)
                        throw new Exception(Resources.STR_NOT_ENOUGH_DATA);
                }
				t.ReportProgress(100, results);
			} catch (Exception ex) {
				// The exception is passed as the progress state rather than thrown, so it reaches
				// ProgressChanged.
				t.ReportProgress(100, ex);
			}
		}

		/// <summary>
		/// The payload type picks the branch: a result list draws the rate list and chart, and an
		/// exception is rethrown. That way a failure in DoWork and a failure while drawing both end
		/// at waitingCtrl.Complete with the message.
		/// </summary>
		private void ProgressChanged(object sender, ProgressChangedEventArgs e) {
			try {
				List<BaseCollectionMonitorResultItem> results = e.UserState as List<BaseCollectionMonitorResultItem>;
				if (results != null) {
					// consumption rate helper
					ConsumptionRateHelper crh = new ConsumptionRateHelper(results);
					this.crCtrl.SetAttributeValues(crh.AttributeValues);
					this.crCtrl.Visible = true;
					// populate graph
					HostTemplateContainer container = new HostTemplateContainer(srItem.HostCfg, srItem.TemplateCfg);
					ZedGraphHelper.PopulateDiskSpaceChart(container, itemResult.Key, results, this.zed);
					this.waitingCtrl.Complete();
				} else {
					Exception ex = e.UserState as Exception;
					if (ex != null)
						throw ex;
				}
			} catch (Exception ex) {
                waitingCtrl.Complete(ex.Message);
			}
		}

		#endregion

		#region Iaction

		/// <summary>
		/// Returns true only for commands handled here, so the caller can route any other command
		/// elsewhere. Edit.Properties and Edit.TemplateProperties both open the template
		/// properties.
		/// </summary>
		public bool CommandClick(BarCommandLinkEventArgs e) {
			switch (e.Command.FullName) {
				case "Edit.HostProperties":
					this.ViewHostProperties();
					return true;
				case "Edit.Properties":
				case "Edit.TemplateProperties":
					this.ViewProperties();
					return true;
				case "View.MonitorDetail":
					this.ViewMonitorDetail();
					return true;
				case "Edit.ClearAlert":
					this.ClearAlert();
					return true;
				case "Tools.Execute":
					this.ExecuteMonitor();
					return true;
				case "Tools.ExecuteV":
					this.ExecuteMonitorV();
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Lets outside callers raise the same right-click menu as a real mouse-up on this control.
		/// </summary>
		public void CBOnMouseUp(MouseEventArgs e) {
			this.OnMouseUp(e);
		}

		/// <summary>
		/// A right click builds the menu, including Clear Alert only when ShowClearAlert allows it.
		/// The popup is added to the main form's bar manager for the call to Show and removed
		/// afterwards, so each click adds and removes exactly one menu. Any error is shown in a
		/// message box.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp (e);
			try {
				if (e.Button == MouseButtons.Right) {
					List<BarCommandLink> lnks = new List<BarCommandLink>();
					lnks.Add(MainFormHelper.IMainForm.GetBarButtonLink("View.MonitorDetail"));
					if (this.ShowClearAlert())
						lnks.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.ClearAlert"));
					lnks.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.HostProperties"));
					lnks.Add(MainFormHelper.IMainForm.GetBarButtonLink("Edit.TemplateProperties"));
					lnks.Add(MainFormHelper.IMainForm.GetBarButtonLink("Tools.Execute"));
					lnks.Add(MainFormHelper.IMainForm.GetBarButtonLink("Tools.ExecuteV"));
					PopupMenu popup = new PopupMenu("Popup");
					popup.CommandLinks.AddRange(lnks.ToArray());
					MainFormHelper.IMainForm.BarManager.PopupMenus.Add(popup);
					popup.Show(this, MousePosition, false);
					MainFormHelper.IMainForm.BarManager.PopupMenus.Remove(popup);
				}
			} catch (Exception ex) {
				CBMessageBox.Show(ex);
			}
		}

		/// <summary>
		/// After the alert is cleared through IPC, the summary item reloads its result and the same
		/// disk is found again by key. If the disk is missing, the old itemResult stays; the
		/// control is redrawn either way.
		/// </summary>
		private void ClearAlert() {
			this.dats.IpcClient.ClearAlert(this.srItem.HostCfg.Id, this.srItem.TemplateCfg.Id);
			this.srItem.LoadResult();
			DiskSpaceResultItem i = ((DiskSpaceResult)this.srItem.Result).GetResult(itemResult.Key) as DiskSpaceResultItem;
			if (i != null) {
				this.itemResult = i;
				this.PopulateStateCtrl();
			}
			this.Invalidate();
		}

		/// <summary>
		/// Clear Alert is offered only for states ordered above Information.
		/// </summary>
		private bool ShowClearAlert() {
			return (this.itemResult.MonitorState > MonitorStates.Information);
		}

		private void ViewMonitorDetail() {
			TemplateFactory.ViewMonitorDetail(this.srItem.Container);
		}

		private void ViewHostProperties() {
			HostsCfgForm f = new HostsCfgForm(this.srItem.HostCfg.Dats, this.srItem.HostCfg);
			f.ShowDialog(this);
		}

		private void ViewProperties() {
			this.srItem.TemplateCfg.ViewProperties();
		}

		/// <summary>
		/// Sends just this item's container to be run; unlike ExecuteMonitorV, it does not reload
		/// the result here.
		/// </summary>
		private void ExecuteMonitor() {
			List<HostTemplateContainer> items = new List<HostTemplateContainer>();
			items.Add(this.srItem.Container);
			dats.IpcClient.ExecuteMonitors(items);
		}

		/// <summary>
		/// Runs the monitor inside a modal observer form, then reloads the result once the dialog
		/// closes. The state list is refilled and the control redrawn only if the disk key is still
		/// present.
		/// </summary>
		private void ExecuteMonitorV() {
			List<HostTemplateContainer> items = new List<HostTemplateContainer>();
			items.Add(this.srItem.Container);
			FunctionObserverForm f = new FunctionObserverForm(new MonitorBackgroundWorker(
				dats, items
				));
			f.ShowDialog(MainFormHelper.IMainForm.ApplicationMainForm);
			this.srItem.LoadResult();

			DiskSpaceResultItem i = ((DiskSpaceResult)this.srItem.Result).GetResult(itemResult.Key) as DiskSpaceResultItem;
			if (i != null) {
				this.itemResult = i;
				this.PopulateStateCtrl();
				this.Invalidate();
			}
		}

		#endregion

		#region Designer

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// waitingCtrl and zed share the same bounds, 248,8 and 224x304, so the waiting indicator
		/// sits where the chart appears. crCtrl starts hidden until the first history data arrives.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.zed = new ZedGraphControl();
			this.pic = new PictureBox();
			this.stateCtrl = new AttributeValueListCtrl();
			this.crCtrl = new AttributeValueListCtrl();
			this.waitingCtrl = new WaitingCtrl();
			((ISupportInitialize)(this.pic)).BeginInit();
			this.SuspendLayout();
			// 
			// zed
			// 
			this.zed.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.zed.Location = new System.Drawing.Point(248, 8);
			this.zed.Name = "zed";
			this.zed.ScrollGrace = 0D;
			this.zed.ScrollMaxX = 0D;
			this.zed.ScrollMaxY = 0D;
			this.zed.ScrollMaxY2 = 0D;
			this.zed.ScrollMinX = 0D;
			this.zed.ScrollMinY = 0D;
			this.zed.ScrollMinY2 = 0D;
			this.zed.Size = new System.Drawing.Size(224, 304);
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
			// stateCtrl
			// 
			this.stateCtrl.AttributeStringAlignment = StringAlignment.Far;
			this.stateCtrl.Location = new System.Drawing.Point(32, 8);
			this.stateCtrl.Name = "stateCtrl";
			this.stateCtrl.Size = new System.Drawing.Size(208, 136);
			this.stateCtrl.TabIndex = 41;
			this.stateCtrl.Text = "";
			this.stateCtrl.ValueStringAlignment = StringAlignment.Near;
			// 
			// crCtrl
			// 
			this.crCtrl.AttributeStringAlignment = StringAlignment.Far;
			this.crCtrl.Location = new System.Drawing.Point(8, 160);
			this.crCtrl.Name = "crCtrl";
			this.crCtrl.Size = new System.Drawing.Size(232, 152);
			this.crCtrl.TabIndex = 40;
			this.crCtrl.Text = "Consumption Rate";
			this.crCtrl.Visible = false;
			// 
			// waitingCtrl
			// 
			this.waitingCtrl.Location = new System.Drawing.Point(248, 8);
			this.waitingCtrl.Name = "waitingCtrl";
			this.waitingCtrl.Size = new System.Drawing.Size(224, 304);
			this.waitingCtrl.TabIndex = 42;
			// 
			// DiskSpaceConsumptionRateCtrl
			// 
			this.Controls.Add(this.pic);
			this.Controls.Add(this.stateCtrl);
			this.Controls.Add(this.crCtrl);
			this.Controls.Add(this.waitingCtrl);
			this.Controls.Add(this.zed);
			this.Name = "ConsumptionRateCtrl";
			this.Size = new System.Drawing.Size(480, 320);
			((ISupportInitialize)(this.pic)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
