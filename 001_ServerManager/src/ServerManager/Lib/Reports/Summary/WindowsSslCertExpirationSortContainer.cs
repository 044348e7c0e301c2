/*
 * Pairs a summary report item with one of its certificate expiration result items, so that a
 * sorted list of pairs can drive one list row per certificate.
 */
using ServerManager.Lib.Monitors.WindowsSslCertExpiration;

namespace ServerManager.Lib.Reports.Summary
{
    public class WindowsSslCertExpirationSortContainer
    {
        public SummaryReportItem SummaryReportItem;
        public WindowsSslCertExpirationResultItem WindowsSslCertExpirationItemResult;

        public WindowsSslCertExpirationSortContainer(SummaryReportItem summaryReportItem, WindowsSslCertExpirationResultItem smartItemResult)
        {
            SummaryReportItem = summaryReportItem;
            WindowsSslCertExpirationItemResult = smartItemResult;
        }
    }
}
