using System;
using System.Data;
using System.IO;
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
  }
}
