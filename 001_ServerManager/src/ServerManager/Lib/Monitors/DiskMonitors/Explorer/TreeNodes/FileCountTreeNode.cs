/*
 * Directory item node for file count templates. Its live state returns Disabled for excluded
 * paths. It then compares the directory's file count against the critical threshold, then the
 * warning one, and returns at the first breach with a tooltip. Both thresholds use a strict
 * greater-than test, so a count equal to a threshold stays below that level.
 */
using System.IO;
using ServerManager.Lib.IO;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Templates.DiskMonitors.FileCount;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes
{
    public class FileCountTreeNode : BaseDiskMonitorDirectoryItemTreeNode
    {
        #region Constructors (1) 

        public FileCountTreeNode(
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

        public FileCountTemplateCfg FileCountTemplateCfg
        {
            get { return (FileCountTemplateCfg)container.TemplateCfg.BaseCfg; }
        }

        #endregion Properties 

        #region Methods (1) 

        // Protected Methods (1) 

        protected override MonitorStates GetLocalMonitorState(ref string tooltip)
        {
            FileCountTemplateCfg t = (FileCountTemplateCfg)container.TemplateCfg.BaseCfg;

            MonitorStates r = MonitorStates.OK;

            // Exclusion is checked first, so an excluded directory never reports a count breach.
            if (t.DirectoriesCfg.Exclude(myDirectoryInfo.AccessPath))
            {
                return MonitorStates.Disabled;
            }

            // Critical is tested before warning, so a count over both thresholds reports Critical.
            CountCfg cfg = t.CriticalCountCfg;

            if (cfg.Enabled)
            {
                // With a Count of 1000, a directory holding 1000 files passes and one holding 1001
                // breaches.
                if (myDirectoryInfo.FileCount > cfg.Count)
                {
                    r = MonitorStates.Critical;
                    tooltip = string.Format(
                        "Contains {0} files.  Critical maximum count threshold of {1} breached.",
                        myDirectoryInfo.FileCount,
                        t.CriticalCountCfg.Count);
                    return r;
                }
            }

            // The warning threshold is tested only when the critical check did not return.
            cfg = t.WarningCountCfg;

            if (cfg.Enabled)
            {
                if (myDirectoryInfo.FileCount > cfg.Count)
                {
                    r = MonitorStates.Warning;
                    tooltip = string.Format(
                        "Contains {0} files.  Warning maximum count threshold of {1} breached.",
                        myDirectoryInfo.FileCount,
                        t.WarningCountCfg.Count);
                    return r;
                }
            }

            // OK when neither count threshold is enabled or breached; the tooltip is left
            // unchanged.
            return r;
        }

        #endregion Methods 
    }
}
