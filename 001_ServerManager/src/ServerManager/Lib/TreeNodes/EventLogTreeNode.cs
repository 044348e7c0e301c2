/*
 * Shows one consolidated event log of one host, in one log repository, as a tree node labelled
 * with the log's name. A right click shows a popup menu of log commands. CommandClick lets the
 * base class try each command first, then sends each command name to a private handler that opens
 * a view or dialog, or deletes the log. The handlers all work from the RepositoryEventLogId built
 * in the constructor. SynchronizePointerObject can replace that id's provider config, so later
 * commands use the new one.
 */
using System;
using System.Collections.Generic;

namespace ServerManager.Lib.TreeNodes
{
	//--------------------------------------------------------------------
	// EventLogTreeNode
	//--------------------------------------------------------------------
	public class EventLogTreeNode : BaseTreeNode
	{
		/// <summary>
		/// Identifies the log by provider config, host and log name, and is shared by every command
		/// handler.
		/// </summary>
		LogRepository.RepositoryEventLogId repLog;
		Hosts.HostCfg hostCfg;
		
		//--------------------------------------------------------------------
		public EventLogTreeNode(Dat.Dats dats, IMainForm mainForm, Data.DataProviderCfg dataProviderCfg, string host, string log) : base(dats, mainForm)
		{
			// A host that is not registered falls back to a new HostCfg built from its name.
			hostCfg = dats.HostsDat.GetItem(host);
			if (hostCfg == null)
			{
				hostCfg = new Hosts.HostCfg(dats, host);
			}
			repLog = new LogRepository.RepositoryEventLogId(dataProviderCfg, host, log);
			// The label comes from the repository id's Log, and IsRepresentativeOf matches against
			// it.
			Text = repLog.Log;
			
			ImageIndex =
			SelectedImageIndex = (int)ImageIndexes.LOG;
		}

		//--------------------------------------------------------------------
		public override bool IsRepresentativeOf(object obj)
		{
			string s = obj as string;
			if (s == null) return false;
			// The comparison ignores case, so "Application" and "APPLICATION" both match this
			// node.
			if (string.Compare(Text, s, true) == 0) return true;
			return false;
		}

		//--------------------------------------------------------------------
		public LogRepository.RepositoryEventLogId RepositoryLogId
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
			// Entries appear in this order; Edit.Properties has no case of its own in CommandClick
			// below.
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
			// Only commands that the base class leaves unhandled reach the switch.
			if (base.CommandClick(e)) return true;
			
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
				
				// Refresh is reported as handled but does nothing for a single log.
				case "View.Refresh":
					return true;
				
				default:
					// Returning false tells the caller that this node did not handle the command.
					return false;
			}
		}

		//--------------------------------------------------------------------
		void ViewTop()
		{
			Views.EventLogs.EventLogConsolidationMaxRowsCtrl.Open(dats, repLog, TreeView);
		}
		
		//--------------------------------------------------------------------
		void View()
		{
			Views.EventLogs.EventLogConsolidationCtrl.Open(dats, repLog, TreeView);
		}
		
		//--------------------------------------------------------------------
		void Merge()
		{
			// Unlike ViewTop and View, this call does not pass repLog, so the merge is not tied to
			// this log.
			Views.EventLogs.EventLogConsolidationCtrl.Merge(dats, TreeView);
		}
		
		//--------------------------------------------------------------------
		void WatchLog()
		{
			// An unregistered host gets a new HostCfg, which is handed to the IPC client before
			// watching starts.
			Hosts.HostCfg hostCfg = dats.HostsDat.GetItem(repLog.Host);
			if (hostCfg == null) 
			{
				hostCfg = new Hosts.HostCfg(dats, repLog.Host);
				dats.IpcClient.SetHost(hostCfg);
			}
			// The watch view gets the node label, which is the log name, along with the host
			// config.
			Views.EventLogs.EventLogCtrl.Watch(dats, hostCfg, this.Text, TreeView);
		}
		
		//--------------------------------------------------------------------
		public override bool ViewProperties()
		{
			// Returns true to report that it was handled; unlike the template and monitor
			// handlers, no exception is caught here.
			repLog.ViewProperties();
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
			// The dialog is shown without an owner window.
			new LogRepository.SaveLogsAsForm(dats, GetRepLogs()).ShowDialog();
		}

		//--------------------------------------------------------------------
		void EmailLogs()
		{
			new LogRepository.EmailLogsForm(dats, GetRepLogs()).ShowDialog();
		}
		
		//--------------------------------------------------------------------
		List<LogRepository.IRepositoryEventLog> GetRepLogs()
		{
			// Builds a one-element list from a new repository object made from the host, the log
			// name and the current provider config.
			return new List<ServerManager.Lib.LogRepository.IRepositoryEventLog>(){LogRepository.EventLogRepositoryFactory.Create(repLog.Host, repLog.Log, repLog.DataProviderCfg)};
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
