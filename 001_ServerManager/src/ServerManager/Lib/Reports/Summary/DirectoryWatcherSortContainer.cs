using ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Reports.Summary
{
    /// <summary>
    /// Pairs a summary report item with one directory watcher result item for sorting.
    /// </summary>
    public class DirectoryWatcherSortContainer
    {
        #region Public Variables

        /// <summary>
        /// Reference to the <see cref="ServerManager.Lib.Reports.Summary.SummaryReportItem"/> containing the result.
        /// </summary>
        public SummaryReportItem SummaryReportItem;
        /// <summary>
        /// Reference to the <see cref="ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher.DirectoryWatcherResultItem"/>.
        /// </summary>
        public DirectoryWatcherResultItem DirectoryWatcherResultItem;

        #endregion Public Variables

        #region Constructors

        /// <summary>
        /// The second argument is stored as the directory watcher result item for this row.
        /// </summary>
        public DirectoryWatcherSortContainer(SummaryReportItem summaryReportItem, DirectoryWatcherResultItem directorySizeResultItem)
        {
            this.SummaryReportItem = summaryReportItem;
            this.DirectoryWatcherResultItem = directorySizeResultItem;
        }

        #endregion Constructors
    }
}
