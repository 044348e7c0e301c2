using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates;
using ServerManager.Tests.Service;
using Xunit;
using Timer = System.Windows.Forms.Timer;
using ListControl = BinaryComponents.SuperList.ListControl;

namespace ServerManager.Tests.Core
{
    /// <summary>
    /// Fixed schedules (job 27): when the next run falls, and an older product's schedule string
    /// becoming a fixed schedule of the same frequency (schedules brought in by the legacy import).
    /// </summary>
    public class ScheduleTests
    {
        private static readonly DateTime Base = new DateTime(2026, 3, 10, 10, 12, 0);

        // Every 5 minutes, last run 10:00: the 10:05 slot is overdue, so the run is now (10:12), or
        // 10:17 when re-evaluated; a run at 10:10 is next due at 10:15.
        [Theory]
        [InlineData("10:00", false, "10:12")]
        [InlineData("10:00", true, "10:17")]
        [InlineData("10:10", false, "10:15")]
        public void EveryFiveMinutes_OverdueRunsNowOrIsReEvaluated(string lastRun, bool reEvaluate, string next)
        {
            FixedScheduleCfg cfg = new FixedScheduleCfg { FrequencyType = FrequencyTypes.Minutes, EveryXMinutes = 5 };

            DateTime last = Base.Date + TimeSpan.Parse(lastRun);
            Assert.Equal(Base.Date + TimeSpan.Parse(next), cfg.CalculateNextTime(Base, last, reEvaluate, false, false));
        }

        [Fact]
        public void HourlyAndDaily_NextSlotIsAfterTheBase()
        {
            FixedScheduleCfg hourly = new FixedScheduleCfg { FrequencyType = FrequencyTypes.Hourly, EveryXHours = 2, MinutesAfterTheHour = 15 };
            Assert.Equal(new DateTime(2026, 3, 10, 12, 15, 0), hourly.CalculateNextTime(Base));

            FixedScheduleCfg daily = new FixedScheduleCfg { FrequencyType = FrequencyTypes.Daily, TimeOfDay = new TimeOfDay(10, 12, Base) };
            Assert.Equal(Base.AddDays(1), daily.CalculateNextTime(Base));
        }

        // Monthly on day 31, run at 10:12 on Jan 31: the next run is the last day of February.
        [Fact]
        public void MonthlyOnADayFebruaryLacks_NextRunIsFebruarysLastDay()
        {
            DateTime jan31 = new DateTime(2026, 1, 31, 10, 12, 0);
            FixedScheduleCfg monthly = new FixedScheduleCfg { FrequencyType = FrequencyTypes.Monthly, DayOfMonth = 31, TimeOfDay = new TimeOfDay(10, 12, jan31) };
            Assert.Equal(new DateTime(2026, 2, 28, 10, 12, 0), monthly.CalculateNextTime(jan31));
        }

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

        // Day of Week and Time of Day Exclusions: after an Add the list shows each stored exclusion once.
        [Fact]
        public void ExclusionListShowsEachExclusionOnceAfterAnAdd()
        {
            DayTimeXCfg cfg = new DayTimeXCfg();
            cfg.Add(new DayTimeXItemCfg(DayOfWeek.Saturday), false);
            using (DayTimeXCfgCtrl ctrl = new DayTimeXCfgCtrl())
            using (Timer timer = new Timer { Interval = 100 })
            {
                ctrl.SetValue(cfg);
                timer.Tick += delegate
                {
                    foreach (DayTimeXItemCfgForm form in Application.OpenForms.OfType<DayTimeXItemCfgForm>().ToList())
                    {
                        form.Controls.OfType<CheckBox>().Single(c => c.Text == "Mon").Checked = true;
                        ((Button)form.AcceptButton).PerformClick();
                    }
                };
                timer.Start();
                typeof(DayTimeXCfgCtrl).GetMethod("btnAdd_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctrl, new object[] { ctrl, EventArgs.Empty });

                ListControl lst = (ListControl)typeof(DayTimeXCfgCtrl).GetField("lst", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctrl);
                Assert.Equal(2, cfg.Items.Count);
                Assert.Equal(2, lst.Items.Count);
            }
        }

        // A new service's sample templates (jobs 2 and 3): each scanning one has its type's default
        // schedule, the range schedules are named as the templates look them up ("Every 01 hours
        // (Range)") beside the fixed ones of the same period, and rescheduling passes them all.
        [Fact]
        public void NewService_SchedulesEverySampleTemplate()
        {
            using (new ServiceDataFolder())
            {
                Dats dats = new Dats();

                foreach (TemplateCfg t in dats.TemplatesDat.Items)
                    Assert.True(!t.BaseCfg.Scan || dats.SchedulesDat.GetItem(t.BaseCfg.SchedulesCfg.ScheduleId) != null, t.Name);
                Assert.Equal(ScheduleTypes.Range, dats.SchedulesDat.GetItem(ScheduleCfg.DEFAULT_HOURLY_RANGE_NAME).Type);
                Assert.Equal(ScheduleTypes.Range, dats.SchedulesDat.GetItem("Every 12 hours (Range)").Type);
                Assert.Equal(ScheduleTypes.Fixed, dats.SchedulesDat.GetItem("Every 12 hours").Type);
                ScheduleHelper.Reschedule(DateTime.Now, dats);
            }
        }

        // A schedule group's tree (listed when the group is deleted) holds the schedules of its
        // grandchild groups too.
        [Fact]
        public void ScheduleGroupTree_HoldsSchedulesOfNestedGroups()
        {
            using (new ServiceDataFolder())
            {
                Dats dats = new Dats();
                ScheduleGroupCfg top = new ScheduleGroupCfg(dats, "Top"), grandchild = top;
                dats.ScheduleGroupsDat.AddItem(top, false);
                for (int i = 0; i < 2; i++)
                    dats.ScheduleGroupsDat.AddItem(grandchild = new ScheduleGroupCfg(dats, "Sub", grandchild), false);
                ScheduleCfg schedule = new ScheduleCfg(dats) { Name = "Nested" };
                schedule.GroupAssignmentsCfg.MoveGroup(grandchild.Id);
                dats.SchedulesDat.SetItem(schedule, false);

                Assert.Equal(new[] { "Nested" }, top.GetAssignedScheduleTree().Select(c => c.Name));
            }
        }
    }
}
