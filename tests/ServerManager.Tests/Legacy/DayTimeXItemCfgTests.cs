using System;
using System.IO;
using SM.Schedule;
using Xunit;

namespace ServerManager.Tests.Legacy
{
  // A schedule exclusion as the older products stored it (job 31: import from the legacy products).
  public class DayTimeXItemCfgTests
  {
    private static DayTimeXItemCfg Read(params byte[] bytes)
    {
      using (var br = new BinaryReader(new MemoryStream(bytes)))
        return new DayTimeXItemCfg(br);
    }

    [Fact]
    public void StoredWindowReadsBackAndMatchesOnlyInsideIt()
    {
      // version 1, Monday 08:30 to Monday 17:00
      DayTimeXItemCfg cfg = Read(1, (byte)DayOfWeek.Monday, 8, 30, (byte)DayOfWeek.Monday, 17, 0);
      Assert.Equal(DayOfWeek.Monday, cfg.BeginDay);
      Assert.False(cfg.IsDayExclusion);
      DateTime monday = cfg.BeginDateTime.Date;
      Assert.True(cfg.Contains(monday.AddHours(9)));
      Assert.False(cfg.Contains(monday.AddHours(17)));          // the end is exclusive
      Assert.True(cfg.Contains(monday.AddDays(7).AddHours(12))); // next week matches too
    }

    [Fact]
    public void WholeDayFromSaturdayWrapsToSunday()
    {
      var cfg = new DayTimeXItemCfg(DayOfWeek.Saturday);
      Assert.True(cfg.IsDayExclusion);
      Assert.Equal(DayOfWeek.Sunday, cfg.EndDay);
      Assert.True(Read(1, 6, 0, 0, 0, 0, 0).IsDayExclusion);
    }

    [Fact]
    public void UnknownVersionIsRefused()
    {
      Assert.Throws<Exception>(() => Read(2, 1, 0, 0, 1, 1, 0));
    }
  }
}
