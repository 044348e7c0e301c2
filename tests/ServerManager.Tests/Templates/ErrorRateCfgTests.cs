using System;
using System.IO;
using ServerManager.Lib.Templates.ServerMonitors;
using Xunit;

namespace ServerManager.Tests.Templates
{
  // A server monitor alerts once failures reach a threshold within a period (job 3: run monitors);
  // the period is stored with its unit and read back as a time span.
  public class ErrorRateCfgTests
  {
    [Theory]
    [InlineData(ErrorRateUnits.Seconds, 90, 0, 1, 30)]
    [InlineData(ErrorRateUnits.Hours, 5, 5, 0, 0)]
    [InlineData(ErrorRateUnits.Days, 2, 48, 0, 0)]
    public void StoredPeriodReadsBackAsItsTimeSpan(ErrorRateUnits units, int period, int h, int m, int s)
    {
      var cfg = new ErrorRateCfg();
      cfg.ErrorRateEnabled = true;
      cfg.ErrorRateThresholdValue = 4;
      cfg.ErrorRatePeriodValue = (ushort)period;
      cfg.ErrorRateUnits = units;

      var ms = new MemoryStream();
      cfg.SerializeOut(new BinaryWriter(ms));
      ms.Position = 0;
      var read = new ErrorRateCfg(new BinaryReader(ms));

      Assert.True(read.ErrorRateEnabled);
      Assert.Equal(4, read.ErrorRateThresholdValue);
      Assert.Equal(units, read.ErrorRateUnits);
      Assert.Equal(new TimeSpan(h, m, s), read.TimeSpan);
    }

    [Fact]
    public void AnEnabledRateNeedsTwoFailures()
    {
      var cfg = new ErrorRateCfg();
      cfg.ErrorRateEnabled = true;
      cfg.ErrorRateThresholdValue = 1;
      Assert.Throws<Exception>(() => cfg.ValidateConfiguration());

      cfg.ErrorRateEnabled = false;
      cfg.ValidateConfiguration();
    }
  }
}
