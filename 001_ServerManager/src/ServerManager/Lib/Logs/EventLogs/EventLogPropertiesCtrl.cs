/*
 * Loads an event log's properties off the UI thread and then shows the matching editor. Initialize
 * resolves the host configuration and calls Execute, whose BackgroundWorker fetches the properties
 * through the IPC client. The result or the exception comes back through ReportProgress.
 * ProgressChanged then adds a 2008 or 2003 properties control, or shows the error in the waiting
 * control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Logs.EventLogs {
	public partial class EventLogPropertiesCtrl : CBCtrl
	{
		#region Fields (4)

		private BackgroundWorker t;
		private HostCfg hostCfg;
		private string log;
		private Control eventLogPropertiesCtrl;

		#endregion Fields

		#region Constructors (1)

		public EventLogPropertiesCtrl() {
			InitializeComponent();
		}

		#endregion Constructors

		#region Methods (4)

		// Public Methods (1) 

		public void Initialize(Dats dats, string host, string log) {
			hostCfg = dats.HostsDat.GetItem(host);
			// An unknown host still gets a new HostCfg, so the fetch can go ahead.
			if (hostCfg == null)
				hostCfg = new HostCfg(dats, host);
			this.log = log;
			Execute();
		}

		// Private Methods (3) 

		private void DoWork(object sender, DoWorkEventArgs e) {
			try {
				EventLogProperties eventLogProperties = hostCfg.Dats.IpcClient.GetEventLogProperties(hostCfg.Host, log);
				// Both outcomes go through ReportProgress rather than the completed event, and the
				// type of UserState tells ProgressChanged which one arrived.
				t.ReportProgress(100, eventLogProperties);
			}
			catch (Exception ex) {
				t.ReportProgress(100, ex);
			}
		}

		private void Execute() {
			// While a run is in progress, a repeat call does nothing.
			if (t != null && t.IsBusy) return;
			if (eventLogPropertiesCtrl != null)
				Controls.Remove(eventLogPropertiesCtrl);
			waitCtrl.Wait(true);
			t = new BackgroundWorker();
			t.DoWork += DoWork;
			t.ProgressChanged += ProgressChanged;
			t.WorkerReportsProgress = true;
			t.RunWorkerAsync();
		}

		private void ProgressChanged(object sender, ProgressChangedEventArgs e) {
			try {
				EventLogProperties eventLogProperties = e.UserState as EventLogProperties;
				if (eventLogProperties != null) {
					if (eventLogProperties.IsServer2008) {
						EventLogProperties2008Ctrl ctrl = new EventLogProperties2008Ctrl();
						ctrl.Dock = DockStyle.Fill;
						ctrl.Initialize(eventLogProperties);
						Controls.Add(ctrl);
						eventLogPropertiesCtrl = ctrl;
					}
					else {
						EventLogProperties2003Ctrl ctrl = new EventLogProperties2003Ctrl();
						ctrl.Dock = DockStyle.Fill;
						ctrl.Initialize(eventLogProperties);
						Controls.Add(ctrl);
						eventLogPropertiesCtrl = ctrl;
					}
					eventLogPropertiesCtrl.Visible = true;
					waitCtrl.Complete();
				}
				else {
					Exception ex = e.UserState as Exception;
					// Rethrown so that the catch below shows its message in the waiting control.
					if (ex != null) throw ex;
				}
			}
			catch (Exception ex) {
				waitCtrl.Complete(ex.Message);
			}
		}

		#endregion Methods
	}
}
