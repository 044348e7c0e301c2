/*
 * Groups a host's consolidated event logs under an "Event Logs" folder node for one data provider.
 * RefreshState gets the host's event log names from the ancestor LogRepositoryTreeNode.
 * RefreshChildren then reconciles the children: it removes log nodes whose label is not in the
 * list and adds sorted nodes for names that have no representative yet. The folder commands gather
 * the RepositoryLogId of each child log node and act on them all together. The stored host and
 * provider config go to every child created, and SynchronizePointerObject pushes a new config to
 * the folder and its children.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServerManager.Lib.TreeNodes
{
	//--------------------------------------------------------------------
	// EventLogsTreeNode
	//--------------------------------------------------------------------
	public class EventLogsTreeNode : BaseTreeNode
	{
		/// <summary>
		/// The label is the same for every folder; IsRepresentativeOf matches by type, not by this
		/// text.
		/// </summary>
		public const string EVENT_LOGS = "Event Logs";
		
		string host;
		Data.DataProviderCfg dataProviderCfg;
	
		//--------------------------------------------------------------------
		public EventLogsTreeNode(Dat.Dats dats, IMainForm mainForm, Data.DataProviderCfg dataProviderCfg, string host) : base(dats, mainForm)
		{
			this.dataProviderCfg = dataProviderCfg;
			this.host = host;
			Text = EVENT_LOGS;
			
			ImageIndex =
			SelectedImageIndex = (int)ImageIndexes.FOLDER;
		}

		//--------------------------------------------------------------------
		public override bool IsRepresentativeOf(object obj)
		{
			Type t = obj as Type;
			if (t == null) return false;
			// Matching is by node type alone, not by label or host.
			if (t == typeof(EventLogsTreeNode)) return true;
			return false;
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
					mainForm.GetBarButtonLink("Logs.Merge"),
					mainForm.GetBeginBarButtonLink("Logs.SaveLogsAs"),
					mainForm.GetBarButtonLink("Logs.EmailLogs"),
					mainForm.GetBeginBarButtonLink("Edit.Delete"),
					};
		}

		//--------------------------------------------------------------------
		public override bool CommandClick(ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
		{
			if (base.CommandClick(e)) return true;
			
			switch (e.Command.FullName)
			{
				case "Logs.Merge":
					Merge();
					return true;
				
				case "View.Refresh":
					RefreshState();
					return true;
				
				case "Edit.Delete":
					Delete();
					return true;
				
				case "Logs.SaveLogsAs":
					SaveLogsAs();
					return true;
				
				case "Logs.EmailLogs":
					EmailLogs();
					return true;
				
				default:
					return false;
			}
		}

		//--------------------------------------------------------------------
		public void RefreshChildren(List<string> names)
		{
			// Both lists stay null unless they are needed, so an unchanged tree allocates nothing.
			List<EventLogTreeNode> newNodes = null;
			List<BaseTreeNode> deleteNodes = null;
			
			foreach (Object o in Nodes)
			{
				EventLogTreeNode node = o as EventLogTreeNode;
				if (node != null)
				{
					bool found = false;
					foreach (string name in names)
					{
						// This is an exact, case-sensitive match against the label; for example,
						// names ["System"] keeps a "System" node and marks "Setup" for removal.
						if (name == node.Text) { found = true; break; }
					}
					if (!found)
					{
						if (deleteNodes == null) deleteNodes = new List<BaseTreeNode>();
						deleteNodes.Add(node);
					}
				}
			}
			
			if (deleteNodes != null)
			{
				// Removal happens in one batch after the scan, because Nodes cannot change while
				// the foreach above enumerates it.
				RemoveNodes(deleteNodes);
			}
			
			foreach (string name in names)
			{
				// A name that already has a representative child gets no second node.
				if (!ContainsRepresentative(name))
				{
					if (newNodes == null) newNodes = new List<EventLogTreeNode>();
					newNodes.Add(new EventLogTreeNode(dats, mainForm, dataProviderCfg, host, name));
				}
			}
			
			if (newNodes != null)
			{
				// New nodes are ordered by label among themselves; for example,
				// ["System","Application"] is added as Application, then System. Existing nodes
				// are not re-sorted.
				IEnumerable<BaseTreeNode> sorted = newNodes.OrderBy(i => i.Text).Select(i => i as BaseTreeNode);
				AddNodeRange(sorted.ToList());
			}
		}
		
		//--------------------------------------------------------------------
		public override void RefreshState()
		{
			// If no LogRepositoryTreeNode is returned, nothing is refreshed.
			LogRepositoryTreeNode logRepNode = GetParent(typeof(LogRepositoryTreeNode)) as LogRepositoryTreeNode;
			if (logRepNode != null)
			{
				RefreshChildren(logRepNode.GetEventLogNames(host, true));
			}
		}

		//--------------------------------------------------------------------
		public void SynchronizePointerObject(Data.DataProviderCfg cfg)
		{
			// The config is stored first, so nodes created by a later RefreshChildren also get it.
			dataProviderCfg = cfg;
			foreach (Object o in Nodes)
			{
				((EventLogTreeNode)o).SynchronizePointerObject(cfg);
			}
		}
		
		//--------------------------------------------------------------------
		void SaveLogsAs()
		{
			new LogRepository.SaveLogsAsForm(dats, GetRepLogs()).ShowDialog(TreeView);
		}

		//--------------------------------------------------------------------
		void EmailLogs()
		{
			new LogRepository.EmailLogsForm(dats, GetRepLogs()).ShowDialog(TreeView);
		}
		
		//--------------------------------------------------------------------
		List<LogRepository.IRepositoryEventLog> GetRepLogs()
		{
			// Makes one repository object per child log node and skips children of other types.
			List<ServerManager.Lib.LogRepository.IRepositoryEventLog> logs = new List<ServerManager.Lib.LogRepository.IRepositoryEventLog>();
			foreach (Object o in Nodes)
			{
				EventLogTreeNode node = o as EventLogTreeNode;
				if (node != null)
				{
					logs.Add(LogRepository.EventLogRepositoryFactory.Create(node.RepositoryLogId));
				}
			}
			// An empty folder throws before any dialog is built; the message names the provider
			// and host, for example "Primary\server1".
			if (logs.Count == 0)
			{
				throw new Exception(string.Format("Sorry there are no consolidated logs under '{0}\\{1}'.", dataProviderCfg.Name, host));
			}
			return logs;
		}
		
		//--------------------------------------------------------------------
		void Delete()
		{
			List<LogRepository.RepositoryEventLogId> ids = new List<ServerManager.Lib.LogRepository.RepositoryEventLogId>();
			foreach (Object o in Nodes)
			{
				EventLogTreeNode node = o as EventLogTreeNode;
				if (node != null)
				{
					ids.Add(node.RepositoryLogId);
				}
			}
			// With child logs, the folder is removed only once the helper confirms; on an error,
			// the message box shows it and the folder stays.
			if (ids.Count > 0)
			{
				try
				{
					if (new Dat.DeleteObjectHelper(dats).DeleteConsolidatedLogs(dataProviderCfg, ids))
					{
						Remove();
					}
				}
				catch (Exception exc)
				{
					Forms.CBMessageBox.Show(exc);
				}
			}
			else
			{
				// An empty folder has nothing to delete from the repository, so it is only removed
				// from the tree.
				Remove();
			}
		}
		
		//--------------------------------------------------------------------
		void Merge()
		{
			List<LogRepository.RepositoryEventLogId> repLogs = new List<ServerManager.Lib.LogRepository.RepositoryEventLogId>();
			// Merges exactly the logs under this folder, unlike the single-log node's merge, which
			// passes no ids.
			foreach (EventLogTreeNode node in Nodes)
			{
				repLogs.Add(node.RepositoryLogId);
			}
			Views.EventLogs.EventLogConsolidationCtrl.Merge(dats, repLogs, TreeView);
		}
	}
}
