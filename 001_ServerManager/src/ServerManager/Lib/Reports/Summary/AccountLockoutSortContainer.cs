/*
 * Holds a summary report item together with its account lockout result item as two public fields,
 * both set by the constructor.
 */
using ServerManager.Lib.Monitors.AccountLockout;

namespace ServerManager.Lib.Reports.Summary
{
    public class AccountLockoutSortContainer
    {
        public SummaryReportItem SummaryReportItem;
        public AccountLockoutResultItem AccountLockoutItemResult;
        public AccountLockoutSortContainer(SummaryReportItem summaryReportItem, AccountLockoutResultItem resultItem)
        {
            SummaryReportItem = summaryReportItem;
            AccountLockoutItemResult = resultItem;
        }
    }
}
