/*
 * Shows a directory-watcher monitor in two tabs: a General tab whose detail control is set up with
 * the container and state, and an Explorer tab that is built only the first time it is selected.
 * The explorer control is given this view as its controller, and GetRootTreeNodes creates the root
 * tree node to which later pointer syncs and state updates are forwarded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher
{
	public partial class DirectoryWatcherDocumentViewCtrl : BaseMonitorDocumentViewCtrl, IExplorerController
	{

		public DirectoryWatcherDocumentViewCtrl()
		{
			InitializeComponent();
		}

		public override void Initialize(HostTemplateContainer container)
		{
			base.Initialize(container);
			generalCtrl.Initialize(container, state);
		}

		public override void SynchronizePointerObject()
		{
			base.SynchronizePointerObject();
			generalCtrl.SynchronizePointerObject(container);
			// rootNode stays null until GetRootTreeNodes runs, so these calls are skipped before
			// the explorer exists.
			if (rootNode != null)
			{
				rootNode.SynchronizePointerObject();
			}
			explorerCtrl.SynchronizePointerObject(container);
		}

		public override void OnMonitorStateUpdated(MonitorStateUpdateData data)
		{
			base.OnMonitorStateUpdated(data);
			if (rootNode != null)
			{
				rootNode.OnStateUpdated(data);
				if (rootNode.IsSelected)
				{
					explorerCtrl.RefreshListView();
				}
			}
		}

		public override bool MainBarManager_CommandClick(Object sender, BarCommandLinkEventArgs e)
		{
			// Returning false leaves the command to other handlers when the explorer lacks focus.
			if (CBControl.IsFocused(explorerCtrl))
			{
				return explorerCtrl.ToolBarCommandClick(sender, e);
			}
			return false;
		}

		private void tabCtrl_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// explorerLoaded is set only after Initialize succeeds, so a failed load is
				// retried on the next selection.
				if (tabCtrl.SelectedTab == tpExplorer && !explorerLoaded)
				{
					SetWaitCursor();
					explorerCtrl.Initialize(container, this);
					explorerLoaded = true;
				}
			}
			catch (Exception ex)
			{
				CBMessageBox.Show(ex);
			}
			SetDefaultCursor();
		}

		#region Explorer Controller Implementation

		public List<BaseTreeNode> GetRootTreeNodes()
		{
			List<BaseTreeNode> rootNodes = new List<BaseTreeNode>();
			// Each call fetches fresh state over IPC and replaces rootNode, so later updates reach
			// the newest node.
			StateDat state = (StateDat)dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg);

			rootNode = new DirectoryWatcherHostTreeNode(container, state);
			rootNodes.Add(rootNode);
			return rootNodes;
		}

		#endregion

	}

}
