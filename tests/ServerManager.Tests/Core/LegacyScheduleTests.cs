using System.IO;
using ServerManager.Lib.Schedules;
using Xunit;

namespace ServerManager.Tests.Core
{
    /// <summary>
    /// An older product's schedule string becomes a fixed schedule of the same frequency (job 27,
    /// schedules brought in by the legacy import).
    /// </summary>
    public class LegacyScheduleTests
    {
        private static SM.Schedule.ScheduleCfg Legacy(string schedule)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(schedule);
            bw.Write(false);         // no exclusion window
            bw.Write(string.Empty);
            bw.Write(string.Empty);
            bw.Write((byte)0);
            ms.Position = 0;
            return new SM.Schedule.ScheduleCfg(1, new BinaryReader(ms));
        }

        [Theory]
        [InlineData("seconds=20", FrequencyTypes.Seconds, 20)]
        [InlineData("minutes=10", FrequencyTypes.Minutes, 10)]
        [InlineData("hourly=15&freq=2", FrequencyTypes.Hourly, 2)]
        public void RepeatingSchedule_KeepsItsTypeAndPeriod(string schedule, FrequencyTypes type, int period)
        {
            FixedScheduleCfg cfg = new FixedScheduleCfg(Legacy(schedule));

            Assert.Equal(type, cfg.FrequencyType);
            Assert.Equal(period, type == FrequencyTypes.Seconds ? cfg.EveryXSeconds
                : type == FrequencyTypes.Minutes ? cfg.EveryXMinutes : cfg.EveryXHours);
        }

        [Fact]
        public void DailySchedule_KeepsItsTimeOfDay()
        {
            FixedScheduleCfg cfg = new FixedScheduleCfg(Legacy("daily=6:30"));

            Assert.Equal(FrequencyTypes.Daily, cfg.FrequencyType);
            Assert.Equal(6, cfg.TimeOfDay.Hour);
            Assert.Equal(30, cfg.TimeOfDay.Minute);
        }
    }
}
