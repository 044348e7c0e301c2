using System.Collections.Generic;
using ServerManager.Lib.Reports.DiskMonitors.AccessPermissions;
using ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles;
using ServerManager.Lib.Reports.DiskMonitors.FileExtension;
using ServerManager.Lib.Reports.DiskMonitors.LargestFiles;
using ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles;
using ServerManager.Lib.Reports.DiskMonitors.RecentlyAccessedFiles;

namespace ServerManager.Lib.Reports.DiskMonitors
{
    /// <summary>
    /// The disk explorer reports: sizes, largest, duplicate, extension, accessed files and
    /// permissions. Both lists are new on every read.
    /// </summary>
    public class DiskMonitorsCategoryDefinition : IReportCategoryDefinition
    {
        public string Name
        {
            get { return "Disk Monitors"; }
        }

        public string Description
        {
            get { return "Contains various directory and file related reports."; }
        }

        public bool IsAvailable
        {
            get { return true; }
        }

        public List<IReportCategoryDefinition> SubCategoryDefinitions
        {
            get { return new List<IReportCategoryDefinition>(); }
        }

        public List<IReportDefinition> Definitions
        {
            get
            {
                return new List<IReportDefinition> {
                    new AccessPermissionsDefinition(),
                    new DuplicateFilesDefinition(),
                    new FileExtensionDefinition(),
                    new LargestFilesDefinition(),
                    new LeastAccessedFilesDefinition(),
                    new RecentlyAccessedFilesDefinition()
                };
            }
        }
    }
}
