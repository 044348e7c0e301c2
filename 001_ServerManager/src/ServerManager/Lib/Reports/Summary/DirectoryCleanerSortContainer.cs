/*
 * Pairs one summary report item with one directory cleaner result item;
 * DirectoryCleanerListCtrl.Initialize turns each pair into one list row, so a host can contribute
 * several rows.
 */
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Reports.Summary
{
    public class DirectoryCleanerSortContainer
    {
        public SummaryReportItem SummaryReportItem;
        public DirectoryCleanerResultItem DirectoryCleanerResultItem;

        public DirectoryCleanerSortContainer(SummaryReportItem srItem, DirectoryCleanerResultItem resultItem)
        {
            this.SummaryReportItem = srItem;
            this.DirectoryCleanerResultItem = resultItem;
        }
    }
}
