using System;
using System.Collections.Generic;
using System.Linq;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Reports;
using Xunit;

namespace ServerManager.Tests.Reports
{
  // Reports new / save (job 36): a report of each type made as the new-report form makes it is saved in
  // ReportsDat, read back by a fresh configuration and copied, keeping its type.
  public class ReportCfgTests
  {
    public static IEnumerable<object[]> Types()
    {
      return Enum.GetValues(typeof(ReportTypes)).Cast<ReportTypes>()
        .Where(t => t != ReportTypes.None && t != ReportTypes.ErrorSummary).Select(t => new object[] { t });
    }

    [Theory]
    [MemberData(nameof(Types))]
    public void NewReportIsSavedReadBackAndCopied(ReportTypes type)
    {
      using (var data = new ReportTestData())
      {
        var report = data.NewReport(type);
        data.Dats.ReportsDat.SetItem(report, true);

        var loaded = new Dats().ReportsDat.GetItem(report.Id);
        Assert.Equal(type, loaded.BaseCfg.Type);
        Assert.Equal(report.Name, loaded.Name);

        var copy = new ReportCfg(loaded.Dats, loaded, true);
        Assert.Equal(type, copy.BaseCfg.Type);
        Assert.NotEqual(loaded.Name, copy.Name);
      }
    }
  }
}
