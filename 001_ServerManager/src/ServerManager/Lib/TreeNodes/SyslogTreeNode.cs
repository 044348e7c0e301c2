/*
 * Shows the single "Syslog" node of one host in a log repository, wrapping a RepositorySyslogId
 * built from the provider config and the host. CommandClick lets the base class try each command
 * first, then sends it to handlers that open views or dialogs, or delete the node. ViewProperties
 * reuses a document view that is already open under the id's PropertiesDocumentKey. If none is
 * open, it creates and registers a new one, with an icon chosen by the provider's role.
 * SynchronizePointerObject lets a replaced provider config reach the id, so later commands use it.
 */
using System;
using System.Collections.Generic;

namespace ServerManager.Lib.TreeNodes
{
	//--------------------------------------------------------------------
	// SyslogTreeNode
	//--------------------------------------------------------------------
	public class SyslogTreeNode : BaseTreeNode
	{
		/// <summary>
		/// Identifies the syslog by provider config and host, and is shared by every command
		/// handler.
		/// </summary>
		LogRepository.RepositorySyslogId repLog;
		Hosts.HostCfg hostCfg;
		
		//--------------------------------------------------------------------
		public SyslogTreeNode(Dat.Dats dats, IMainForm mainForm, Data.DataProviderCfg dataProviderCfg, string host) : base(dats, mainForm)
		{
			// A host that is not registered falls back to a new HostCfg built from its name.
			hostCfg = dats.HostsDat.GetItem(host);
			if (hostCfg == null)
			{
				hostCfg = new Hosts.HostCfg(dats, host);
			}
			repLog = new LogRepository.RepositorySyslogId(dataProviderCfg, host);
			// Every syslog node has this same label, so IsRepresentativeOf matches "syslog" in any
			// case whatever the host; only repLog holds the host.
			Text = "Syslog";
			
			ImageIndex =
			SelectedImageIndex = (int)ImageIndexes.LOG;
		}

		//--------------------------------------------------------------------
		public override bool IsRepresentativeOf(object obj)
		{
			string s = obj as string;
			if (s == null) return false;
			if (string.Compare(Text, s, true) == 0) return true;
			return false;
		}

		//--------------------------------------------------------------------
		public LogRepository.RepositorySyslogId RepositorySyslogId
		{
			get { return repLog; }
		}
		
		//--------------------------------------------------------------------
		public override void ShowPopupMenu()
		{
			mainForm.ShowPopup(GetPopupCommands());
		}

		//--------------------------------------------------------------------
		List<ActiproSoftware.UIStudio.Bar.BarCommandLink> GetPopupCommands()
		{
			return new List<ActiproSoftware.UIStudio.Bar.BarCommandLink>(){
					mainForm.GetBarButtonLink("Logs.ViewTop"),
					mainForm.GetBarButtonLink("Logs.View"),
					mainForm.GetBarButtonLink("Logs.Watch"),
					mainForm.GetBarButtonLink("Logs.Merge"),
					mainForm.GetBeginBarButtonLink("Edit.Properties"),
					mainForm.GetBarButtonLink("Edit.TemplateProperties"),
					mainForm.GetBarButtonLink("View.MonitorDetail"),
					mainForm.GetBeginBarButtonLink("Logs.SaveLogsAs"),
					mainForm.GetBarButtonLink("Logs.EmailLogs"),
					mainForm.GetBeginBarButtonLink("Edit.Delete"),
				};
		}

