using System.IO;
using ServerManager.Lib.IO;
using ServerManager.Lib.Templates.LogMonitors.FileConsolidation;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    /// <summary>
    /// Folder node for the file consolidation; it adds only typed access to its template config.
    /// </summary>
    public class FileConsolidationTreeNode : BaseDiskMonitorDirectoryItemTreeNode
    {
        #region Constructors (1) 

        public FileConsolidationTreeNode(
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

        public FileConsolidationTemplateCfg FileConsolidationTemplateCfg
        {
            // The cast throws if the container holds a template of another type.
            get { return (FileConsolidationTemplateCfg)container.TemplateCfg.BaseCfg; }
        }

        #endregion Properties 
    }
}
