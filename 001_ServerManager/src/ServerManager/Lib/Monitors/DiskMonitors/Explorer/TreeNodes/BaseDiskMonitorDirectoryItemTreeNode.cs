using System.IO;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    /// <summary>
    /// Tree node for one monitored folder under a directory monitor's host node; its state is the
    /// item of the shared collection state stored under the folder's UNC path.
    /// </summary>
    public abstract class BaseDiskMonitorDirectoryItemTreeNode : DirectoryTreeNode, IDiskMonitorItemTreeNode
    {
        protected string uncPath;
        protected BaseCollectionMonitorStateDat state;

        protected BaseDiskMonitorDirectoryItemTreeNode(
            MyDriveInfo driveInfo,
            DirectoryInfo dirInfo,
            HostTemplateContainer container,
            string uncPath,
            BaseCollectionMonitorStateDat state)
            : base(container.Dats, driveInfo, dirInfo)
        {
            this.container = container;
            this.uncPath = uncPath;
            this.state = state;
            Text = uncPath;
            // The image depends on container and state, so both are assigned before this call.
            SetImage();
        }

        public string UncPath
        {
            get { return uncPath; }
        }

        public override bool IsRepresentativeOf(object obj)
        {
            string s = obj as string;
            return s != null && s == uncPath;
        }

        public void SynchronizePointerObject(HostTemplateContainer container)
        {
            this.container = container;
            SetImage();
        }

        public void RefreshState(BaseCollectionMonitorStateDat state)
        {
            this.state = state;
            SetImage();
        }

        protected override MonitorStates GetLocalMonitorState(ref string tooltip)
        {
            return GetSavedMonitorState(ref tooltip);
        }

        /// <summary>
        /// No saved item for the folder means the monitor has not checked it yet (Initialized);
        /// problem states put the item's message in the tooltip.
        /// </summary>
        protected override MonitorStates GetSavedMonitorState(ref string tooltip)
        {
            MonitorResult result = ResultItem;
            if (result == null)
            {
                return MonitorStates.Initialized;
            }

            if (result.MonitorState == MonitorStates.Critical ||
                result.MonitorState == MonitorStates.Error ||
                result.MonitorState == MonitorStates.Warning)
            {
                tooltip = result.Message;
            }

            return result.MonitorState;
        }

        public MonitorResult ResultItem
        {
            get { return state == null ? null : state.GetLastItemResult(uncPath); }
        }
    }
}
