/*
 * Directory item node for directory cleaner templates. It forwards every constructor argument to
 * the base class unchanged. It adds only a typed accessor for the template configuration.
 */
using System.IO;
using ServerManager.Lib.IO;
using ServerManager.Lib.Templates.DiskMonitors.DirectoryCleaner;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    public class DirectoryCleanerTreeNode : BaseDiskMonitorDirectoryItemTreeNode
    {
        #region Constructors (1) 

        public DirectoryCleanerTreeNode(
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
        /// The cast throws InvalidCastException if the container holds another template type.
        /// BaseDirectoryHostTreeNode creates this node only for DirectoryCleaner templates.
        /// </summary>
        public DirectoryCleanerTemplateCfg DirectoryCleanerTemplateCfg
        {
            get { return (DirectoryCleanerTemplateCfg)container.TemplateCfg.BaseCfg; }
        }

        #endregion Properties 
    }
}
