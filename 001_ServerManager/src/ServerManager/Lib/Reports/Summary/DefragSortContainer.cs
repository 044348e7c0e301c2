/*
 * Pairs one summary report item with one defrag result item, so that DefragListCtrl.Initialize can
 * build one list row from each pair.
 */
using ServerManager.Lib.Monitors.DiskMonitors.Defrag;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Reports.Summary
{
    public class DefragSortContainer
    {
        public SummaryReportItem SummaryReportItem;
        public DefragResultItem DefragResultItem;

        public DefragSortContainer(SummaryReportItem srItem, DefragResultItem resultItem)
        {
            this.SummaryReportItem = srItem;
            this.DefragResultItem = resultItem;
        }
    }
}