		//--------------------------------------------------------------------
		public override bool CommandClick(ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
		{
			if (base.CommandClick(e)) return true;
			
			// There is no View.Refresh case, so a refresh that the base class leaves unhandled
			// returns false.
			switch (e.Command.FullName)
			{
				case "Logs.Watch":
					WatchLog();
					return true;
				
				case "Logs.ViewTop":
					ViewTop();
					return true;
				
				case "Logs.View":
					View();
					return true;
				
				case "Logs.Merge":
					Merge();
					return true;
				
				case "Edit.TemplateProperties":
					ViewTemplateProperties();
					return true;
				
				case "View.MonitorDetail":
					ViewMonitorDetail();
					return true;
				
				case "Logs.SaveLogsAs":
					SaveLogsAs();
					return true;
				
				case "Logs.EmailLogs":
					EmailLogs();
					return true;
				
				case "Edit.Delete":
					Delete();
					return true;
				
				default:
					return false;
			}
		}

		//--------------------------------------------------------------------
		void ViewTop()
		{
			Views.Syslogs.SyslogConsolidationMaxRowsCtrl.Open(dats, repLog, TreeView);
		}
		
		//--------------------------------------------------------------------
		void View()
		{
			Views.Syslogs.SyslogConsolidationCtrl.Open(dats, repLog, TreeView);
		}
		
		//--------------------------------------------------------------------
		void Merge()
		{
			// The merge is not tied to this host, because repLog is not passed.
			Views.Syslogs.SyslogConsolidationCtrl.Merge(dats, TreeView);
		}
		
		//--------------------------------------------------------------------
		void WatchLog()
		{
			// An unregistered host gets a new HostCfg, which is handed to the IPC client before
			// watching starts; unlike the event log watch, no log name is passed.
			Hosts.HostCfg hostCfg = dats.HostsDat.GetItem(repLog.Host);
			if (hostCfg == null) 
			{
				hostCfg = new Hosts.HostCfg(dats, repLog.Host);
				dats.IpcClient.SetHost(hostCfg);
			}
			Views.Syslogs.SyslogCtrl.Watch(dats, hostCfg, TreeView);
		}
		
		//--------------------------------------------------------------------
		public override bool ViewProperties()
		{
			string key = repLog.PropertiesDocumentKey;
			// A non-null result means that a view for this key is already open, and nothing more
			// is done.
			LogRepository.SyslogDocumentViewCtrl view = MainFormHelper.IMainForm.GetDocumentView(key, true) as LogRepository.SyslogDocumentViewCtrl;
			if (view == null)
			{
				view = new LogRepository.SyslogDocumentViewCtrl();
				System.Drawing.Image image;
				// The archive and auxiliary roles get their own icons; LogRepository and any other
				// role use the default.
				switch (repLog.DataProviderCfg.Role)
				{
					case Data.DataProviderRoles.ArchiveLogRepository:
						image = Properties.Resources.log_repository_archive_alpha_16;
						break;
					
					case Data.DataProviderRoles.AuxilaryLogRepository:
						image = Properties.Resources.log_repository_aux_alpha_16;
						break;
					
					default:
						image = Properties.Resources.log_repository_alpha_16;
						break;
				}
				// The view is registered before Initialize runs, with a title such as
				// "server1\Syslog".
				MainFormHelper.IMainForm.AddDocumentView(key, repLog.Host + "\\Syslog", image, view);
				view.Initialize(dats, repLog);
			}
			// Returns true whether the view was reused or newly created.
			return true;
		}
		
		//--------------------------------------------------------------------
		void ViewTemplateProperties()
		{
			try
			{
				repLog.ViewTemplateProperties();
			}
			catch (Exception exc)
			{
				Forms.CBMessageBox.Show(exc);
			}
		}
		
		//--------------------------------------------------------------------
		void ViewMonitorDetail()
		{
			try
			{
				repLog.ViewMonitorDetail();
			}
			catch (Exception exc)
			{
				Forms.CBMessageBox.Show(exc);
			}
		}
		
		//--------------------------------------------------------------------
		void SaveLogsAs()
		{
			// The tree view owns the dialog.
			new LogRepository.SaveLogsAsForm(dats, GetRepLogs()).ShowDialog(TreeView);
		}

		//--------------------------------------------------------------------
		void EmailLogs()
		{
			new LogRepository.EmailLogsForm(dats, GetRepLogs()).ShowDialog(TreeView);
		}
		
		//--------------------------------------------------------------------
		List<LogRepository.IRepositorySyslog> GetRepLogs()
		{
			// Builds a one-element list from a new repository object made from the host and the
			// current provider config.
			return new List<ServerManager.Lib.LogRepository.IRepositorySyslog>(){LogRepository.SyslogRepositoryFactory.Create(repLog.Host, repLog.DataProviderCfg)};
		}
		
		//--------------------------------------------------------------------
		void Delete()
		{
			// The node is removed from the tree only when the helper reports that the delete
			// succeeded.
			if (new Dat.DeleteObjectHelper(dats).DeleteConsolidatedLog(repLog))
			{
				Remove();
			}
		}
		
		//--------------------------------------------------------------------
		public void SynchronizePointerObject(Data.DataProviderCfg cfg)
		{
			// Points the shared id at a replaced provider config, so every later command uses it.
			repLog.DataProviderCfg = cfg;
		}
	}
}
