/*
 * Directory item node for directory watcher templates. It forwards every constructor argument to
 * the base class unchanged. It adds only a typed accessor for the template configuration.
 */
using System.IO;
using ServerManager.Lib.IO;
using ServerManager.Lib.Templates.DiskMonitors.DirectoryWatcher;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    public class DirectoryWatcherTreeNode : BaseDiskMonitorDirectoryItemTreeNode
    {
        #region Constructors (1) 

        public DirectoryWatcherTreeNode(
            MyDriveInfo driveInfo,
            DirectoryInfo dirInfo,
            HostTemplateContainer container,
            string uncPath,
            BaseCollectionMonitorStateDat state)
            : base(driveInfo, dirInfo, container, uncPath, state)
        {

        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// The cast throws if the container holds another template type. The host node builds this
        /// class only for DirectoryWatcher templates.
        /// </summary>
        public DirectoryWatcherTemplateCfg DirectoryWatcherTemplateCfg
        {
            get { return (DirectoryWatcherTemplateCfg)container.TemplateCfg.BaseCfg; }
        }

        #endregion Properties 
    }
}
