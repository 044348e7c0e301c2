/*
 * Reads a schedule record from a binary stream and answers questions about it. The schedule is a
 * query-style string of key=value pairs joined by '&', parsed once into a dictionary. The kind of
 * schedule is whichever known key is present, and the properties below parse its value each time
 * they are read. The exclusion windows after the string come in one of two forms: the legacy
 * layout, converted through DayTimeXCfg's constructors, or a DayTimeXCfg binary record.
 */
namespace SM.Schedule
{
    using SM.Cfg;
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class ScheduleCfg : BaseCfg
    {
        public static long DEFAULT_SECONDS = 30L;
        private string schedule;
        private DayTimeXCfg dayTimeXCfg;
        private Dictionary<string, string> kvpHash;
        private int frequency;
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;

        /// <summary>
        /// Assumes the legacy version 1 layout.
        /// </summary>
        public ScheduleCfg(BinaryReader br) : this(VERSION_1, br)
        {
        }

        /// <summary>
        /// The caller supplies the version; it is not read from the stream. Version 1 reads a
        /// time-range flag, begin and end strings and a day-of-week bitmask after the schedule
        /// string. Version 2 and later read a DayTimeXCfg record. Version 0 gets an empty exclusion
        /// list. The strings are read even when the flag is off, so the stream stays aligned.
        /// </summary>
        public ScheduleCfg(byte version, BinaryReader br)
        {
            this.schedule = br.ReadString();
            this.ParseSchedule(this.schedule);
            if (version == VERSION_1)
            {
                bool hasTimeRange = br.ReadBoolean();
                string beginString = br.ReadString();
                string endString = br.ReadString();
                CBDayOfWeek dayOfWeekExclusion = (CBDayOfWeek) br.ReadByte();
                // The whole-day windows from the mask are added first. Then, if the flag is set,
                // one begin–end window is added for each of the seven days.
                if (hasTimeRange)
                {
                    this.dayTimeXCfg = new DayTimeXCfg(dayOfWeekExclusion, beginString, endString);
                }
                else
                {
                    this.dayTimeXCfg = new DayTimeXCfg(dayOfWeekExclusion);
                }
            }
            else if (version >= VERSION_2)
            {
                this.dayTimeXCfg = new DayTimeXCfg(br);
            }
            else
            {
                this.dayTimeXCfg = new DayTimeXCfg();
            }
        }

        public string Value
        {
            get
            {
                return this.schedule;
            }
        }

        public DayTimeXCfg DayTimeXCfg
        {
            get
            {
                return this.dayTimeXCfg;
            }
        }

        public int Frequency
        {
            get
            {
                return this.frequency;
            }
        }

        public Dictionary<string, string> KvpHash
        {
            get
            {
                return this.kvpHash;
            }
        }

        public ScheduleType ScheduleType
        {
            get
            {
                // Keys are checked in this fixed order: seconds, minutes, hourly, daily, weekly,
                // monthly. A string with several type keys gets the first one found. If no known
                // key is present, this throws.
                if (this.kvpHash.ContainsKey("seconds"))
                {
                    return SM.Schedule.ScheduleType.seconds;
                }
                if (this.kvpHash.ContainsKey("minutes"))
                {
                    return SM.Schedule.ScheduleType.minutes;
                }
                if (this.kvpHash.ContainsKey("hourly"))
                {
                    return SM.Schedule.ScheduleType.hourly;
                }
                if (this.kvpHash.ContainsKey("daily"))
                {
                    return SM.Schedule.ScheduleType.daily;
                }
                if (this.kvpHash.ContainsKey("weekly"))
                {
                    return SM.Schedule.ScheduleType.weekly;
                }
                if (this.kvpHash.ContainsKey("monthly"))
                {
                    return SM.Schedule.ScheduleType.monthly;
                }
                throw new Exception("Invalid schedule");
            }
        }

        /// <summary>
        /// Returns -1 when freq is absent so the caller can pick a default. A non-numeric value
        /// makes Convert.ToInt32 throw.
        /// </summary>
        private int GetFrequency(ScheduleCfg s)
        {
            if (s.KvpHash.ContainsKey("freq"))
            {
                return Convert.ToInt32(s.KvpHash["freq"]);
            }
            return -1;
        }

        private void ParseSchedule(string schedule)
        {
            // Builds a new dictionary on each call. Splitting on '&' and then '=' means each pair
            // needs exactly one '='. A pair with none or two, or an empty schedule string, throws,
            // and a repeated key makes Dictionary.Add throw. For example, "hourly=15&freq=2" gives
            // the keys hourly and freq.
            this.kvpHash = new Dictionary<string, string>();
            foreach (string pair in schedule.Split(new char[] { '&' }))
            {
                string[] keyAndValue = pair.Split(new char[] { '=' });
                if (keyAndValue.Length != 2)
                {
                    throw new Exception("Invalid schedule");
                }
                this.kvpHash.Add(keyAndValue[0], keyAndValue[1]);
            }
            // Frequency is set only for hourly schedules, defaulting to 1 when freq is missing;
            // every other type leaves it at 0.
            if (this.kvpHash.ContainsKey("hourly"))
            {
                this.frequency = this.GetFrequency(this);
                if (this.frequency == -1)
                {
                    this.frequency = 1;
                }
            }
        }

        public int EveryXSeconds
        {
            get
            {
                // The value of the seconds key is the interval; the result is 0 when the key is
                // missing.
                if (this.kvpHash.ContainsKey("seconds"))
                {
                    return Convert.ToInt32(this.kvpHash["seconds"]);
                }
                return 0;
            }
        }

        public int EveryXMinutes
        {
            get
            {
                if (this.kvpHash.ContainsKey("minutes"))
                {
                    return Convert.ToInt32(this.kvpHash["minutes"]);
                }
                return 0;
            }
        }

        /// <summary>
        /// Reads freq directly, so unlike Frequency it gives 0, not 1, when freq is absent.
        /// </summary>
        public int EveryXHours
        {
            get
            {
                if (this.kvpHash.ContainsKey("freq"))
                {
                    return Convert.ToInt32(this.kvpHash["freq"]);
                }
                return 0;
            }
        }

        /// <summary>
        /// The hourly value is the minute past the hour: "hourly=15&amp;freq=2" gives 15 here and 2
        /// from EveryXHours.
        /// </summary>
        public int MinutesAfterTheHour
        {
            get
            {
                if (this.kvpHash.ContainsKey("hourly"))
                {
                    return Convert.ToInt32(this.kvpHash["hourly"]);
                }
                return 0;
            }
        }

        public ServerManager.Lib.Schedules.TimeOfDay TimeOfDay
        {
            get
            {
                ServerManager.Lib.Schedules.TimeOfDay timeOfDay;
                string[] dailyTime;
                int hour;
                int minute;
                // Daily values are H:MM, while weekly and monthly values are prefix@H:MM; each
                // time is paired with DateTime.Now. Seconds, minutes and hourly schedules throw.
                if (this.ScheduleType == SM.Schedule.ScheduleType.daily)
                {
                    dailyTime = this.kvpHash["daily"].Split(new char[] { ':' });
                    // A daily value without exactly one ':' falls back to 00:00 instead of
                    // throwing; weekly and monthly values throw in that case.
                    if (dailyTime.Length != 2)
                    {
                        return new ServerManager.Lib.Schedules.TimeOfDay(0, 0, DateTime.Now);
                    }
                    hour = Convert.ToInt32(dailyTime[0]);
                    minute = Convert.ToInt32(dailyTime[1]);
                    return new ServerManager.Lib.Schedules.TimeOfDay((byte) hour, (byte) minute, DateTime.Now);
                }
                if (this.ScheduleType == SM.Schedule.ScheduleType.weekly)
                {
                    // "Monday@14:30" splits into the day name and 14:30; only the time part is
                    // used here.
                    string[] weeklyParts = this.kvpHash["weekly"].Split(new char[] { '@' });
                    if (weeklyParts.Length != 2)
                    {
                        throw new Exception("Invalid schedule");
                    }
                    string[] weeklyTime = weeklyParts[1].Split(new char[] { ':' });
                    if (weeklyTime.Length != 2)
                    {
                        throw new Exception("Invalid schedule");
                    }
                    hour = Convert.ToInt32(weeklyTime[0]);
                    minute = Convert.ToInt32(weeklyTime[1]);
                    timeOfDay = new ServerManager.Lib.Schedules.TimeOfDay((byte) hour, (byte) minute, DateTime.Now);
                }
                else
                {
                    if (this.ScheduleType != SM.Schedule.ScheduleType.monthly)
                    {
                        throw new Exception("Invalid schedule");
                    }
                    string[] monthlyParts = this.kvpHash["monthly"].Split(new char[] { '@' });
                    if (monthlyParts.Length != 2)
                    {
                        throw new Exception("Invalid schedule");
                    }
                    string[] monthlyTime = monthlyParts[1].Split(new char[] { ':' });
                    if (monthlyTime.Length != 2)
                    {
                        throw new Exception("Invalid schedule");
                    }
                    hour = Convert.ToInt32(monthlyTime[0]);
                    minute = Convert.ToInt32(monthlyTime[1]);
                    timeOfDay = new ServerManager.Lib.Schedules.TimeOfDay((byte) hour, (byte) minute, DateTime.Now);
                }
                return timeOfDay;
            }
        }

        public DayOfWeek DayOfWeek
        {
            get
            {
                if (this.ScheduleType == SM.Schedule.ScheduleType.weekly)
                {
                    string[] parts = this.kvpHash["weekly"].Split(new char[] { '@' });
                    if (parts.Length != 2)
                    {
                        throw new Exception("Invalid schedule");
                    }
                    // Matches the English day names exactly and with case. Any other name, or a
                    // schedule that is not weekly, throws.
                    string dayName = parts[0];
                    if (dayName == "Sunday")
                    {
                        return DayOfWeek.Sunday;
                    }
                    if (dayName == "Monday")
                    {
                        return DayOfWeek.Monday;
                    }
                    if (dayName == "Tuesday")
                    {
                        return DayOfWeek.Tuesday;
                    }
                    if (dayName == "Wednesday")
                    {
                        return DayOfWeek.Wednesday;
                    }
                    if (dayName == "Thursday")
                    {
                        return DayOfWeek.Thursday;
                    }
                    if (dayName == "Friday")
                    {
                        return DayOfWeek.Friday;
                    }
                    if (dayName == "Saturday")
                    {
                        return DayOfWeek.Saturday;
                    }
                }
                throw new Exception("Invalid schedule");
            }
        }

        public byte DayOfMonth
        {
            get
            {
                if (this.ScheduleType == SM.Schedule.ScheduleType.monthly)
                {
                    // "15@02:00" gives day 15; the part after '@' is the time that TimeOfDay
                    // reads.
                    string[] parts = this.kvpHash["monthly"].Split(new char[] { '@' });
                    if (parts.Length != 2)
                    {
                        throw new Exception("Invalid schedule");
                    }
                    return (byte) Convert.ToInt32(parts[0]);
                }
                throw new Exception("Invalid schedule");
            }
        }
    }
}
