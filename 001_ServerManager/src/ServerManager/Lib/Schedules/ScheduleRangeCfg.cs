using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Schedules
{
    /// <summary>
    /// A schedule that runs every X minutes, every X hours, daily or weekly, and spreads the host
    /// and template pairs it runs over that interval so they do not all start at once. Times that
    /// fall in an exclusion (DayTimeXCfg) move on to the first time after it. Written as a version
    /// byte, the frequency type, every X minutes, every X hours and the exclusions.
    /// </summary>
    [Serializable]
    public class ScheduleRangeCfg : BaseCfg
    {
        private const byte VERSION_1 = 1;
        private static readonly long MAX_EXCLUSION_TICKS = 7 * TimeSpan.TicksPerDay;

        [NonSerialized]
        private Dats dats;

        private FrequencyTypes frequencyType;
        private byte everyXMinutes;
        private byte everyXHours;
        private DayTimeXCfg dayTimeXCfg;

        public ScheduleRangeCfg(Dats dats)
        {
            this.dats = dats;
            frequencyType = FrequencyTypes.Minutes;
            everyXMinutes = 5;
            everyXHours = 1;
            dayTimeXCfg = new DayTimeXCfg();
            isNew = true;
            isDirty = true;
        }

        public ScheduleRangeCfg(Dats dats, ScheduleRangeCfg cfg) : base(cfg)
        {
            this.dats = dats;
            frequencyType = cfg.frequencyType;
            everyXMinutes = cfg.everyXMinutes;
            everyXHours = cfg.everyXHours;
            dayTimeXCfg = new DayTimeXCfg(cfg.dayTimeXCfg);
        }

        public ScheduleRangeCfg(Dats dats, BinaryReader br)
        {
            this.dats = dats;
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("ScheduleRangeCfg: Invalid version");
            }
            frequencyType = (FrequencyTypes)br.ReadByte();
            everyXMinutes = br.ReadByte();
            everyXHours = br.ReadByte();
            dayTimeXCfg = new DayTimeXCfg(br);
        }

        /// <summary>
        /// The older products' minute, hourly and weekly schedules.
        /// </summary>
        public ScheduleRangeCfg(Dats dats, SM.Schedule.ScheduleCfg legacyCfg) : this(dats)
        {
            switch (legacyCfg.ScheduleType)
            {
                case SM.Schedule.ScheduleType.minutes:
                    frequencyType = FrequencyTypes.Minutes;
                    everyXMinutes = (byte)Math.Max(1, Math.Min(byte.MaxValue, legacyCfg.EveryXMinutes));
                    break;
                case SM.Schedule.ScheduleType.weekly:
                    frequencyType = FrequencyTypes.Weekly;
                    break;
                default:
                    frequencyType = FrequencyTypes.Hourly;
                    everyXHours = (byte)Math.Max(1, Math.Min(byte.MaxValue, legacyCfg.EveryXHours));
                    break;
            }
            if (legacyCfg.DayTimeXCfg != null)
            {
                dayTimeXCfg = new DayTimeXCfg(legacyCfg.DayTimeXCfg);
            }
        }

        public FrequencyTypes FrequencyType
        {
            get { return frequencyType; }
            set { if (frequencyType != value) { frequencyType = value; isDirty = true; } }
        }

        public byte EveryXMinutes
        {
            get { return everyXMinutes; }
            set { if (everyXMinutes != value) { everyXMinutes = value; isDirty = true; } }
        }

        public byte EveryXHours
        {
            get { return everyXHours; }
            set { if (everyXHours != value) { everyXHours = value; isDirty = true; } }
        }

        public DayTimeXCfg DayTimeXCfg
        {
            get { return dayTimeXCfg; }
            set { dayTimeXCfg = value; isDirty = true; }
        }

        public override bool IsDirty
        {
            get { return isDirty || dayTimeXCfg.IsDirty; }
            set { isDirty = value; }
        }

        /// <summary>
        /// The time between two runs of one host and template pair.
        /// </summary>
        public TimeSpan Interval
        {
            get
            {
                switch (frequencyType)
                {
                    case FrequencyTypes.Minutes:
                        return TimeSpan.FromMinutes(everyXMinutes);
                    case FrequencyTypes.Hourly:
                        return TimeSpan.FromHours(everyXHours);
                    case FrequencyTypes.Weekly:
                        return TimeSpan.FromDays(7);
                    default:
                        return TimeSpan.FromDays(1);
                }
            }
        }

        /// <summary>
        /// Sets the next run of each pair: one interval after its last run, or now when that is
        /// past. Pairs that never ran start spread evenly over the first interval.
        /// </summary>
        public void ReSchedule(DateTime baseTime, List<HostTemplateContainer> containers)
        {
            long slot = containers.Count == 0 ? 0 : Interval.Ticks / containers.Count;
            for (int i = 0; i < containers.Count; i++)
            {
                HostTemplateContainer container = containers[i];
                BaseMonitorStateDat stateDat = TemplateFactory.GetState(container.HostCfg, container.TemplateCfg);

                DateTime nextDT;
                if (stateDat.LastTimeExecutedDT == DateTime.MinValue)
                {
                    nextDT = new DateTime(baseTime.Ticks + slot * i);
                }
                else
                {
                    nextDT = stateDat.LastTimeExecutedDT + Interval;
                    if (nextDT < baseTime)
                    {
                        nextDT = baseTime;
                    }
                }
                nextDT = SkipExclusions(nextDT);

                if (stateDat.NextTimeExecute != nextDT.Ticks)
                {
                    stateDat.SetNextTime(nextDT);
                    if (Logger.LogDebug)
                    {
                        Logger.Log(Priority.Debug, String.Format("ScheduleRangeCfg {0} ({1})  Next Time: {2}",
                            container.TemplateCfg.Name, container.HostCfg.Host, nextDT));
                    }
                }
            }
        }

        /// <summary>
        /// The same for auto configurators, spread over the interval in list order.
        /// </summary>
        public void ReSchedule(DateTime baseTime, List<AutoConfigCfg> cfgs)
        {
            long slot = cfgs.Count == 0 ? 0 : Interval.Ticks / cfgs.Count;
            for (int i = 0; i < cfgs.Count; i++)
            {
                AutoConfigStateDat stateDat = SystemStatus.GetState(cfgs[i]);
                DateTime nextDT = NextTime(baseTime, stateDat.LastTimeExecutedDT, slot * i);
                if (stateDat.NextTimeExecute != nextDT.Ticks)
                {
                    stateDat.SetNextTime(nextDT);
                }
            }
        }

        /// <summary>
        /// The same for reports, spread over the interval in list order.
        /// </summary>
        public void ReSchedule(DateTime baseTime, List<ReportCfg> cfgs)
        {
            long slot = cfgs.Count == 0 ? 0 : Interval.Ticks / cfgs.Count;
            for (int i = 0; i < cfgs.Count; i++)
            {
                ReportStateDat stateDat = SystemStatus.GetState(cfgs[i]);
                DateTime nextDT = NextTime(baseTime, stateDat.LastTimeExecutedDT, slot * i);
                if (stateDat.NextTimeExecute != nextDT.Ticks)
                {
                    stateDat.SetNextTime(nextDT);
                }
            }
        }

        /// <summary>
        /// One interval after the last run (now when that is past), or baseTime plus offset for
        /// what never ran; exclusions skipped.
        /// </summary>
        private DateTime NextTime(DateTime baseTime, DateTime lastExecuted, long offset)
        {
            DateTime nextDT;
            if (lastExecuted == DateTime.MinValue)
            {
                nextDT = new DateTime(baseTime.Ticks + offset);
            }
            else
            {
                nextDT = lastExecuted + Interval;
                if (nextDT < baseTime)
                {
                    nextDT = baseTime;
                }
            }
            return SkipExclusions(nextDT);
        }

        /// <summary>
        /// The fixed schedule that repeats at this range's frequency, for the checks that need an
        /// interval between two runs.
        /// </summary>
        public FixedScheduleCfg GetFixedScheduleCfg()
        {
            FixedScheduleCfg cfg = new FixedScheduleCfg();
            cfg.FrequencyType = frequencyType;
            cfg.EveryXMinutes = everyXMinutes;
            cfg.EveryXHours = everyXHours;
            return cfg;
        }

        /// <summary>
        /// The run after one that started at startTime: one interval later, exclusions skipped.
        /// </summary>
        public DateTime CalculateNextTime(DateTime startTime)
        {
            return SkipExclusions(startTime + Interval);
        }

        /// <summary>
        /// The first minute at or after dt that no exclusion contains (at most a week on).
        /// </summary>
        public DateTime SkipExclusions(DateTime dt)
        {
            DateTime limit = dt.AddTicks(MAX_EXCLUSION_TICKS);
            while (dayTimeXCfg.Contains(dt) && dt < limit)
            {
                dt = dt.AddMinutes(1);
            }
            return dt;
        }

        public override void ValidateConfiguration()
        {
            if (frequencyType == FrequencyTypes.Minutes && everyXMinutes == 0)
            {
                throw new Exception("Please specify every how many minutes the schedule runs.");
            }
            if (frequencyType == FrequencyTypes.Hourly && everyXHours == 0)
            {
                throw new Exception("Please specify every how many hours the schedule runs.");
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write((byte)frequencyType);
            bw.Write(everyXMinutes);
            bw.Write(everyXHours);
            dayTimeXCfg.SerializeOut(bw);
            isNew = false;
            isDirty = false;
        }

        public override bool Equals(object obj)
        {
            ScheduleRangeCfg cfg = obj as ScheduleRangeCfg;
            return cfg != null && cfg.frequencyType == frequencyType && cfg.everyXMinutes == everyXMinutes &&
                cfg.everyXHours == everyXHours && dayTimeXCfg.Equals(cfg.dayTimeXCfg);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            switch (frequencyType)
            {
                case FrequencyTypes.Minutes:
                    return String.Format("Every {0:00} minutes (Range)", everyXMinutes);
                case FrequencyTypes.Hourly:
                    return String.Format("Every {0:00} hours (Range)", everyXHours);
                case FrequencyTypes.Weekly:
                    return "Weekly";
                default:
                    return "Daily";
            }
        }
    }
}
