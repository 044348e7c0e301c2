/*
 * Pairs a summary report item with one of its digital signature result items; the list control
 * turns each pair into a row holding both.
 */
using ServerManager.Lib.Monitors.DigitalSignatureExpiration;

namespace ServerManager.Lib.Reports.Summary
{
  public class DigitalSignatureExpirationSortContainer
  {
    public SummaryReportItem SummaryReportItem;
    public DigitalSignatureExpirationResultItem DigitalSignatureExpirationItemResult;

    public DigitalSignatureExpirationSortContainer(SummaryReportItem summaryReportItem, DigitalSignatureExpirationResultItem smartItemResult)
    {
      this.SummaryReportItem = summaryReportItem;
      this.DigitalSignatureExpirationItemResult = smartItemResult;
    }
  }
}
