/*
 * Keeps the "Log Repositories" root node holding one LogRepositoryTreeNode per configured
 * repository data provider. RefreshChildren reconciles the children with dats.DataProvidersDat. It
 * drops children whose config is gone or no longer has a repository role, and re-syncs the others.
 * It then adds nodes for the primary, archive and auxiliary configs that have no representative
 * yet, and finally refreshes every expanded child. Merge asks for a log type before it delegates,
 * and ViewProperties opens the server manager properties with the primary provider selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;

namespace ServerManager.Lib.TreeNodes
{
	//--------------------------------------------------------------------
	// LogRepositoriesTreeNode
	//--------------------------------------------------------------------
	public class LogRepositoriesTreeNode : BaseTreeNode
	{
		//--------------------------------------------------------------------
		public LogRepositoriesTreeNode(Dat.Dats dats, IMainForm mainForm) : base(dats, mainForm)
		{
			SelectedImageIndex = ImageIndex = (int)ImageIndexes.LOG_REPOSITORIES;
			Text = "Log Repositories";
			// The EmptyTreeNode is added only when a main form exists; RefreshChildren never
			// removes it, since it only removes LogRepositoryTreeNode children.
			if (mainForm != null) Nodes.Add(new EmptyTreeNode(mainForm));
		}
		
		//--------------------------------------------------------------------
		public override void ShowPopupMenu()
		{
			mainForm.ShowPopup(GetPopupCommands());
		}

		//--------------------------------------------------------------------
		List<BarCommandLink> GetPopupCommands()
		{
			return new List<BarCommandLink>(){
					mainForm.GetBarButtonLink("Logs.Merge"),
					mainForm.GetBarButtonLink("Edit.Properties"),
				};
		}

		//--------------------------------------------------------------------
		public override bool CommandClick(BarCommandLinkEventArgs e)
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
					
				default:
					return false;
			}
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// Like the other folder nodes, this node stands for its own type.
		/// </summary>
		public override bool IsRepresentativeOf(object obj)
		{
			// A non-Type argument gives null, which does not equal typeof(...), so the method
			// returns false.
			return obj as Type == typeof(LogRepositoriesTreeNode);
		}

		public override bool SupportsLabelEdit()
		{
			return false;
		}
		
		//--------------------------------------------------------------------
		public override void RefreshChildren()
		{
			List<BaseTreeNode> removeNodes = null;
			foreach (Object o in Nodes)
			{
				LogRepositoryTreeNode ctrl = o as LogRepositoryTreeNode;
				if (ctrl != null)
				{
					// Reads the config again by id, so a provider that was deleted or changed role
					// is detected.
					Data.DataProviderCfg cfg = dats.DataProvidersDat.GetItem(ctrl.Cfg.Id);
					if (cfg == null)
					{
						if (removeNodes == null) removeNodes = new List<BaseTreeNode>();
						removeNodes.Add(ctrl);
					}
					else
					{
						switch (cfg.Role)
						{
							case Data.DataProviderRoles.LogRepository:
							case Data.DataProviderRoles.ArchiveLogRepository:
							case Data.DataProviderRoles.AuxilaryLogRepository:
								// The config still has a repository role, so the node stays and
								// its SynchronizePointerObject is called.
								ctrl.SynchronizePointerObject();
								break;

							default:
								if (removeNodes == null) removeNodes = new List<BaseTreeNode>();
								removeNodes.Add(ctrl);
								break;
						}
					}
				}
			}

			if (removeNodes != null)
			{
				// Removal happens after the loop, because Nodes cannot change while it is being
				// enumerated.
				RemoveNodes(removeNodes);
			}

			List<BaseTreeNode> newNodes = null;
			
			Data.DataProviderCfg pcfg = dats.DataProvidersDat.PrimaryDataProviderCfg;
			// The nested if has no braces, so a node is created only when pcfg exists and has no
			// representative.
			if (pcfg != null)
			if (!ContainsRepresentative(pcfg))
			{
				if (newNodes == null) newNodes = new List<BaseTreeNode>();
				newNodes.Add(new LogRepositoryTreeNode(mainForm, pcfg));
			}
			
			Data.DataProviderCfg acfg = dats.DataProvidersDat.ArchiveDataProviderCfg;
			if (acfg != null)
			if (!ContainsRepresentative(acfg))
			{
				if (newNodes == null) newNodes = new List<BaseTreeNode>();
				newNodes.Add(new LogRepositoryTreeNode(mainForm, acfg));
			}

			// Each auxiliary config gets a node unless a child already represents it.
			foreach (Data.DataProviderCfg cfg in dats.DataProvidersDat.AuxiliaryDataProviderCfgs)
			if (!ContainsRepresentative(cfg))
			{
				if (newNodes == null) newNodes = new List<BaseTreeNode>();
				newNodes.Add(new LogRepositoryTreeNode(mainForm, cfg));
			}
			
			if (newNodes != null)
			{
				// New nodes are added in the order primary, archive, then the auxiliaries in the
				// order they are enumerated.
				IEnumerable<BaseTreeNode> nodes = newNodes.Select(i => i);
				AddNodeRange(nodes.ToList());
				if (mainForm != null)
				{
					// Other nodes are told about the additions only when a main form exists, the
					// same guard the constructor uses.
					IpcServerTreeNode.OnTreeNodeRangeAdded(newNodes);
				}
			}
			
			// Only expanded children reload their own children; collapsed ones are not reloaded
			// here.
			foreach (BaseTreeNode node in Nodes)
			{
				if (node.Expanded)
				{
					node.RefreshChildren();
				}
			}
		}
		
		//--------------------------------------------------------------------
		public override void RefreshState()
		{
			RefreshChildren();
		}

		//--------------------------------------------------------------------
		public void RefreshPrimaryLogRepositoryItems()
		{
			// Refreshes the first child whose current config has the plain LogRepository role,
			// then stops; archive and auxiliary nodes are skipped.
			foreach (Object o in Nodes)
			{
				LogRepositoryTreeNode ctrl = o as LogRepositoryTreeNode;
				if (ctrl != null)
				{
					Data.DataProviderCfg cfg = dats.DataProvidersDat.GetItem(ctrl.Cfg.Id);
					if (cfg != null)
					{
						switch (cfg.Role)
						{
							case Data.DataProviderRoles.LogRepository:
								ctrl.RefreshChildren();
								return;
						}
					}
				}
			}
		}
		
		//--------------------------------------------------------------------
		public override bool ViewProperties()
		{
			// Returns true to report that the properties view was handled.
			IpcServerTreeNode.ViewServerManagerProperties().SelectDataProvider(dats.DataProvidersDat.PrimaryDataProviderCfg);
			return true;
		}
		
		//--------------------------------------------------------------------
		void Merge()
		{
			Views.SelectMergeTypeForm form = new Views.SelectMergeTypeForm();
			// Nothing happens if the dialog is cancelled or returns a log type that has no case
			// below.
			if (DialogResult.OK == form.ShowDialog(TreeView))
			{
				switch (form.Value)
				{
					case Logs.LogType.EventLog:
						Views.EventLogs.EventLogConsolidationCtrl.Merge(dats, TreeView);
						break;
						
					case Logs.LogType.Syslog:
						Views.Syslogs.SyslogConsolidationCtrl.Merge(dats, TreeView);
						break;
						
					case Logs.LogType.TextLog:
						Views.TextLogs.TextLogConsolidationCtrl.Merge(dats, TreeView);
						break;
				}
			}
		}
	}
}
