/*
 * Tree node for one monitored disk share. It lists the share's subdirectories and files as
 * children while running as the owning host's account. It draws its icon from the collection
 * monitor result stored for its net name. The net name is both the key used to match this node and
 * the key used to look up its result. The RefreshState overloads either fetch new state over IPC
 * or take it from the caller, and each one redraws the icon.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.Security;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    public abstract class BaseDiskMonitorDiskItemTreeNode : DiskTreeNode, IDiskMonitorItemTreeNode
    {
        #region Fields (2) 
        /// <summary>
        /// Share key used for IsRepresentativeOf and for GetLastItemResult.
        /// </summary>
        protected string netName;
        /// <summary>
        /// Collection state holding per-item results; it is replaced by the RefreshState overloads.
        /// </summary>
        protected BaseCollectionMonitorStateDat state;
        #endregion Fields 

        #region Constructors (1) 

        public BaseDiskMonitorDiskItemTreeNode(
            MyDriveInfo di,
            HostTemplateContainer container,
            string netName,
            BaseCollectionMonitorStateDat state)
			: base(container.Dats, di)
        {
            // The directory view is built from the share's string form; its AccessPath is what
            // RefreshChildren enumerates.
            this.myDirectoryInfo = new MyDirectoryInfo(new DirectoryInfo(di.Share.ToString()), false);
            this.container = container;
            this.netName = netName;
            this.state = state;
            // SetImage runs last because it reads the container and state assigned just above.
            Text = di.Caption;
            SetImage();
        }

        #endregion Constructors 

        #region Properties (1) 

        public string NetName
        {
            get
            {
                return netName;
            }
        }

        #endregion Properties 

        #region Methods (8) 

        // Public Methods (6) 

        public override bool IsRepresentativeOf(object obj)
        {
            // Only a string equal, case-sensitively, to the net name matches. Null and non-string
            // objects return false.
            string s = obj as string;
            if (s == null)
            {
                return false;
            }

            if (netName == s) return true;

            return false;
        }

        /// <summary>
        /// Swaps in a new container, for example after the configuration changes, and redraws the
        /// icon from it.
        /// </summary>
        public void SynchronizePointerObject(HostTemplateContainer container)
        {
            this.container = container;
            SetImage();
        }

        public override void RefreshChildren()
        {
            // The host is looked up by the share's server name, and listing runs under that host's
            // credentials until the block ends.
            using (new Impersonation(dats.HostsDat.GetItem(di.Share.Server)))
            {
                System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(myDirectoryInfo.AccessPath);
                // Exceptions from GetDirectories are not caught here and reach the caller.
                System.IO.DirectoryInfo[] directories = dirInfo.GetDirectories();

                List<BaseTreeNode> list = null;

                foreach (System.IO.DirectoryInfo info in directories)
                {
                    if (!ContainsRepresentative(info))
                    {
                        if (list == null)
                        {
                            list = new List<BaseTreeNode>();
                        }

                        // Each new node gets the drive, the parent directory and its own
                        // DirectoryInfo.
                        list.Add(new DirectoryTreeNode(dats, di, dirInfo, info));
                    }
                }

                if (list != null)
                {
                    // Only newly found directories are sorted by Text; children that already exist
                    // keep their positions.
                    var nodes = list.OrderBy(i => i.Text);
                    AddNodeRange(nodes.ToList());
                }

                List<BaseTreeNode> removeList = null;

                // Every child is checked, not only directory nodes. Any child that represents none
                // of the current subdirectories is removed.
                foreach (BaseTreeNode node in Nodes)
                {
					bool found = false;
					foreach (DirectoryInfo d in directories)
					{
						if (node.IsRepresentativeOf(d))
						{
							found = true;
							break;
						}
					}

					if (!found)
                    {
                        if (removeList == null)
                        {
                            removeList = new List<BaseTreeNode>();
                        }

                        removeList.Add(node);
                    }
                }

                if (removeList != null)
                {
                    RemoveNodes(removeList);
                }

				// Files are filled in after the directory children, still under impersonation.
				PopulateFileInfos(dirInfo);
			}
        }

        /// <summary>
        /// Fetches the current state for this host and template from the IPC client, then redraws.
        /// </summary>
        public override void RefreshState()
        {
            state = (BaseCollectionMonitorStateDat)dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg);
            SetImage();
        }

        /// <summary>
        /// Both overloads store the given state without calling IPC and redraw.
        /// </summary>
        public void RefreshState(StateDat state)
        {
            this.state = state;
            SetImage();
        }

        public void RefreshState(BaseCollectionMonitorStateDat state)
        {
            this.state = state;
            SetImage();
        }

        // Protected Methods (2) 

        protected override MonitorStates GetLocalMonitorState(ref string tooltip)
        {
            // By default the live state is the same as the saved state; subclasses override this
            // with threshold checks.
            return GetSavedMonitorState(ref tooltip);
        }

        protected override MonitorStates GetSavedMonitorState(ref string tooltip)
        {
            // A null result means no result exists yet for this net name. The node then shows
            // Initialized and leaves the tooltip unchanged.
            var result = state.GetLastItemResult(netName);
            
            if (result == null)
            {
                return MonitorStates.Initialized;
            }

            // The tooltip is set only for Critical, Error and Warning; other states leave the
            // caller's tooltip unchanged.
            if (result.MonitorState == MonitorStates.Critical || 
                result.MonitorState == MonitorStates.Error || 
                result.MonitorState == MonitorStates.Warning)
            {
                tooltip = result.Message;
            }

            return result.MonitorState;
        }
        #endregion Methods 

        /// <summary>
        /// The last result for this net name; it is null when none exists.
        /// </summary>
        public MonitorResult ResultItem
        {
            get
            {
                return state.GetLastItemResult(netName);
            }
        }

    }
}
