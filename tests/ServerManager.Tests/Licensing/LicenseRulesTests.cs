using System;
using System.Data;
using System.IO;
using System.Linq;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Licensing;
using ZalroTro;
using Xunit;

namespace ServerManager.Tests.Licensing
{
  // The rules a licence enforces: the 30-day, 50-node trial, and the node count a key allows.
  [Collection(LicensingCollection.Name)]
  public class LicenseRulesTests
  {
    // A licence row as the licence database hands it to ITALicense (13 licence columns, then the
    // customer's, with Email and Country found by name).
    private static ITALicense License(string sku, int nodeCount)
    {
      var table = new DataTable();
      for (int i = 0; i < 21; i++)
        table.Columns.Add("c" + i, typeof(object));
      table.Columns.Add("Email", typeof(object));
      table.Columns.Add("Country", typeof(object));
      DateTime now = DateTime.Now;
      table.Rows.Add(7, "KEY", nodeCount, true, (short)0, DBNull.Value, sku, 1, now, (short)1, 1, false, now.AddYears(1),
                     3, "First", "Company", "Addr1", "", "City", "State", "Zip", "user@example.com", "Country");
      return new ITALicense(table.Rows[0]);
    }

    [Fact]
    public void TrialRunsThroughThirtyFullDaysAfterTheInstallDayOnFiftyNodes()
    {
      var trial = new DemoLicense(new DateTime(2026, 3, 10, 15, 30, 0), "001A2B3C4D5E");
      Assert.Equal(new DateTime(2026, 3, 10, 15, 30, 0), trial.DateInstalled);
      Assert.Equal(new DateTime(2026, 4, 10), trial.DateExpires);   // midnight that starts day 31
      Assert.Equal(50, trial.MaxNodes);

      var ms = new MemoryStream();
      trial.SerializeOut(new BinaryWriter(ms));
      ms.Position = 0;
      var copy = new DemoLicense(new BinaryReader(ms));
      Assert.Equal(trial.DateExpires, copy.DateExpires);
      Assert.Equal(50, copy.MaxNodes);
      Assert.Equal("001A2B3C4D5E", copy.Registration.Mac);
    }

    [Theory]
    [InlineData(20, 22)]  // about 10 % over the purchased count
    [InlineData(4, 5)]    // always at least one more
    [InlineData(1, 1)]    // a single-node key allows exactly one
    public void KeyAllowsTheNodesBoughtPlusTheMargin(int bought, int allowed)
    {
      Assert.Equal(allowed, License("SM-STD", bought).MaxNodeCount);
    }

    [Fact]
    public void SkuDecidesTheEditionTheTypesAreGatedBy()
    {
      Assert.Equal(Product.InfrastructureSecurityMonitor, License("ISM-100", 10).Product);
      Assert.Equal(Product.DiskMonitor, License("DM-100", 10).Product);
      Assert.Equal(Product.None, License("XX-100", 10).Product);
      Assert.False(License("SM-STD", 10).IsEval);
    }

    // A configuration as the client holds it, with these licences loaded from the service.
    private static Dats DatsWith(params License[] licenses)
    {
      return new Dats((IpcClient)null) { Licenses = licenses.ToList() };
    }

    [Fact]
    public void TrialCountsItsDaysLeftAndExpiresAfterThirtyDays()
    {
      Dats tenDaysIn = DatsWith(new License(DateTime.Now.AddDays(-10), "001A2B3C4D5E"));
      Assert.True(tenDaysIn.IsDemo);
      Assert.Equal(21, tenDaysIn.DemoDaysRemaining);   // the rest of today and 20 more days
      Assert.False(tenDaysIn.IsDemoExpired);

      Dats over = DatsWith(new License(DateTime.Now.AddDays(-31), "001A2B3C4D5E"));
      Assert.True(over.IsDemoExpired);
      Assert.True(over.DemoDaysRemaining <= 0);
      Assert.True(DatsWith().IsDemoExpired);            // no licence at all counts as an expired trial
    }

    [Theory]
    [InlineData("DM-100", TemplateTypes.DiskSpace, true)]
    [InlineData("DM-100", TemplateTypes.Ping, false)]
    [InlineData("ISM-100", TemplateTypes.Ping, true)]
    [InlineData("ISM-100", TemplateTypes.EventLogMonitor, false)]
    public void TemplateTypeIsGatedByTheEdition(string sku, TemplateTypes type, bool licensed)
    {
      Assert.Equal(licensed, DatsWith(new License(License(sku, 10))).IsTemplateLicensed(type));
    }

    [Theory]
    [InlineData("DM-100", ReportTypes.LargestFiles, true)]
    [InlineData("DM-100", ReportTypes.FailedLogons, false)]
    [InlineData("ISM-100", ReportTypes.DuplicateFiles, false)]
    public void ReportTypeIsGatedByTheEdition(string sku, ReportTypes type, bool licensed)
    {
      Assert.Equal(licensed, DatsWith(new License(License(sku, 10))).IsReportLicensed(type));
    }
  }
}
