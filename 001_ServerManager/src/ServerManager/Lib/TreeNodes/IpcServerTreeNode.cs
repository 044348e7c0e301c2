/*
 * Represents one service connection as a tree node. Connect builds an IpcClient and the Dats it
 * feeds, attaches handlers to the client's events, opens it, and then works through license
 * checks, legacy-product imports and auto-opened views; Disconnect tears all of that down. When
 * the client reports it is connected, ipcClient_OnConnected builds the branch nodes beneath this
 * one. Descendant nodes then report themselves through OnTreeNodeAdded and OnTreeNodeRemoved into
 * sixteen dictionaries that map an item or group id to every tree node showing it. When the
 * service reports a changed dat, ipcClient_OnDatChanged uses those dictionaries to prune nodes
 * whose items are gone and to resynchronize the rest, while state events go straight to the
 * matching nodes and open document views. Client events that arrive off the UI thread are
 * re-posted through TreeView.BeginInvoke before they touch the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Legacy;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports;
using ServerManager.Lib.ServiceProcess;
using ServerManager.Lib.Templates;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.StartupWizard;
using ServerManager.Lib.Views.Syslogs;
using ServerManager.Lib.Snmp;
using ServerManager.Lib.Licensing;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Legacy.ISM;
using ServerManager.Lib.Legacy.DM;
using ServerManager.Lib.Legacy.LM;

namespace ServerManager.Lib.TreeNodes {
	/// <summary>
	/// Value hands out the connection settings for drop-down lists, and a label edit through
	/// INameTreeNode renames the connection and saves it to the server list.
	/// </summary>
	public class IpcServerTreeNode : BaseTreeNode, INameTreeNode, Forms.IDropDownTreeViewCtrlItem {
		/// <summary>
		/// The connection settings this node shows. SynchronizePointerObject, ViewProperties and
		/// the Cfg setter can swap in another instance, so a reference taken earlier may no longer
		/// be the node's current one.
		/// </summary>
		IpcServerCfg cfg;
		/// <summary>
		/// Branch nodes built by ipcClient_OnConnected. Each stays null until then, and Disconnect
		/// resets it to null; a null field is how OnConnected knows it must build that branch
		/// again.
		/// </summary>
		ComputersTreeNode computersTN;
		ActionsTreeNode actionsTN;
		ReportsTreeNode reportsTN;
		FiltersTreeNode filtersTN;
		SchedulesTreeNode schedulesTN;
		TemplatesTreeNode templatesTN;
		AutoConfigsTreeNode autoConfigsTN;
		LogRepositoriesTreeNode logRepositoriesTN;
		MonitorHierarchyTreeNode monitorHierarchyTN;

		/// <summary>
		/// Maps a group id to every group node showing that group, with one dictionary per kind of
		/// group. A group can appear more than once, so each id holds a list; OnTreeNodeAdded fills
		/// the lists and the Refresh methods prune them.
		/// </summary>
		Dictionary<uint, List<BaseGroupTreeNode>> hostGroupTreeNodeHash;
		Dictionary<uint, List<BaseGroupTreeNode>> actionGroupTreeNodeHash;
		Dictionary<uint, List<BaseGroupTreeNode>> filterGroupTreeNodeHash;
		Dictionary<uint, List<BaseGroupTreeNode>> scheduleGroupTreeNodeHash;
		Dictionary<uint, List<BaseGroupTreeNode>> templateGroupTreeNodeHash;
		Dictionary<uint, List<BaseGroupTreeNode>> autoConfigGroupTreeNodeHash;
		Dictionary<uint, List<BaseGroupTreeNode>> reportGroupTreeNodeHash;
		Dictionary<uint, List<BaseGroupTreeNode>> monitorGroupTreeNodeHash;

		/// <summary>
		/// Maps an item id to every node showing that item. Monitors are keyed by the 64-bit
		/// HashCode of a host and template pair instead of by a single id.
		/// </summary>
		Dictionary<uint, List<HostTreeNode>> hostTreeNodeHash;
		Dictionary<uint, List<ActionTreeNode>> actionTreeNodeHash;
		Dictionary<uint, List<FilterTreeNode>> filterTreeNodeHash;
		Dictionary<uint, List<ScheduleTreeNode>> scheduleTreeNodeHash;
		Dictionary<uint, List<TemplateTreeNode>> templateTreeNodeHash;
		Dictionary<uint, List<AutoConfigTreeNode>> autoConfigTreeNodeHash;
		Dictionary<uint, List<ReportTreeNode>> reportTreeNodeHash;
		Dictionary<ulong, List<MonitorTreeNode>> monitorTreeNodeHash;
		
		/// <summary>
		/// Set when the connection drops and cleared by the next ipcClient_OnConnected once it has
		/// reloaded the licenses, so license changes made while the link was down are picked up on
		/// reconnect.
		/// </summary>
		bool reloadLicenses;

		#region Construction
		/// <summary>
		/// Initialize runs first, so the dictionaries exist before anything can register nodes. The
		/// EmptyTreeNode child gives the unconnected node a child, so the tree draws it as
		/// expandable.
		/// </summary>
		public IpcServerTreeNode(IMainForm mainForm, IpcServerCfg cfg)	: base(null, mainForm) {
			this.Initialize();
			this.cfg = cfg;
			this.SetImage();
			this.Text = cfg.Name;
			this.Nodes.Add(new EmptyTreeNode());
		}
		#endregion
		#region Public functions
		/// <summary>
		/// Connects this node to its service and then runs the startup steps in order, each dialog
		/// modal so the next step waits for it: license menus, optional service output and
		/// dashboard, legacy imports when importLegacyProducts is true, license dialogs, the
		/// grace-period nag, auto-open reports and monitors, syslog and trap viewers, the error
		/// report and the first-run wizard. Failures in the auto-open step are shown and skipped;
		/// any other failure aborts the remaining steps and is passed to IpcServerConnectFailed.
		/// </summary>
		public void Connect(bool importLegacyProducts) {
			// Stops any earlier client and clears its nodes and dictionaries, so calling Connect
			// on a connected node reconnects it instead of leaving a second client running.
			this.Disconnect();

			if(!IsConnected) { //If server manager is running on the same box, you have to be able to connect again after Disconnect()
				try {
					// A fresh client and a fresh Dats are built for every attempt. Each refers to
					// the other, so the dats field is set before anything uses it.
					IpcClient ipcClient = new IpcClient(this.cfg, false);
					dats = new Dat.Dats(ipcClient);
					ipcClient.Dats = dats;
					// Handlers are attached before Open, so no event raised while the connection
					// opens is missed.
					ipcClient.OnConnected += new EventHandler(ipcClient_OnConnected);
					ipcClient.OnConnectionLost += new IpcClient.OnConnectionLostHandler(ipcClient_OnConnectionLost);
					ipcClient.OnDatChanged += new IpcClient.OnDatChangedHandler(ipcClient_OnDatChanged);
					ipcClient.OnMonitorStateChanged += new IpcClient.OnMonitorStateChangedHandler(ipcClient_OnMonitorStateChanged);
					ipcClient.OnMonitorIsRunningChanged += new IpcClient.OnMonitorIsRunningChangedHandler(ipcClient_OnMonitorIsRunningChanged);
					ipcClient.OnAutoConfigStateChanged += new IpcClient.OnAutoConfigStateChangedHandler(ipcClient_OnAutoConfigStateChanged);
					ipcClient.OnReportStateChanged += new IpcClient.OnReportStateChangedHandler(ipcClient_OnReportStateChanged);
					ipcClient.OnFireAction += new IpcClient.OnFireActionHandler(ipcClient_OnFireAction);
					ipcClient.Open();
					// Licenses are read right after Open. In evaluation mode the license menu
					// items are hidden; otherwise they are shown only when at least one license is
					// installed.
					dats.LoadLicences();
					if(dats.IsDemo) {
						MainFormHelper.IMainForm.ShowLicenseMenuItems(false);
					} else {
						MainFormHelper.IMainForm.ShowLicenseMenuItems(dats.Licenses.Count > 0);
					}
					if(UserPreferencesDat.DisplayServiceOutput)
						this.WatchServiceLog();
					if(UserPreferencesDat.DisplayDashBoard)
						this.ViewDashboard();
					// For each legacy product, either its import prompt runs, which refreshes that
					// product's menu items itself, or only the menu items are refreshed.
					if(importLegacyProducts) {
						if(UserPreferencesDat.PromptForISMUpdate) {
							ImportfromInternetServerMonitor();
						} else {
							MainFormHelper.IMainForm.RefreshIsmMenuItems(dats.IsLocal);
						}
						if(UserPreferencesDat.PromptForDMUpdate) {
							ImportfromDiskMonitor();
						} else {
							MainFormHelper.IMainForm.RefreshDmMenuItems(dats.IsLocal);
						}
						if(UserPreferencesDat.PromptForLMUpdate) {
							ImportfromLogManager();
						} else {
							MainFormHelper.IMainForm.RefreshLmMenuItems(dats.IsLocal);
						}
					}
					// license form
					if(dats.IsDemo) { // If demo
						(new EvaluationForm(dats, this)).ShowDialog();
					} else if(dats.IsLicenseExpiring || dats.IsLicenseExpired) { // If maintenance renewal license(s) are expiring or expired
						(new MaintenanceRenewalForm(dats)).ShowDialog();
					}
					// grace period
					foreach(License license in dats.Licenses.ToArray()) { // Use cached copy of licenses to avoid "Collection was modified" erors.
						// The upgrade nag appears at most once per calendar day per license, and
						// only for a license in its grace period whose grace expiration has
						// passed. If the nag was shown at 09:00 one day, a later connect that day
						// skips it, and the first connect on a later day shows it again and
						// records the new time.
						if(license.IsInGracePeriod && license.GracePeriodExpiration <= DateTime.Now) {
							DateTime? gracePeriodNagScreenDisplayed = Dat.MaintenanceDat.GetLastTimeUpgradeNagScreenDisplayed(license.Key);
							if(gracePeriodNagScreenDisplayed != null && gracePeriodNagScreenDisplayed.Value.Date >= DateTime.Now.Date)
								continue;
							(new UpgradeLicenseForm(dats, license as License)).ShowDialog();
							Dat.MaintenanceDat.SetLastTimeUpgradeNagScreenDisplayed(license.Key);
						}
					}

					// Auto Open
					int monitorCount = 0;
					int additionalMonitorCount = 0;
					try {
						// Auto-open reports are opened without any cap.
						foreach(ReportCfg report in dats.ReportsDat.Items) {
							if(report.AutoOpen)
								ReportFactory.ViewReport(report);
						}
						foreach(TemplateCfg template in dats.TemplatesDat.Items) {
							if(template.AutoOpen) {
								foreach(HostCfg host in template.GetAssignedHostTree()) {
									if(monitorCount < 20) {
										monitorCount++;
										TemplateFactory.ViewMonitorDetail(new Monitors.HostTemplateContainer(host, template), false);
									} else {
										additionalMonitorCount++;
									}
								}
							}
						}
						if(additionalMonitorCount > 0) {
							int totalOpen = monitorCount + additionalMonitorCount;
							// The limit is reported by throwing into the catch just below, which
							// shows the message and lets Connect go on. Any other failure while
							// opening views ends the auto-open step the same way, leaving the
							// remaining views unopened.
							throw new Exception(string.Format(Resources.STR_MAX_MONITORS_OPEN, totalOpen, monitorCount));
						}
					} catch(Exception ex) {
						CBMessageBox.Show(ex);
					}

					if(UserPreferencesDat.DisplaySyslogViewer)
						SyslogCtrl.Watch(dats, false);

					if(UserPreferencesDat.DisplaySnmpTrapViewer)
						SnmpTrapViewCtrl.Watch(dats, false);

					// The error report opens only when the preference asks for it and the service
					// reports a global state other than Running.
					string message;
					if(UserPreferencesDat.DisplayErrorReport && dats.IpcClient.GetGlobalState(out message) != GlobalStates.Running)
						ViewErrorReport();

					// IsNew is cleared before the wizard opens, so the flag is already off however
					// the dialog ends.
					if(UserPreferencesDat.Instance.IsNew) {
						UserPreferencesDat.Instance.IsNew = false;
						List<IpcServerTreeNode> ipcServerTreeNodes = new List<IpcServerTreeNode>();
						ipcServerTreeNodes.Add(this);
						new StartupWizardForm(dats, ipcServerTreeNodes).ShowDialog();
					}
				} catch(System.Exception ex) {
					// A failure leaves dats null, so IsConnected reads false afterwards; the main
					// form is told which connection failed and why.
					dats = null;
					MainFormHelper.IMainForm.IpcServerConnectFailed(cfg, ex);
				}
			}
		}
		/// <summary>
		/// Does nothing unless a client was ever created. The order matters: child nodes release
		/// their views while dats is still usable, then the tree is emptied, the client stopped,
		/// the branch fields cleared so the next OnConnected rebuilds them, and the dictionaries
		/// reset. dats itself is kept, so IsConnected then depends on the stopped client.
		/// </summary>
		public void Disconnect() {
			// Also a client that lost its connection and is retrying it.
			if(dats != null && dats.IpcClient != null) {
				//Remove/Close All Child Nodes
				this.CloseTreeNodeReferences(Nodes);
				this.CloseReferences();
				Nodes.Clear();

				dats.IpcClient.Stop();
				computersTN						= null;
				actionsTN						= null;
				reportsTN						= null;
				filtersTN						= null;
				schedulesTN						= null;
				templatesTN						= null;
				autoConfigsTN					= null;
				logRepositoriesTN				= null;
				monitorHierarchyTN				= null;
				this.Initialize();
				this.SetImage();
				System.GC.Collect();
			}
		}
		/// <summary>
		/// Guard for the view commands: it throws with the not-connected resource text before any
		/// code uses the connection.
		/// </summary>
		private void CheckConnection() {
			if(!this.IsConnected)
				throw new Exception(Resources.STR_NOT_CONNECTED);
		}
		#region IsmClient Events
		/// <summary>
		/// When raised off the UI thread, this runs twice. The first pass, on the client's thread,
		/// reloads licenses if the link had dropped and re-posts the handler to the UI thread; the
		/// second pass builds the tree. Every exception is swallowed, so a failure here leaves the
		/// node partly built with no message.
		/// </summary>
		void ipcClient_OnConnected(object sender, EventArgs e) {
			try {
				if(this.TreeView.InvokeRequired) {
					if(reloadLicenses) {
						dats.LoadLicences();
						if(dats.IsDemo) {
							MainFormHelper.IMainForm.ShowLicenseMenuItems(false);
						} else {
							MainFormHelper.IMainForm.ShowLicenseMenuItems(dats.Licenses.Count > 0);
						}
						reloadLicenses = false;
					}
					this.TreeView.BeginInvoke(new EventHandler(ipcClient_OnConnected), new object[] { sender, e });
				} else {
					// Image 2 is the connected icon, as in SetImage, and the tooltip left from an
					// earlier error is cleared.
					this.SelectedImageIndex = this.ImageIndex = 2;
					this.ToolTipText = null;
					mainForm.SetDisconnectServiceButton();
					// The service's desktop actions (message box, sound, process) for this machine
					// come to the connected client; each (re)connect subscribes anew.
					dats.IpcClient.SubscribeToActions();

					// Only missing branches are built. A dropped connection keeps its branches, so
					// nothing is added on reconnect, while after Disconnect all nine are rebuilt.
					// Tags count up from 1 in creation order, so on a fresh connect the computers
					// branch gets 1 and the auto configs branch gets 9.
					List<BaseTreeNode> baseTreeNodes = new List<BaseTreeNode>();
					int tag = 1;
					if(computersTN == null) {
						computersTN = new ComputersTreeNode(dats, mainForm);
						computersTN.Tag = tag++;
						baseTreeNodes.Add(computersTN);
					}
					if(templatesTN == null) {
						templatesTN = new TemplatesTreeNode(dats, mainForm);
						templatesTN.Tag = tag++;
						baseTreeNodes.Add(templatesTN);
					}
					if(monitorHierarchyTN == null) {
						monitorHierarchyTN = new MonitorHierarchyTreeNode(dats, mainForm);
						monitorHierarchyTN.Tag = tag++;
						baseTreeNodes.Add(monitorHierarchyTN);
					}
					if(reportsTN == null) {
						reportsTN = new ReportsTreeNode(dats, mainForm);
						reportsTN.Tag = tag++;
						baseTreeNodes.Add(reportsTN);
					}
					if(logRepositoriesTN == null) {
						logRepositoriesTN = new LogRepositoriesTreeNode(dats, mainForm);
						logRepositoriesTN.Tag = tag++;
						baseTreeNodes.Add(logRepositoriesTN);
					}
					if(schedulesTN == null) {
						schedulesTN = new SchedulesTreeNode(dats, mainForm);
						schedulesTN.Tag = tag++;
						baseTreeNodes.Add(schedulesTN);
					}
					if(filtersTN == null) {
						filtersTN = new FiltersTreeNode(dats, mainForm);
						filtersTN.Tag = tag++;
						baseTreeNodes.Add(filtersTN);
					}
					if(actionsTN == null) {
						actionsTN = new ActionsTreeNode(dats, mainForm);
						actionsTN.Tag = tag++;
						baseTreeNodes.Add(actionsTN);
					}
					if(autoConfigsTN == null) {
						autoConfigsTN = new AutoConfigsTreeNode(dats, mainForm);
						autoConfigsTN.Tag = tag++;
						baseTreeNodes.Add(autoConfigsTN);
					}
					this.AddNodeRange(baseTreeNodes);
					this.OnTreeNodeRangeAdded(baseTreeNodes);
					Expand();

					string key = cfg.DashboardDocumentViewKey; //Make sure we refresh the dashboard after re-connecting held connection drops
					DashboardDocumentViewCtrl dashboadView = MainFormHelper.IMainForm.GetDocumentView(key, false) as DashboardDocumentViewCtrl;
					if(dashboadView != null) {
						dashboadView.OnServiceConnected();
					}

					// An open properties view reloads its license grids, which picks up licenses
					// reread after a dropped connection.
					key = cfg.PropertiesDocumentViewKey;
					IpcServerPropertiesDocumentViewCtrl ispView = (MainFormHelper.IMainForm.GetDocumentView(key, false)) as IpcServerPropertiesDocumentViewCtrl;
					if(ispView != null) {
						ispView.ViewLicenses(); //reloads data grids
					}
				}
			} catch(Exception) { }
		}
		/// <summary>
		/// The flag is set before the thread check, so it is already true when the next OnConnected
		/// runs on the client's thread. On the UI thread, image 3 and the exception's message mark
		/// the node as failed; the branches and dictionaries are kept for the reconnect, and an
		/// open dashboard is told.
		/// </summary>
		void ipcClient_OnConnectionLost(object sender, Exception ex) {
			reloadLicenses = true;
			if(this.TreeView.InvokeRequired) {
				this.TreeView.BeginInvoke(new IpcClient.OnConnectionLostHandler(ipcClient_OnConnectionLost), new object[] { sender, ex });
				return;
			}
			this.SelectedImageIndex = this.ImageIndex	= 3;
			this.ToolTipText = ex.Message;
			mainForm.SetDisconnectServiceButton();
			//Dashboard
			string key = cfg.DashboardDocumentViewKey;
			DashboardDocumentViewCtrl dashboadView = MainFormHelper.IMainForm.GetDocumentView(key, true) as DashboardDocumentViewCtrl;
			if(dashboadView != null)
				dashboadView.OnServiceConnectionLost();
		}
		/// <summary>
		/// Raised on a pool thread, which logs what fails; only the message box needs the UI thread.
		/// </summary>
		void ipcClient_OnFireAction(object sender, BaseDesktopActionData data) {
			// Only the message box is posted to the UI thread, owned by the main window. Sound and
			// process actions run on the raising thread, and any other action type is ignored.
			if(data is Actions.MessageBox.MessageBoxActionData)
				this.TreeView.BeginInvoke(new MethodInvoker(() => Actions.MessageBox.MessageBoxCfg.DisplayMessage((IpcClient)sender, (Actions.MessageBox.MessageBoxActionData)data, mainForm.ApplicationMainForm, null)));
			else if(data is Actions.Sound.SoundActionData)
				Actions.Sound.SoundCfg.PlaySound(((Actions.Sound.SoundActionData)data).FileName);
			else if(data is Actions.ManageProcess.ManageProcessActionData)
				Actions.ManageProcess.ManageProcessCfg.Execute((Actions.ManageProcess.ManageProcessActionData)data);
		}
		#endregion
		#region Disp
		/// <summary>
		/// Closes this connection's properties view, dashboard and service output window, then
		/// everything the main form holds for these dats. With no dats nothing was opened, so
		/// nothing is done. Disconnect calls it after the children have closed theirs.
		/// </summary>
		public override void CloseReferences() {
			if(dats != null) {
				this.mainForm.CloseDocumentView(cfg.PropertiesDocumentViewKey);
				this.mainForm.CloseDocumentView(cfg.DashboardDocumentViewKey);
				this.mainForm.CloseToolWindow(this.ServiceLoggerDocumentViewKey);
				this.mainForm.CloseAllReferences(this.dats);
			}
		}
		/// <summary>
		/// Depth first: a node's descendants close their references before the node itself does.
		/// </summary>
		private void CloseTreeNodeReferences(TreeNodeCollection nodes) {
			foreach(BaseTreeNode bTN in nodes) {
				this.CloseTreeNodeReferences(bTN.Nodes);
				bTN.CloseReferences();
			}
		}
		#endregion
		/// <summary>
		/// Unlike ViewLicenses, this only refreshes a properties view that is already open and
		/// never opens one.
		/// </summary>
		public void RefreshLicenses() {
			CheckConnection();
			string key = cfg.PropertiesDocumentViewKey;
			IpcServerPropertiesDocumentViewCtrl ispView = (MainFormHelper.IMainForm.GetDocumentView(key, true)) as IpcServerPropertiesDocumentViewCtrl;
			if(ispView != null)
				ispView.ViewLicenses();
		}
		/// <summary>
		/// Reuses the properties view under the connection's key if it is open. Otherwise it
		/// creates the view, adds it to the main form and initializes it with dats before showing
		/// licenses.
		/// </summary>
		public void ViewLicenses() {
			this.CheckConnection();
			string key = cfg.PropertiesDocumentViewKey;
			IpcServerPropertiesDocumentViewCtrl ispView = (MainFormHelper.IMainForm.GetDocumentView(key, true)) as IpcServerPropertiesDocumentViewCtrl;
			if(ispView != null)
				ispView.ViewLicenses();
			else {
				ispView = new IpcServerPropertiesDocumentViewCtrl();
				MainFormHelper.IMainForm.AddDocumentView(key, this.Text, Resources.server_manager_edit, ispView);
				ispView.Initialize(dats);
				ispView.ViewLicenses();
			}
		}
		/// <summary>
		/// Refuses in evaluation mode or when no licenses are installed. After the dialog closes,
		/// an open properties view reloads its license list.
		/// </summary>
		public void ShowUpgradeLicenseForm() {
			if(dats.IsDemo) {
				throw new Exception("This software is currently running in evaluation mode and therefor there are no licenses installed to upgrade.");
			}
			if(dats.Licenses == null || dats.Licenses.Count == 0) {
				throw new Exception("No licenses installed to upgrade.");
			}
			new Licensing.UpgradeLicenseForm(dats).ShowDialog();
			string key = cfg.PropertiesDocumentViewKey;
			IpcServerPropertiesDocumentViewCtrl ispView = (MainFormHelper.IMainForm.GetDocumentView(key, true)) as IpcServerPropertiesDocumentViewCtrl;
			if(ispView != null)
				ispView.ViewLicenses();
		}
		/// <summary>
		/// Same checks and follow-up as ShowUpgradeLicenseForm, for the maintenance renewal dialog.
		/// </summary>
		public void ShowMaintenanceRenewalForm() {
			if (dats.IsDemo) {
				throw new Exception("This software is currently running in evaluation mode and therefor there are no licenses installed to renew.");
			}
			if (dats.Licenses == null || dats.Licenses.Count == 0) {
				throw new Exception("No licenses installed to renew.");
			}
			new Licensing.MaintenanceRenewalForm(dats).ShowDialog();
			string key = cfg.PropertiesDocumentViewKey;
			IpcServerPropertiesDocumentViewCtrl ispView = (MainFormHelper.IMainForm.GetDocumentView(key, true)) as IpcServerPropertiesDocumentViewCtrl;
			if(ispView != null)
				ispView.ViewLicenses();
		}
		#endregion
		#region Properties
		/// <summary>
		/// The setter replaces the settings without reconnecting or relabelling the node.
		/// </summary>
		public IpcServerCfg Cfg {
			get { return cfg; }
			set { cfg = value; }
		}
		/// <summary>
		/// True only when dats, a client and a live connection all exist. After a failed Connect,
		/// dats is null; after Disconnect, the stopped client decides.
		/// </summary>
		public bool IsConnected { get { return (this.dats != null && this.dats.IpcClient != null && this.dats.IpcClient.IsConnected); } }
		/// <summary>
		/// Matches by IpcServerCfg's own Equals, so the result follows however that type defines
		/// equality.
		/// </summary>
		public override bool IsRepresentativeOf(object obj) {
			return (this.cfg.Equals(obj));
		}
		/// <summary>
		/// Null whenever there is no client; otherwise built from the connection's Id, so Id 7
		/// gives ServiceOutput7.
		/// </summary>
		public string ServiceLoggerDocumentViewKey {
			get {
				if(dats == null || dats.IpcClient == null)
					return null;
				return string.Format("ServiceOutput{0}", this.cfg.Id);
			}
		}
		#endregion
		#region IDropDownTreeViewCtrlItem Members
		public object Value { get { return this.cfg; } }
		#endregion
		#region INameTreeNode Members
		/// <summary>
		/// Renaming stores the node's connection, which after the connect dialog is the dialog's copy
		/// and not the stored one, in the server list and saves it, as the dialog's Apply does.
		/// </summary>
		public void AfterLabelEdit(NodeLabelEditEventArgs e) {
			this.cfg.Name = e.Label;
			IpcServersDat.Instance.SetItems(new List<IpcServerCfg> { this.cfg }, true);
		}
		#endregion
		#region TreeNode Related
		/// <summary>
		/// The label is plain Service Output only when the client's name equals Server Manager
		/// under string.Compare, which is case-sensitive; any other name is shown in brackets, such
		/// as Service Output [Branch]. On first use the tool window is created and initialized with
		/// dats; otherwise the kept window is relabelled and reactivated.
		/// </summary>
		public void WatchServiceLog() {
			CheckConnection();
			string key = ServiceLoggerDocumentViewKey;
			string label = (string.Compare(dats.IpcClient.Name, "Server Manager") == 0) ? "Service Output" : string.Format("Service Output [{0}]", dats.IpcClient.Name);
			LoggerCtrl dvCtrl = MainFormHelper.IMainForm.GetToolWindow(key, true) as LoggerCtrl;
			if(dvCtrl == null) {
				dvCtrl = new LoggerCtrl();
				dvCtrl.Initialize(dats);
				MainFormHelper.IMainForm.AddToolWindow(key, label, Resources.service_log, dvCtrl);
			} else {
				// A closed tool window is kept and shown again, so after a reconnect it gets the
				// connection's current name.
				dvCtrl.ToolWindow.Text = label;
				dvCtrl.Activate(dats);
			}
		}
		/// <summary>
		/// These open the viewers on request; Connect opens the same viewers, with false, when the
		/// preferences ask for them.
		/// </summary>
		public void WatchSyslog() {
			SyslogCtrl.Watch(dats, true);
		}
		public void WatchSnmpTraps() {
			SnmpTrapViewCtrl.Watch(dats, true);
		}
		
		/// <summary>
		/// On a disconnected node this connects without the legacy-import prompts; on a connected
		/// node it does nothing.
		/// </summary>
		public override void RefreshChildren() {
			if(!this.IsConnected)
				this.Connect(false);
		}
		/// <summary>
		/// The icon is redrawn before the base class refreshes.
		/// </summary>
		public override void RefreshState() {
			this.SetImage();
			base.RefreshState();
		}
		
		/// <summary>
		/// Rereads the connection by Id from the server list. If the connection was removed there,
		/// the node keeps its current cfg. The label is written only when the name differs.
		/// </summary>
		public override void SynchronizePointerObject() {
			IpcServerCfg newCfg = IpcServersDat.GetItem(cfg.Id);
			if(newCfg != null) {
				this.cfg = newCfg;
				if(this.Text != cfg.Name)
					this.Text = cfg.Name;
				SetImage();
			}
		}
		/// <summary>
		/// Icon 1 means not connected, 2 connected, and 3 a client whose last attempt failed, with
		/// that exception's message as the tooltip. The index is written only when it changes,
		/// while the disconnect button is refreshed on every call.
		/// </summary>
		private void SetImage() {
			int image = 1;
			if(this.IsConnected) {
				image = 2;
			} else if(dats != null && dats.IpcClient != null && dats.IpcClient.LastException != null) {
				image = 3;
				if(this.ToolTipText != dats.IpcClient.LastException.Message) {
					this.ToolTipText = dats.IpcClient.LastException.Message;
				}
			}
			if(image != this.ImageIndex)
				this.SelectedImageIndex = this.ImageIndex = image;
			this.mainForm.SetDisconnectServiceButton();
		}

		#region EventHanlers
		/// <summary>
		/// The base class handles the command first; only commands it does not handle are tried
		/// here, and false tells the caller the command was not handled.
		/// </summary>
		public override bool CommandClick(BarCommandLinkEventArgs e) {
			if(base.CommandClick(e))
				return true;
			switch(e.Command.FullName) {
				case "Edit.IpcProperties":
					this.ViewProperties();
					return true;
				case "Edit.ServerManagerProperties":
					this.ViewServerManagerProperties();
					return true;
				case "Edit.Delete":
					Delete();
					return true;
				case "View.Refresh":
					this.RefreshState();
					return true;
				default:
					return false;
			}
		}
		/// <summary>
		/// A connected node offers Dashboard and service properties, a disconnected one offers
		/// Connect; Disconnect is added at the end only when connected.
		/// </summary>
		public override void ShowPopupMenu() {
			List<BarCommandLink> links = new List<BarCommandLink>();
			if(this.IsConnected) {
				links.Add(this.mainForm.GetBarButtonLink("View.Dashboard"));
				links.Add(this.mainForm.GetBarButtonLink("Edit.ServerManagerProperties"));
			} else {
				links.Add(this.mainForm.GetBarButtonLink("File.ConnectObjectExplorer"));
			}
			links.Add(this.mainForm.GetBarButtonLink("Edit.IpcProperties"));
			links.Add(this.mainForm.GetBeginBarButtonLink("Edit.Rename"));
			links.Add(this.mainForm.GetBarButtonLink("Edit.Delete"));
			if(this.IsConnected) {
				links.Add(this.mainForm.GetBeginBarButtonLink("File.DisconnectObjectExplorer"));
			}
			this.mainForm.ShowPopup(links);
		}
		/// <summary>
		/// A clipboard with no data object is treated as an empty one, so the result is false
		/// rather than an exception.
		/// </summary>
		private bool ShowPasteCommand() {
			if((Clipboard.GetDataObject() ?? new DataObject()).GetData(typeof(IpcServerCfg)) is IpcServerCfg)
				return true;
			return false;
		}
		#region Commands
		/// <summary>
		/// Opens the dashboard once per connection key, titled with the node's text; if it is
		/// already open, nothing else is done here.
		/// </summary>
		public void ViewDashboard() {
			this.CheckConnection();
			string key = cfg.DashboardDocumentViewKey;
			DashboardDocumentViewCtrl cbdv = MainFormHelper.IMainForm.GetDocumentView(key, true) as DashboardDocumentViewCtrl;
			if(cbdv == null) {
				cbdv = new DashboardDocumentViewCtrl();
				MainFormHelper.IMainForm.AddDocumentView(key, this.Text + " Dashboard", Resources.dashboard, cbdv);
				cbdv.Initialize(dats, this);
			}
		}
		/// <summary>
		/// Builds a report cfg here rather than looking one up, with an ErrorReportCfg as its base,
		/// and opens it.
		/// </summary>
		public void ViewErrorReport()
		{
			ReportCfg repCfg = new ReportCfg(dats);
			repCfg.BaseCfg = new ErrorReportCfg(repCfg);
			repCfg.Name = "Error Report";
			ReportFactory.ViewReport(repCfg, true);
		}
		/// <summary>
		/// Edits the connection in a dialog. On OK, the node disconnects, takes the dialog's value
		/// as its cfg and reconnects with the legacy-import prompts. The cursor is reset in finally
		/// even if reconnecting throws, and true is returned whether or not OK was pressed.
		/// </summary>
		public override bool ViewProperties() {
			IpcServerConnectForm connectForm = new IpcServerConnectForm(this.cfg);
			if(DialogResult.OK == connectForm.ShowDialog()) {
				this.TreeView.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				this.TreeView.Refresh();
				try {
					this.Disconnect();
					this.cfg = connectForm.Value;
					this.Connect(true);
				} finally {
					this.TreeView.Cursor = System.Windows.Forms.Cursors.Default;
				}
			}
			return true;
		}
		/// <summary>
		/// A double-click opens the service properties, which throws through CheckConnection when
		/// the node is not connected.
		/// </summary>
		public override void OnDoubleClicked() {
			ViewServerManagerProperties();
		}
		public IpcServerPropertiesDocumentViewCtrl ViewServerManagerProperties() {
			this.CheckConnection();
			return IpcServerPropertiesDocumentViewCtrl.View(dats, cfg);
		}
		/// <summary>
		/// After confirmation, the connection is deleted from the saved server list and its client
		/// stopped; this method does not take the node out of the tree.
		/// </summary>
		private void Delete() {
			if(DialogResult.Yes == CBMessageBox.AskQuestion(string.Format("Are you sure you want to remove the '{0}' Examplesoft Service Connection?", cfg.Name))) {
				IpcServersDat.Instance.DeleteItem(cfg, true);
				this.Disconnect();
			}
		}
		#endregion
		#region dats events
		/// <summary>
		/// Refreshes the parts of the tree that depend on the dat that changed; a null dat means
		/// everything. With null, none of the type tests below match, so only the full refresh
		/// runs. The cursor is reset after the try, so it returns to normal even when a refresh
		/// fails and its error is shown.
		/// </summary>
		void ipcClient_OnDatChanged(object sender, BaseDat baseDat) {
			if(this.TreeView.InvokeRequired) {
				this.TreeView.BeginInvoke(new Lib.Ipc.Client.IpcClient.OnDatChangedHandler(ipcClient_OnDatChanged), new object[] { sender, baseDat });
				return;
			}
			try {
				MainFormHelper.IMainForm.SetWaitCursor();
				
				// The full refresh prunes groups before items, and items before the links,
				// monitors and repositories that hang beneath them.
				if(baseDat == null) {
					this.RefreshGroups(dats.ActionGroupsDat, this.actionGroupTreeNodeHash);
					this.RefreshGroups(dats.AutoConfigGroupsDat, this.autoConfigGroupTreeNodeHash);
					this.RefreshGroups(dats.FilterGroupsDat, this.filterGroupTreeNodeHash);
					this.RefreshGroups(dats.HostGroupsDat, this.hostGroupTreeNodeHash);
					this.RefreshGroups(dats.ReportGroupsDat, this.reportGroupTreeNodeHash);
					this.RefreshGroups(dats.ScheduleGroupsDat, this.scheduleGroupTreeNodeHash);
					this.RefreshGroups(dats.TemplateGroupsDat, this.templateGroupTreeNodeHash);
					this.RefreshGroups(dats.MonitorGroupsDat, this.monitorGroupTreeNodeHash);
					this.RefreshActions();
					this.RefreshActionsChildren();
					this.RefreshAutoConfigs();
					this.RefreshFilters();
					this.RefreshFiltersChildren();
					this.RefreshHosts();
					this.RefreshReports();
					this.RefreshSchedules();
					this.RefreshSchedulesChildren();
					this.RefreshTemplates();
					this.RefreshHostTemplateLinks();
					this.RefreshHostGroupTemplateLinks();
					this.RefreshHostTemplateGroupLinks();
					this.RefreshHostGroupTemplateGroupLinks();
					this.RefreshHostReportLinks();
					this.RefreshHostGroupReportLinks();
					this.RefreshHostReportGroupLinks();
					this.RefreshHostGroupReportGroupLinks();
					this.RefreshMonitors();
					this.RefreshLogRepositries();
					this.RefreshMonitorHierarchyLinks();
				}

				// Each case refreshes its own nodes plus the expanded children of the nodes it
				// lists; for example, a ReportsDat change also reloads expanded action and
				// schedule nodes.
				if(baseDat is HostGroupsDat) {
					this.RefreshGroups((baseDat as BaseGroupsDat), this.hostGroupTreeNodeHash);
				} else if(baseDat is ActionGroupsDat) {
					this.RefreshGroups((baseDat as BaseGroupsDat), this.actionGroupTreeNodeHash);
				} else if(baseDat is FilterGroupsDat) {
					this.RefreshGroups((baseDat as BaseGroupsDat), this.filterGroupTreeNodeHash);
				} else if(baseDat is ReportGroupsDat) {
					this.RefreshGroups((baseDat as BaseGroupsDat), this.reportGroupTreeNodeHash);
				} else if(baseDat is ScheduleGroupsDat) {
					this.RefreshGroups((baseDat as BaseGroupsDat), this.scheduleGroupTreeNodeHash);
				} else if(baseDat is AutoConfigGroupsDat) {
					this.RefreshGroups((baseDat as BaseGroupsDat), this.autoConfigGroupTreeNodeHash);
				} else if(baseDat is TemplateGroupsDat) {
					this.RefreshGroups((baseDat as BaseGroupsDat), this.templateGroupTreeNodeHash);
				} else if(baseDat is MonitorGroupsDat) {
					this.RefreshGroups((baseDat as BaseGroupsDat), this.monitorGroupTreeNodeHash);
				} else if(baseDat is ActionsDat) {
					this.RefreshActions();
				} else if(baseDat is AutoConfigsDat) {
					this.RefreshAutoConfigs();
					this.RefreshActionsChildren();
					this.RefreshFiltersChildren();
					this.RefreshSchedulesChildren();
				} else if(baseDat is FiltersDat) {
					this.RefreshFilters();
					this.mainForm.OnFiltersDatUpdated();
				} else if(baseDat is HostsDat) {
					this.RefreshHosts();
					this.RefreshMonitors();
					// A repository lists its logs' hosts under their groups and the others by
					// themselves, so a host added, moved or deleted changes where it stands.
					this.RefreshLogRepositries();
					this.mainForm.SynchronizeReportViews();
				} else if(baseDat is ReportsDat) {
					this.RefreshReports();
					this.RefreshActionsChildren();
					this.RefreshSchedulesChildren();
				} else if(baseDat is SchedulesDat) {
					this.RefreshSchedules();
					this.RefreshMonitors();
				} else if(baseDat is TemplatesDat) {
					this.RefreshTemplates();
					this.RefreshMonitors();
					this.RefreshActionsChildren();
					this.RefreshSchedulesChildren();
					this.mainForm.SynchronizeReportViews();
				} else if(baseDat is DataProvidersDat) {
					this.RefreshLogRepositries();
					this.RefreshDataProviders();
				} else if((baseDat is HostTemplateLinksDat) || (baseDat is HostTemplateExclusionLinksDat)) {
					this.RefreshHostTemplateLinks();
					this.RefreshMonitors();
				} else if(baseDat is HostGroupTemplateLinksDat) {
					this.RefreshHostGroupTemplateLinks();
					this.RefreshMonitors();
				} else if(baseDat is HostTemplateGroupLinksDat) {
					this.RefreshHostTemplateGroupLinks();
					this.RefreshMonitors();
				} else if(baseDat is HostGroupTemplateGroupLinksDat) {
					this.RefreshHostGroupTemplateGroupLinks();
					this.RefreshMonitors();
				} else if(baseDat is HostReportLinksDat) {
					this.RefreshHostReportLinks();
					this.RefreshMonitors();
				} else if(baseDat is HostGroupReportLinksDat) {
					this.RefreshHostGroupReportLinks();
					this.RefreshMonitors();
				} else if(baseDat is HostReportGroupLinksDat) {
					this.RefreshHostReportGroupLinks();
					this.RefreshMonitors();
				} else if(baseDat is HostGroupReportGroupLinksDat) {
					this.RefreshHostGroupReportGroupLinks();
					this.RefreshMonitors();
				} else if(baseDat is MonitorHierarchyLinksDat) {
					this.RefreshMonitorHierarchyLinks();	
				}
				// The tree is re-sorted from the selected node after every handled change.
				MainFormHelper.IMainForm.SortTree(TreeView.SelectedNode);
			} catch(Exception ex) {
				CBMessageBox.Show(ex);
			}
			MainFormHelper.IMainForm.SetDefaultCursor();
		}

		// GROUPS
		private void RefreshGroups(BaseGroupsDat datInstance, Dictionary<uint, List<BaseGroupTreeNode>> nodes) {
			List<uint> removeList = null;
			foreach(KeyValuePair<uint, List<BaseGroupTreeNode>> keyedList in nodes) {
				if(keyedList.Key != 0) {
					BaseGroupCfg cfg = datInstance.GetItem(keyedList.Key);
					if(cfg == null) {
						if(removeList == null) { removeList = new List<uint>(); }
						removeList.Add(keyedList.Key);
					} else {
						List<BaseGroupTreeNode> myRemoveList = null;
						foreach(BaseGroupTreeNode mytn in keyedList.Value) {
							if(mytn.Cfg.ParentId != cfg.ParentId) {
								if(myRemoveList == null) { myRemoveList = new List<BaseGroupTreeNode>(); }
								myRemoveList.Add(mytn);
							}
						}
						if(myRemoveList != null) {
							foreach(BaseGroupTreeNode btn in myRemoveList) {
								(btn.Parent as BaseTreeNode).RemoveNode(btn);
								keyedList.Value.Remove(btn);
							}
						}
					}
				}
			}
			if(removeList != null) {
				foreach(uint key in removeList) {
					foreach(BaseGroupTreeNode tn in nodes[key]) {
						(tn.Parent as BaseTreeNode).RemoveNode(tn);
					}
					nodes.Remove(key);
				}
			}
			SynchronizeAndRefreshGroupTreeNodes(nodes);
		}
		/// <summary>
		/// Walks a copy of the value lists, so keys added or dropped while children refresh cannot
		/// break the outer loop.
		/// </summary>
		private void SynchronizeAndRefreshGroupTreeNodes(Dictionary<uint, List<BaseGroupTreeNode>> treeNodeHash) {
			foreach(List<BaseGroupTreeNode> snList in treeNodeHash.Values.ToList<List<BaseGroupTreeNode>>()) {
				foreach(BaseGroupTreeNode snTn in snList) {
					snTn.SynchronizeAndRefreshChildren();
				}
			}
		}

		// ACTIONS
		private void RefreshActions() {
			List<uint> removeList = null;
			foreach(KeyValuePair<uint, List<ActionTreeNode>> keyedList in actionTreeNodeHash) {
				if(dats.ActionsDat.GetItem(keyedList.Key) == null) {
					if(removeList == null) { removeList = new List<uint>(); }
					removeList.Add(keyedList.Key);
				}
			}
			if(removeList != null) {
				foreach(uint key in removeList) {
					foreach(ActionTreeNode tn in actionTreeNodeHash[key]) {
						(tn.Parent as BaseTreeNode).RemoveNode(tn);
					}
					actionTreeNodeHash.Remove(key);
				}
			}
			foreach(KeyValuePair<uint, List<ActionTreeNode>> keyedList in actionTreeNodeHash) {
				foreach(ActionTreeNode actionTN in keyedList.Value) {
					actionTN.SynchronizePointerObject();
				}
			}
			this.SynchronizeAndRefreshGroupTreeNodes(this.actionGroupTreeNodeHash);
		}
		/// <summary>
		/// Only expanded nodes reload; collapsed ones are skipped.
		/// </summary>
		private void RefreshActionsChildren() {
			foreach(KeyValuePair<uint, List<ActionTreeNode>> li in actionTreeNodeHash) {
				foreach(ActionTreeNode tn in li.Value) {
					if(tn.Expanded)
						tn.RefreshChildren();
				}
			}
		}

		// AUTO CONFIGS
		void ipcClient_OnAutoConfigStateChanged(object sender, AutoConfigStateUpdateData data) {
			if(this.TreeView.InvokeRequired) {
				this.TreeView.BeginInvoke(new IpcClient.OnAutoConfigStateChangedHandler(ipcClient_OnAutoConfigStateChanged), new object[] { sender, data });
				return;
			}
			try {
				if(this.autoConfigTreeNodeHash.ContainsKey(data.Id)) {
					foreach(AutoConfigTreeNode tn in this.autoConfigTreeNodeHash[data.Id]) {
						tn.OnStateUpdated(data);
					}
				}
			} catch(Exception e) {
				Logging.Logger.Log(Logging.Priority.Error, string.Format("AutoConfigStateUpdatedDelegateImpl: {0}", e.Message));
			}
		}
		/// <summary>
		/// Like RefreshActions, except that surviving nodes also refresh their children.
		/// </summary>
		private void RefreshAutoConfigs() {
			List<uint> removeList = null;
			foreach(KeyValuePair<uint, List<AutoConfigTreeNode>> keyedList in autoConfigTreeNodeHash) {
				if(dats.AutoConfigsDat.GetItem(keyedList.Key) == null) {
					if(removeList == null) { removeList = new List<uint>(); }
					removeList.Add(keyedList.Key);
				}
			}
			if(removeList != null) {
				foreach(uint key in removeList) {
					foreach(AutoConfigTreeNode tn in autoConfigTreeNodeHash[key]) {
						(tn.Parent as BaseTreeNode).RemoveNode(tn);
					}
					autoConfigTreeNodeHash.Remove(key);
				}
			}
			foreach(KeyValuePair<uint, List<AutoConfigTreeNode>> keyedList in autoConfigTreeNodeHash) {
				foreach(AutoConfigTreeNode autoConfigTN in keyedList.Value) {
					autoConfigTN.SynchronizeAndRefreshChildren();
				}
			}
			this.SynchronizeAndRefreshGroupTreeNodes(this.autoConfigGroupTreeNodeHash);
		}

		// FILTERS
		private void RefreshFilters() {
			List<uint> removeList = null;
			foreach(KeyValuePair<uint, List<FilterTreeNode>> keyedList in filterTreeNodeHash) {
				if(dats.FiltersDat.GetItem(keyedList.Key) == null) {
					if(removeList == null) { removeList = new List<uint>(); }
					removeList.Add(keyedList.Key);
				}
			}
			if(removeList != null) {
				foreach(uint key in removeList) {
					foreach(FilterTreeNode tn in filterTreeNodeHash[key]) {
						(tn.Parent as BaseTreeNode).RemoveNode(tn);
					}
					filterTreeNodeHash.Remove(key);
				}
			}
			foreach(KeyValuePair<uint, List<FilterTreeNode>> keyedList in filterTreeNodeHash) {
				foreach(FilterTreeNode filterTN in keyedList.Value) {
					filterTN.SynchronizePointerObject();
				}
			}
			this.SynchronizeAndRefreshGroupTreeNodes(this.filterGroupTreeNodeHash);
		}
		private void RefreshFiltersChildren() {
			foreach(KeyValuePair<uint, List<FilterTreeNode>> li in filterTreeNodeHash) {
				foreach(FilterTreeNode tn in li.Value) {
					if(tn.Expanded)
						tn.RefreshChildren();
				}
			}
		}

		// HOSTS
		private void RefreshHosts() {
			List<uint> removeList = null;
			foreach(KeyValuePair<uint, List<HostTreeNode>> keyedList in hostTreeNodeHash) {
				if(dats.HostsDat.GetItem(keyedList.Key) == null) {
					if(removeList == null) { removeList = new List<uint>(); }
					removeList.Add(keyedList.Key);
				}
			}
			if(removeList != null) {
				foreach(uint key in removeList) {
					List<HostTreeNode> myRemoveList = null;
					foreach(HostTreeNode tn in hostTreeNodeHash[key]) {
						if(!(tn.Branch is LogRepositoriesTreeNode)) {
							if(myRemoveList == null) { myRemoveList = new List<HostTreeNode>(); }
							myRemoveList.Add(tn);
						}
					}
					if(myRemoveList != null) {
						foreach(HostTreeNode hostTN in myRemoveList) {
							(hostTN.Parent as BaseTreeNode).RemoveNode(hostTN);
							hostTreeNodeHash[key].Remove(hostTN);
						}
						if(hostTreeNodeHash[key].Count == 0) {
							hostTreeNodeHash.Remove(key);
						}
					}
				}
			}
			foreach(KeyValuePair<uint, List<HostTreeNode>> keyedList in hostTreeNodeHash) {
				foreach(HostTreeNode hostTN in keyedList.Value) {
					hostTN.SynchronizeAndRefreshChildren();
				}
			}
			this.SynchronizeAndRefreshGroupTreeNodes(this.hostGroupTreeNodeHash);
		}

		//TEMPLATES - Host/Template, Host/TemplateGroup, HostGroup/Template, HostGroup/TemplateGroup
		private void RefreshHostTemplateLinks() {
			foreach(KeyValuePair<uint, List<TemplateTreeNode>> li in templateTreeNodeHash) {
				foreach(BaseTreeNode tn in li.Value) {
					if(tn.Expanded)
						tn.RefreshChildren();
				}
			}
			this.RefreshHostChildrenTreeNodes();
		}
		/// <summary>
		/// Template nodes on one side, host group nodes on the other.
		/// </summary>
		private void RefreshHostGroupTemplateLinks() {
			foreach(KeyValuePair<uint, List<TemplateTreeNode>> li in templateTreeNodeHash) {
				foreach(BaseTreeNode tn in li.Value) {
					if(tn.Expanded)
						tn.RefreshChildren();
				}
			}
			this.RefreshGroupChildrenTreeNodes(this.hostGroupTreeNodeHash);
		}
		/// <summary>
		/// Template group nodes first, then expanded host nodes, the same loop as
		/// RefreshHostChildrenTreeNodes written inline.
		/// </summary>
		private void RefreshHostTemplateGroupLinks() {
			this.RefreshGroupChildrenTreeNodes(this.templateGroupTreeNodeHash);
			foreach(KeyValuePair<uint, List<HostTreeNode>> li in hostTreeNodeHash) {
				foreach(BaseTreeNode tn in li.Value) {
					if(tn.Expanded)
						tn.RefreshChildren();
				}
			}
		}
		private void RefreshHostGroupTemplateGroupLinks() {
			this.RefreshGroupChildrenTreeNodes(this.templateGroupTreeNodeHash);
			this.RefreshGroupChildrenTreeNodes(this.hostGroupTreeNodeHash);
		}
		/// <summary>
		/// Shared by the link refreshers and RefreshMonitors.
		/// </summary>
		private void RefreshHostChildrenTreeNodes() {
			foreach(KeyValuePair<uint, List<HostTreeNode>> li in hostTreeNodeHash) {
				foreach(BaseTreeNode tn in li.Value) {
					if(tn.Expanded)
						tn.RefreshChildren();
				}
			}
		}
		
		// MONITORS
		void ipcClient_OnMonitorStateChanged(object sender, MonitorStateUpdateData e) {
			if(this.TreeView.InvokeRequired) {
				this.TreeView.BeginInvoke(new IpcClient.OnMonitorStateChangedHandler(ipcClient_OnMonitorStateChanged), new object[] { sender, e });
				return;
			}
			try {
				HostCfg host = dats.HostsDat.GetItem(e.HostState.HostId);
				if(host == null)
					throw new Exception(string.Format("Invalid host.  Host ID: {0}", e.HostState.HostId));
				TemplateCfg template = dats.TemplatesDat.GetItem(e.TemplateId);
				if(template == null)
					throw new Exception(string.Format("Invalid template.  Template ID: {0}", e.TemplateId));

				if(this.hostTreeNodeHash.ContainsKey(host.Id)) {
					foreach(HostTreeNode hostTN in this.hostTreeNodeHash[host.Id]) {
						hostTN.OnStateReceived(e.HostState);
					}
				}
				HostTemplateContainer hostTemplate = new HostTemplateContainer(host, template);
				if(this.monitorTreeNodeHash.ContainsKey(hostTemplate.HashCode)) {
					foreach(MonitorTreeNode mtn in this.monitorTreeNodeHash[hostTemplate.HashCode]) {
						mtn.OnStateUpdated(e);
					}
				}
				BaseMonitorDocumentViewCtrl monitorDocumentView = mainForm.GetDocumentView(hostTemplate.DocumentViewKey, false) as BaseMonitorDocumentViewCtrl;
				if(monitorDocumentView != null) {
					monitorDocumentView.OnMonitorStateUpdated(e);
				} 
			} catch(Exception ex) {
				Logging.Logger.Log(Logging.Priority.Error, string.Format("OnMonitorStateChanged: {0}", ex.Message));
			}
		}
		/// <summary>
		/// Same routing as a state change, except that host and template arrive with the event and
		/// are not looked up, and only monitor nodes and the monitor view are told, not host nodes.
		/// </summary>
		void ipcClient_OnMonitorIsRunningChanged(object sender, HostCfg hostCfg, TemplateCfg templateCfg, Lib.Monitors.MonitorStates monitorState, bool isRunning) {
			if(this.TreeView.InvokeRequired) {
				this.TreeView.BeginInvoke(new IpcClient.OnMonitorIsRunningChangedHandler(ipcClient_OnMonitorIsRunningChanged), new object[] { sender, hostCfg, templateCfg, monitorState, isRunning });
				return;
			}
			try {
				HostTemplateContainer hostTemplate = new HostTemplateContainer(hostCfg, templateCfg);
				if(this.monitorTreeNodeHash.ContainsKey(hostTemplate.HashCode)) {
					foreach(MonitorTreeNode mtn in this.monitorTreeNodeHash[hostTemplate.HashCode]) {
						mtn.OnIsRunningUpdated(monitorState, isRunning);
					}
				}
				BaseMonitorDocumentViewCtrl monitorDocumentView = mainForm.GetDocumentView(hostTemplate.DocumentViewKey, false) as BaseMonitorDocumentViewCtrl;
				if(monitorDocumentView != null) {
					monitorDocumentView.OnIsRunningUpdated(monitorState, isRunning);
				}
			} catch(Exception ex) {
				Logging.Logger.Log(Logging.Priority.Error, string.Format("OnMonitorStateChanged: {0}", ex.Message));
			}
		}
		/// <summary>
		/// Each monitor entry is judged by its first node's host and template, and it goes when the
		/// host has left HostsDat or is no longer assigned to the template. Keys whose list is
		/// empty are skipped and kept. Afterwards the survivors resync, expanded host nodes reload,
		/// and the main form resyncs its monitor views.
		/// </summary>
		private void RefreshMonitors() {
			List<ulong> removeList = null;
			foreach(KeyValuePair<ulong, List<MonitorTreeNode>> keyedList in this.monitorTreeNodeHash) {
				if(keyedList.Value.Count > 0) {
					HostCfg host = keyedList.Value[0].HostCfg;
					TemplateCfg template = keyedList.Value[0].TemplateCfg;
					if((dats.HostsDat.GetItem(host.Id) == null) || !host.IsAssignedToTemplate(template)) {
						if(removeList == null) { removeList = new List<ulong>(); }
						removeList.Add(keyedList.Key);
					}
				}
			}
			if(removeList != null) {
				foreach(ulong key in removeList) {
					foreach(MonitorTreeNode tn in this.monitorTreeNodeHash[key]) {
						(tn.Parent as BaseTreeNode).RemoveNode(tn);
					}
					monitorTreeNodeHash.Remove(key);
				}
			}
			foreach(KeyValuePair<ulong, List<MonitorTreeNode>> keyedList in this.monitorTreeNodeHash) {
				foreach(MonitorTreeNode monitorTN in keyedList.Value) {
					monitorTN.SynchronizePointerObject();
				}
			}
			this.RefreshHostChildrenTreeNodes();
			MainFormHelper.IMainForm.SynchronizeMonitorViews();
		}

		// MONITOR HIERARCHIES
		private void RefreshMonitorHierarchyLinks() {
			this.SynchronizeAndRefreshGroupTreeNodes(this.monitorGroupTreeNodeHash);
		}

		// REPORTS
		void ipcClient_OnReportStateChanged(object sender, ReportStateUpdateData data) {
			if(this.TreeView.InvokeRequired) {
				this.TreeView.BeginInvoke(new IpcClient.OnReportStateChangedHandler(ipcClient_OnReportStateChanged), new object[] { sender, data });
				return;
			}
			try {
				if(this.reportTreeNodeHash.ContainsKey(data.Id)) {
					foreach(ReportTreeNode tn in this.reportTreeNodeHash[data.Id]) {
						tn.OnStateUpdated(data);
					}
				}
			} catch(Exception e) {
				Logging.Logger.Log(Logging.Priority.Error, string.Format("ReportStateUpdatedDelegateImpl: {0}", e.Message));	
			}
		}
		/// <summary>
		/// Like RefreshAutoConfigs, followed by the main form's OnReportsDatUpdated.
		/// </summary>
		private void RefreshReports() {
			List<uint> removeList = null;
			foreach(KeyValuePair<uint, List<ReportTreeNode>> keyedList in reportTreeNodeHash) {
				if(dats.ReportsDat.GetItem(keyedList.Key) == null) {
					if(removeList == null) { removeList = new List<uint>(); }
					removeList.Add(keyedList.Key);
				}
			}
			if(removeList != null) {
				foreach(uint key in removeList) {
					foreach(ReportTreeNode tn in reportTreeNodeHash[key]) {
						(tn.Parent as BaseTreeNode).RemoveNode(tn);
					}
					reportTreeNodeHash.Remove(key);
				}
			}
			foreach(KeyValuePair<uint, List<ReportTreeNode>> keyedList in reportTreeNodeHash) {
				foreach(ReportTreeNode reportTN in keyedList.Value) {
					reportTN.SynchronizeAndRefreshChildren();
				}
			}
			this.SynchronizeAndRefreshGroupTreeNodes(this.reportGroupTreeNodeHash);
			MainFormHelper.IMainForm.OnReportsDatUpdated();
		}

		//REPORTS - Host/Report, Host/ReportGroup, HostGroup/Report, HostGroup/ReportGroup
		private void RefreshGroupChildrenTreeNodes(Dictionary<uint, List<BaseGroupTreeNode>> treeNodeHash) {
			foreach(List<BaseGroupTreeNode> li in treeNodeHash.Values.ToList<List<BaseGroupTreeNode>>()) {
				foreach(BaseGroupTreeNode tn in li) {
					if(tn.Expanded)
						tn.RefreshChildren();
				}
			}
		}
		/// <summary>
		/// Mirrors RefreshHostTemplateLinks with report nodes in place of template nodes.
		/// </summary>
		private void RefreshHostReportLinks() {
			foreach(KeyValuePair<uint, List<ReportTreeNode>> li in reportTreeNodeHash) {
				foreach(BaseTreeNode tn in li.Value) {
					if(tn.Expanded)
						tn.RefreshChildren();
				}
			}
			this.RefreshHostChildrenTreeNodes();
		}
		/// <summary>
		/// Report nodes on one side, host group nodes on the other.
		/// </summary>
		private void RefreshHostGroupReportLinks() {
			foreach(KeyValuePair<uint, List<ReportTreeNode>> li in reportTreeNodeHash) {
				foreach(BaseTreeNode tn in li.Value) {
					if(tn.Expanded)
						tn.RefreshChildren();
				}
			}
			this.RefreshGroupChildrenTreeNodes(this.hostGroupTreeNodeHash);
		}
		/// <summary>
		/// Report group nodes, then expanded host nodes.
		/// </summary>
		private void RefreshHostReportGroupLinks() {
			this.RefreshGroupChildrenTreeNodes(this.reportGroupTreeNodeHash);
			this.RefreshHostChildrenTreeNodes();
		}
		/// <summary>
		/// Report group nodes, then host group nodes.
		/// </summary>
		private void RefreshHostGroupReportGroupLinks() {
			this.RefreshGroupChildrenTreeNodes(this.reportGroupTreeNodeHash);
			this.RefreshGroupChildrenTreeNodes(this.hostGroupTreeNodeHash);
		}

		// SCHEDULES
		private void RefreshSchedules() {
			List<uint> removeList = null;
			foreach(KeyValuePair<uint, List<ScheduleTreeNode>> keyedList in scheduleTreeNodeHash) {
				if(dats.SchedulesDat.GetItem(keyedList.Key) == null) {
					if(removeList == null) { removeList = new List<uint>(); }
					removeList.Add(keyedList.Key);
				}
			}
			if(removeList != null) {
				foreach(uint key in removeList) {
					foreach(ScheduleTreeNode tn in scheduleTreeNodeHash[key]) {
						(tn.Parent as BaseTreeNode).RemoveNode(tn);
					}
					scheduleTreeNodeHash.Remove(key);
				}
			}
			foreach(KeyValuePair<uint, List<ScheduleTreeNode>> keyedList in scheduleTreeNodeHash) {
				foreach(ScheduleTreeNode scheduleTN in keyedList.Value) {
					scheduleTN.SynchronizePointerObject();
				}
			}
			this.SynchronizeAndRefreshGroupTreeNodes(this.scheduleGroupTreeNodeHash);
		}
		private void RefreshSchedulesChildren() {
			foreach(KeyValuePair<uint, List<ScheduleTreeNode>> li in scheduleTreeNodeHash) {
				foreach(ScheduleTreeNode tn in li.Value) {
					if(tn.Expanded)
						tn.RefreshChildren();
				}
			}
		}

		// TEMPLATES
		private void RefreshTemplates() {
			List<uint> removeList = null;
			foreach(KeyValuePair<uint, List<TemplateTreeNode>> keyedList in templateTreeNodeHash) {
				if(dats.TemplatesDat.GetItem(keyedList.Key) == null) {
					if(removeList == null) { removeList = new List<uint>(); }
					removeList.Add(keyedList.Key);
				}
			}
			if(removeList != null) {
				foreach(uint key in removeList) {
					foreach(TemplateTreeNode tn in this.templateTreeNodeHash[key]) {
						(tn.Parent as BaseTreeNode).RemoveNode(tn);
					}
					this.templateTreeNodeHash.Remove(key);
				}
			}
			foreach(KeyValuePair<uint, List<TemplateTreeNode>> keyedList in templateTreeNodeHash) {
				foreach(TemplateTreeNode templateTN in keyedList.Value) {
					templateTN.SynchronizeAndRefreshChildren();
				}
			}
			this.SynchronizeAndRefreshGroupTreeNodes(this.templateGroupTreeNodeHash);
		}

		// DATA PROVIDERS
		private void RefreshDataProviders() {
			string key = cfg.DashboardDocumentViewKey;
			DashboardDocumentViewCtrl dashboadView = MainFormHelper.IMainForm.GetDocumentView(key, false) as DashboardDocumentViewCtrl;
			if(dashboadView != null) {
				dashboadView.OnDataProvidersUpdated();
			}
		}

		// LOG REPOSITORIES
		public void RefreshLogRepositries() {
			// The dats may arrive before ipcClient_OnConnected makes the branch, which then loads them.
			if(this.logRepositoriesTN != null) this.logRepositoriesTN.RefreshChildren();
		}
		/// <summary>
		/// Unlike RefreshLogRepositries this has no null check, so it needs the branch built by
		/// ipcClient_OnConnected.
		/// </summary>
		public void RefreshPrimaryLogRepositoryItems() {
			this.logRepositoriesTN.RefreshPrimaryLogRepositoryItems();
		}
		#endregion
		#endregion
		/// <summary>
		/// Records a new descendant in the dictionary for its type: group nodes under GroupId,
		/// monitors under HashCode, and other items under Cfg.Id. The first matching type wins and
		/// returns, and a node of any other type is not recorded. Lists are created on first use
		/// and not checked for duplicates, so adding the same node twice lists it twice.
		/// </summary>
		public void OnTreeNodeAdded(BaseTreeNode baseTN) {
			HostGroupTreeNode hostGroupTN = baseTN as HostGroupTreeNode;
			if(hostGroupTN != null) {
				List<BaseGroupTreeNode> lisBGTreeNodes = null;
				if(!this.hostGroupTreeNodeHash.ContainsKey(hostGroupTN.GroupId)) {
					lisBGTreeNodes = new List<BaseGroupTreeNode>();
					this.hostGroupTreeNodeHash.Add(hostGroupTN.GroupId, lisBGTreeNodes);
				} else {
					lisBGTreeNodes = this.hostGroupTreeNodeHash[hostGroupTN.GroupId];
				}
				lisBGTreeNodes.Add(hostGroupTN);
				return;
			}

			TemplateGroupTreeNode templateGroupTN = baseTN as TemplateGroupTreeNode;
			if(templateGroupTN != null) {
				List<BaseGroupTreeNode> lisBGTreeNodes = null;
				if(!this.templateGroupTreeNodeHash.ContainsKey(templateGroupTN.GroupId)) {
					lisBGTreeNodes = new List<BaseGroupTreeNode>();
					this.templateGroupTreeNodeHash.Add(templateGroupTN.GroupId, lisBGTreeNodes);
				} else {
					lisBGTreeNodes = this.templateGroupTreeNodeHash[templateGroupTN.GroupId];
				}
				lisBGTreeNodes.Add(templateGroupTN);
				return;
			}

			ActionGroupTreeNode actionGroupTN = baseTN as ActionGroupTreeNode;
			if(actionGroupTN != null) {
				List<BaseGroupTreeNode> lisBGTreeNodes = null;
				if(!this.actionGroupTreeNodeHash.ContainsKey(actionGroupTN.GroupId)) {
					lisBGTreeNodes = new List<BaseGroupTreeNode>();
					this.actionGroupTreeNodeHash.Add(actionGroupTN.GroupId, lisBGTreeNodes);
				} else {
					lisBGTreeNodes = this.actionGroupTreeNodeHash[actionGroupTN.GroupId];
				}
				lisBGTreeNodes.Add(actionGroupTN);
				return;
			}

			AutoConfigGroupTreeNode autoConfigGroupTN = baseTN as AutoConfigGroupTreeNode;
			if(autoConfigGroupTN != null) {
				List<BaseGroupTreeNode> lisBGTreeNodes = null;
				if(!this.autoConfigGroupTreeNodeHash.ContainsKey(autoConfigGroupTN.GroupId)) {
					lisBGTreeNodes = new List<BaseGroupTreeNode>();
					this.autoConfigGroupTreeNodeHash.Add(autoConfigGroupTN.GroupId, lisBGTreeNodes);
				} else {
					lisBGTreeNodes = this.autoConfigGroupTreeNodeHash[autoConfigGroupTN.GroupId];
				}
				lisBGTreeNodes.Add(autoConfigGroupTN);
				return;
			}

			FilterGroupTreeNode filterGroupTN = baseTN as FilterGroupTreeNode;
			if(filterGroupTN != null) {
				List<BaseGroupTreeNode> lisBGTreeNodes = null;
				if(!this.filterGroupTreeNodeHash.ContainsKey(filterGroupTN.GroupId)) {
					lisBGTreeNodes = new List<BaseGroupTreeNode>();
					this.filterGroupTreeNodeHash.Add(filterGroupTN.GroupId, lisBGTreeNodes);
				} else {
					lisBGTreeNodes = this.filterGroupTreeNodeHash[filterGroupTN.GroupId];
				}
				lisBGTreeNodes.Add(filterGroupTN);
				return;
			}

			ReportGroupTreeNode reportGroupTN = baseTN as ReportGroupTreeNode;
			if(reportGroupTN != null) {
				List<BaseGroupTreeNode> lisBGTreeNodes = null;
				if(!this.reportGroupTreeNodeHash.ContainsKey(reportGroupTN.GroupId)) {
					lisBGTreeNodes = new List<BaseGroupTreeNode>();
					this.reportGroupTreeNodeHash.Add(reportGroupTN.GroupId, lisBGTreeNodes);
				} else {
					lisBGTreeNodes = this.reportGroupTreeNodeHash[reportGroupTN.GroupId];
				}
				lisBGTreeNodes.Add(reportGroupTN);
				return;
			}

			ScheduleGroupTreeNode scheduleGroupTN = baseTN as ScheduleGroupTreeNode;
			if(scheduleGroupTN != null) {
				List<BaseGroupTreeNode> lisBGTreeNodes = null;
				if(!this.scheduleGroupTreeNodeHash.ContainsKey(scheduleGroupTN.GroupId)) {
					lisBGTreeNodes = new List<BaseGroupTreeNode>();
					this.scheduleGroupTreeNodeHash.Add(scheduleGroupTN.GroupId, lisBGTreeNodes);
				} else {
					lisBGTreeNodes = this.scheduleGroupTreeNodeHash[scheduleGroupTN.GroupId];
				}
				lisBGTreeNodes.Add(scheduleGroupTN);
				return;
			}

			MonitorGroupTreeNode monitorGroupTN = baseTN as MonitorGroupTreeNode;
			if(monitorGroupTN != null) {
				List<BaseGroupTreeNode> lisBGTreeNodes = null;
				if(!this.monitorGroupTreeNodeHash.ContainsKey(monitorGroupTN.GroupId)) {
					lisBGTreeNodes = new List<BaseGroupTreeNode>();
					this.monitorGroupTreeNodeHash.Add(monitorGroupTN.GroupId, lisBGTreeNodes);
				} else {
					lisBGTreeNodes = this.monitorGroupTreeNodeHash[monitorGroupTN.GroupId];
				}
				lisBGTreeNodes.Add(monitorGroupTN);
				return;
			}

			HostTreeNode hostTN = baseTN as HostTreeNode;
			if(hostTN != null) {
				List<HostTreeNode> lis = null;
				if(!this.hostTreeNodeHash.ContainsKey(hostTN.Cfg.Id)) {
					lis = new List<HostTreeNode>();
					this.hostTreeNodeHash.Add(hostTN.Cfg.Id, lis);
				} else {
					lis = this.hostTreeNodeHash[hostTN.Cfg.Id];
				}
				lis.Add(hostTN);
				return;
			}

			MonitorTreeNode monitorTN = baseTN as MonitorTreeNode;
			if(monitorTN != null) {
				List<MonitorTreeNode> lis = null;
				if(!this.monitorTreeNodeHash.ContainsKey(monitorTN.HashCode)) {
					lis = new List<MonitorTreeNode>();
					this.monitorTreeNodeHash.Add(monitorTN.HashCode, lis);
				} else {
					lis = this.monitorTreeNodeHash[monitorTN.HashCode];
				}
				lis.Add(monitorTN);
				return;
			}

			TemplateTreeNode templateTN = baseTN as TemplateTreeNode;
			if(templateTN != null) {
				List<TemplateTreeNode> lis = null;
				if(!this.templateTreeNodeHash.ContainsKey(templateTN.Cfg.Id)) {
					lis = new List<TemplateTreeNode>();
					this.templateTreeNodeHash.Add(templateTN.Cfg.Id, lis);
				} else {
					lis = this.templateTreeNodeHash[templateTN.Cfg.Id];
				}
				lis.Add(templateTN);
				return;
			}

			ActionTreeNode actionTN = baseTN as ActionTreeNode;
			if(actionTN != null) {
				List<ActionTreeNode> lis = null;
				if(!this.actionTreeNodeHash.ContainsKey(actionTN.Cfg.Id)) {
					lis = new List<ActionTreeNode>();
					this.actionTreeNodeHash.Add(actionTN.Cfg.Id, lis);
				} else {
					lis = this.actionTreeNodeHash[actionTN.Cfg.Id];
				}
				lis.Add(actionTN);
				return;
			}

			AutoConfigTreeNode autoConfigTN = baseTN as AutoConfigTreeNode;
			if(autoConfigTN != null) {
				List<AutoConfigTreeNode> lis = null;
				if(!this.autoConfigTreeNodeHash.ContainsKey(autoConfigTN.Cfg.Id)) {
					lis = new List<AutoConfigTreeNode>();
					this.autoConfigTreeNodeHash.Add(autoConfigTN.Cfg.Id, lis);
				} else {
					lis = this.autoConfigTreeNodeHash[autoConfigTN.Cfg.Id];
				}
				lis.Add(autoConfigTN);
				return;
			}

			FilterTreeNode filterTN = baseTN as FilterTreeNode;
			if(filterTN != null) {
				List<FilterTreeNode> lis = null;
				if(!this.filterTreeNodeHash.ContainsKey(filterTN.Cfg.Id)) {
					lis = new List<FilterTreeNode>();
					this.filterTreeNodeHash.Add(filterTN.Cfg.Id, lis);
				} else {
					lis = this.filterTreeNodeHash[filterTN.Cfg.Id];
				}
				lis.Add(filterTN);
				return;
			}

			ReportTreeNode reportTN = baseTN as ReportTreeNode;
			if(reportTN != null) {
				List<ReportTreeNode> lis = null;
				if(!this.reportTreeNodeHash.ContainsKey(reportTN.Cfg.Id)) {
					lis = new List<ReportTreeNode>();
					this.reportTreeNodeHash.Add(reportTN.Cfg.Id, lis);
				} else {
					lis = this.reportTreeNodeHash[reportTN.Cfg.Id];
				}
				lis.Add(reportTN);
				return;
			}

			ScheduleTreeNode scheduleTN = baseTN as ScheduleTreeNode;
			if(scheduleTN != null) {
				List<ScheduleTreeNode> lis = null;
				if(!this.scheduleTreeNodeHash.ContainsKey(scheduleTN.Cfg.Id)) {
					lis = new List<ScheduleTreeNode>();
					this.scheduleTreeNodeHash.Add(scheduleTN.Cfg.Id, lis);
				} else {
					lis = this.scheduleTreeNodeHash[scheduleTN.Cfg.Id];
				}
				lis.Add(scheduleTN);
				return;
			}
		}
		/// <summary>
		/// Registers each node in list order through OnTreeNodeAdded.
		/// </summary>
		public void OnTreeNodeRangeAdded(List<BaseTreeNode> baseTNs) {
			foreach(BaseTreeNode bTN in baseTNs) {
				this.OnTreeNodeAdded(bTN);
			}
		}
		/// <summary>
		/// Takes a node out of its list but leaves the key, even when the list becomes empty; the
		/// Refresh methods later drop keys whose items are gone. A key that is missing is ignored.
		/// </summary>
		public void OnTreeNodeRemoved(BaseTreeNode baseTN) {
			HostTreeNode hostTN = baseTN as HostTreeNode;
			if(hostTN != null) {
				// A node is listed under the Id its host had when it was added. A log repository's
				// host node takes another Id when its host is configured or deleted, so every list
				// is searched.
				foreach(List<HostTreeNode> lis in this.hostTreeNodeHash.Values) {
					lis.Remove(hostTN);
				}
				return;
			}
			MonitorTreeNode monitorTN = baseTN as MonitorTreeNode;
			if(monitorTN != null) {
				if(this.monitorTreeNodeHash.ContainsKey(monitorTN.HashCode)) {
					this.monitorTreeNodeHash[monitorTN.HashCode].Remove(monitorTN);
				}
				return;
			}
			TemplateTreeNode templateTN = baseTN as TemplateTreeNode;
			if(templateTN != null) {
				if(this.templateTreeNodeHash.ContainsKey(templateTN.Cfg.Id)) {
					this.templateTreeNodeHash[templateTN.Cfg.Id].Remove(templateTN);
				}
				return;
			}
			ActionTreeNode actionTN = baseTN as ActionTreeNode;
			if(actionTN != null) {
				if(this.actionTreeNodeHash.ContainsKey(actionTN.Cfg.Id)) {
					this.actionTreeNodeHash[actionTN.Cfg.Id].Remove(actionTN);
				}
				return;
			}
			FilterTreeNode filterTN = baseTN as FilterTreeNode;
			if(filterTN != null) {
				if(this.filterTreeNodeHash.ContainsKey(filterTN.Cfg.Id)) {
					this.filterTreeNodeHash[filterTN.Cfg.Id].Remove(filterTN);
				}
				return;
			}
			ReportTreeNode reportTN = baseTN as ReportTreeNode;
			if(reportTN != null) {
				if(this.reportTreeNodeHash.ContainsKey(reportTN.Cfg.Id)) {
					this.reportTreeNodeHash[reportTN.Cfg.Id].Remove(reportTN);
				}
				return;
			}
			ScheduleTreeNode scheduleTN = baseTN as ScheduleTreeNode;
			if(scheduleTN != null) {
				if(this.scheduleTreeNodeHash.ContainsKey(scheduleTN.Cfg.Id)) {
					this.scheduleTreeNodeHash[scheduleTN.Cfg.Id].Remove(scheduleTN);
				}
				return;
			}
			AutoConfigTreeNode autoConfigTN = baseTN as AutoConfigTreeNode;
			if(autoConfigTN != null) {
				if(this.autoConfigTreeNodeHash.ContainsKey(autoConfigTN.Cfg.Id)) {
					this.autoConfigTreeNodeHash[autoConfigTN.Cfg.Id].Remove(autoConfigTN);
				}
				return;
			}

			HostGroupTreeNode hostGroupTN = baseTN as HostGroupTreeNode;
			if(hostGroupTN != null) {
				if(this.hostGroupTreeNodeHash.ContainsKey(hostGroupTN.Cfg.Id)) {
					this.hostGroupTreeNodeHash[hostGroupTN.Cfg.Id].Remove(hostGroupTN);
				}
				return;
			}
			ActionGroupTreeNode actionGroupTN = baseTN as ActionGroupTreeNode;
			if(actionGroupTN != null) {
				if(this.actionGroupTreeNodeHash.ContainsKey(actionGroupTN.Cfg.Id)) {
					this.actionGroupTreeNodeHash[actionGroupTN.Cfg.Id].Remove(actionGroupTN);
				}
				return;
			}
			FilterGroupTreeNode filterGroupTN = baseTN as FilterGroupTreeNode;
			if(filterGroupTN != null) {
				if(this.filterGroupTreeNodeHash.ContainsKey(filterGroupTN.Cfg.Id)) {
					this.filterGroupTreeNodeHash[filterGroupTN.Cfg.Id].Remove(filterGroupTN);
				}
				return;
			}
			ScheduleGroupTreeNode scheduleGroupTN = baseTN as ScheduleGroupTreeNode;
			if(scheduleGroupTN != null) {
				if(this.scheduleGroupTreeNodeHash.ContainsKey(scheduleGroupTN.Cfg.Id)) {
					this.scheduleGroupTreeNodeHash[scheduleGroupTN.Cfg.Id].Remove(scheduleGroupTN);
				}
				return;
			}
			TemplateGroupTreeNode templateGroupTN = baseTN as TemplateGroupTreeNode;
			if(templateGroupTN != null) {
				if(this.templateGroupTreeNodeHash.ContainsKey(templateGroupTN.Cfg.Id)) {
					this.templateGroupTreeNodeHash[templateGroupTN.Cfg.Id].Remove(templateGroupTN);
				}
				return;
			}
			AutoConfigGroupTreeNode autoConfigGroupTN = baseTN as AutoConfigGroupTreeNode;
			if(autoConfigGroupTN != null) {
				if(this.autoConfigGroupTreeNodeHash.ContainsKey(autoConfigGroupTN.Cfg.Id)) {
					this.autoConfigGroupTreeNodeHash[autoConfigGroupTN.Cfg.Id].Remove(autoConfigGroupTN);
				}
				return;
			}
			ReportGroupTreeNode reportGroupTN = baseTN as ReportGroupTreeNode;
			if(reportGroupTN != null) {
				if(this.reportGroupTreeNodeHash.ContainsKey(reportGroupTN.Cfg.Id)) {
					this.reportGroupTreeNodeHash[reportGroupTN.Cfg.Id].Remove(reportGroupTN);
				}
				return;
			}
			MonitorGroupTreeNode monitorGroupTN = baseTN as MonitorGroupTreeNode;
			if(monitorGroupTN != null) {
				if(this.monitorGroupTreeNodeHash.ContainsKey(monitorGroupTN.Cfg.Id)) {
					this.monitorGroupTreeNodeHash[monitorGroupTN.Cfg.Id].Remove(monitorGroupTN);
				}
				return;
			}
		}
		/// <summary>
		/// Replaces every dictionary with a new empty one, dropping all registrations; the
		/// constructor and Disconnect call it so a new connection starts with no leftover nodes.
		/// </summary>
		private void Initialize() {
			this.hostGroupTreeNodeHash						= new Dictionary<uint, List<BaseGroupTreeNode>>();
			this.actionGroupTreeNodeHash					= new Dictionary<uint, List<BaseGroupTreeNode>>();
			this.filterGroupTreeNodeHash					= new Dictionary<uint, List<BaseGroupTreeNode>>();
			this.scheduleGroupTreeNodeHash					= new Dictionary<uint, List<BaseGroupTreeNode>>();
			this.templateGroupTreeNodeHash					= new Dictionary<uint, List<BaseGroupTreeNode>>();
			this.autoConfigGroupTreeNodeHash				= new Dictionary<uint, List<BaseGroupTreeNode>>();
			this.reportGroupTreeNodeHash					= new Dictionary<uint, List<BaseGroupTreeNode>>();
			this.monitorGroupTreeNodeHash					= new Dictionary<uint, List<BaseGroupTreeNode>>();
			this.hostTreeNodeHash							= new Dictionary<uint, List<HostTreeNode>>();
			this.actionTreeNodeHash							= new Dictionary<uint, List<ActionTreeNode>>();
			this.filterTreeNodeHash							= new Dictionary<uint, List<FilterTreeNode>>();
			this.scheduleTreeNodeHash						= new Dictionary<uint, List<ScheduleTreeNode>>();
			this.templateTreeNodeHash						= new Dictionary<uint, List<TemplateTreeNode>>();
			this.autoConfigTreeNodeHash						= new Dictionary<uint, List<AutoConfigTreeNode>>();
			this.reportTreeNodeHash							= new Dictionary<uint, List<ReportTreeNode>>();
			this.monitorTreeNodeHash						= new Dictionary<ulong, List<MonitorTreeNode>>();
		}
		/// <summary>
		/// Throws a not-found message naming the missing id instead of opening a view for a null
		/// host or template.
		/// </summary>
		public void OpenMonitorDetail(uint hostId, uint templateId) {
			HostCfg host = dats.HostsDat.GetItem(hostId);
			if(host == null)
				throw new Exception(string.Format("Host '{0}' not found", hostId));
			TemplateCfg template = dats.TemplatesDat.GetItem(templateId);
			if(template == null)
				throw new Exception(string.Format("Template '{0}' not found", templateId));
			TemplateFactory.ViewMonitorDetail(host, template);
		}
		/// <summary>
		/// Throws when the auto config is not in the dat; otherwise its own ViewProperties opens
		/// it.
		/// </summary>
		public void OpenAutoConfigDetail(uint autoConfigId) {
			AutoConfigCfg autoConfig = dats.AutoConfigsDat.GetItem(autoConfigId);
			if(autoConfig == null)
				throw new Exception(string.Format("Auto Config '{0}' not found", autoConfigId));
			autoConfig.ViewProperties();
		}
		/// <summary>
		/// Throws when the report is not in the dat; otherwise ReportFactory opens its properties.
		/// </summary>
		public void OpenReportDetail(uint reportId) {
			ReportCfg report = dats.ReportsDat.GetItem(reportId);
			if(report == null)
				throw new Exception(string.Format("Report '{0}' not found", reportId));
			ReportFactory.ViewProperties(report);
		}
		/// <summary>
		/// The upgrade dialog appears only when the connection is to this machine and the legacy
		/// service is installed, and the form is disposed when it closes. The menu items are
		/// refreshed either way.
		/// </summary>
		public void ImportfromDiskMonitor() {
			if (dats.IsLocal && ServiceUtil.IsServiceInstalled(ServiceHelper.DM)) {
				using (var f = new DmUpgradeForm(dats)) f.ShowDialog();
			}
			MainFormHelper.IMainForm.RefreshDmMenuItems(dats.IsLocal);
		}
		/// <summary>
		/// Same conditions and menu refresh as ImportfromDiskMonitor, for its own legacy service.
		/// </summary>
		public void ImportfromInternetServerMonitor() {
			if (dats.IsLocal && ServiceUtil.IsServiceInstalled(ServiceHelper.ISM)) {
				using (var f = new IsmUpgradeForm(dats)) f.ShowDialog();
			}
			MainFormHelper.IMainForm.RefreshIsmMenuItems(dats.IsLocal);
		}
		/// <summary>
		/// Same conditions and menu refresh again, for the log manager service.
		/// </summary>
		public void ImportfromLogManager() {
			if (dats.IsLocal && ServiceUtil.IsServiceInstalled(ServiceHelper.LM)) {
				using (var f = new LmUpgradeForm(dats)) f.ShowDialog();
			}
			MainFormHelper.IMainForm.RefreshLmMenuItems(dats.IsLocal);
		}
		#endregion
	}
}
