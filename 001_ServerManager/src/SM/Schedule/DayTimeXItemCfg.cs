/*
 * Describes one exclusion window in a repeating week, running from a begin day, hour and minute to
 * an end day, hour and minute. An end at or before the begin wraps past Saturday into the next
 * week. BeginDateTime and EndDateTime place the window in the current Sunday-based week, and
 * Contains, IsMatch and ToString all work from that placement. ExclusionTicks gives the window's
 * length within the week, while ExclusionTicksToday and AvailableTicksToday look only at hours and
 * minutes. Equality and hashing compare all six fields by value.
 */
namespace SM.Schedule
{
    using SM.Cfg;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Threading;

    public class DayTimeXItemCfg
    {
        private const byte VERSION_1 = 1;
        private DayOfWeek beginDay;
        private byte beginHour;
        private byte beginMinute;
        /// <summary>
        /// 864,000,000,000 ticks of 100 ns, which is 24 hours.
        /// </summary>
        public static long TICKS_PER_DAY = 0xc92a69c000L;
        public static long TICKS_PER_WEEK = (7L * TICKS_PER_DAY);
        private DayOfWeek endDay;
        private byte endHour;
        private byte endMinute;
        /// <summary>
        /// Every constructor replaces this with the current culture's short time pattern, so
        /// BeginString and EndString follow the culture that was current when the item was created.
        /// </summary>
        private string DATE_TIME_FORMAT = "dddd @ h:mm tt";

        /// <summary>
        /// The default is a whole-day window for Sunday: Sunday 00:00 to Monday 00:00.
        /// </summary>
        public DayTimeXItemCfg()
        {
            this.SetDateTimeFormat();
            this.beginDay = DayOfWeek.Sunday;
            this.endDay = DayOfWeek.Monday;
        }

        /// <summary>
        /// Reads a version byte that must be 1, then six bytes in this order: begin day, hour,
        /// minute, then end day, hour, minute.
        /// </summary>
        public DayTimeXItemCfg(BinaryReader br)
        {
            this.SetDateTimeFormat();
            if (br.ReadByte() != VERSION_1)
            {
                throw new Exception("DayTimeXItemCfg: Invalid version");
            }
            this.beginDay = (DayOfWeek) br.ReadByte();
            this.beginHour = br.ReadByte();
            this.beginMinute = br.ReadByte();
            this.endDay = (DayOfWeek) br.ReadByte();
            this.endHour = br.ReadByte();
            this.endMinute = br.ReadByte();
        }

        public DayTimeXItemCfg(DayTimeXItemCfg cfg)
        {
            this.SetDateTimeFormat();
            this.beginDay = cfg.BeginDay;
            this.beginHour = cfg.BeginHour;
            this.beginMinute = cfg.BeginMinute;
            this.endDay = cfg.EndDay;
            this.endHour = cfg.EndHour;
            this.endMinute = cfg.EndMinute;
        }

        public DayTimeXItemCfg(DayOfWeek dayOfWeek)
        {
            this.SetDateTimeFormat();
            this.ExcludeDay(dayOfWeek);
        }

        /// <summary>
        /// Only the weekday, hour and minute of each DateTime are kept; dates, seconds and
        /// milliseconds are dropped.
        /// </summary>
        public DayTimeXItemCfg(DateTime beginDT, DateTime endDT)
        {
            this.SetDateTimeFormat();
            this.beginDay = beginDT.DayOfWeek;
            this.beginHour = (byte) beginDT.Hour;
            this.beginMinute = (byte) beginDT.Minute;
            this.endDay = endDT.DayOfWeek;
            this.endHour = (byte) endDT.Hour;
            this.endMinute = (byte) endDT.Minute;
        }

        private void SetDateTimeFormat()
        {
            DateTimeFormatInfo dateTimeFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat;
            DATE_TIME_FORMAT = "dddd @ " + dateTimeFormat.ShortTimePattern;
        }

        public DayOfWeek BeginDay
        {
            get
            {
                return this.beginDay;
            }
            set
            {
                if (this.beginDay != value)
                {
                    this.beginDay = value;
                }
            }
        }

        public byte BeginHour
        {
            get
            {
                return this.beginHour;
            }
            set
            {
                if (this.beginHour != value)
                {
                    this.beginHour = value;
                }
            }
        }

        public byte BeginMinute
        {
            get
            {
                return this.beginMinute;
            }
            set
            {
                if (this.beginMinute != value)
                {
                    this.beginMinute = value;
                }
            }
        }

        public string BeginString
        {
            get
            {
                return this.BeginDateTime.ToString(DATE_TIME_FORMAT);
            }
        }

        public DateTime BeginDateTime
        {
            get
            {
                // Moves back to the Sunday of the current week, builds that date at
                // beginHour:beginMinute, then adds beginDay days. For example, on a Wednesday a
                // Friday 22:00 begin lands two days ahead at 22:00.
                DateTime now = DateTime.Now;
                now = now.AddDays(-((int) now.DayOfWeek));
                return new DateTime(now.Year, now.Month, now.Day, this.beginHour, this.beginMinute, 0).AddDays((double) this.beginDay);
            }
        }

        public DayOfWeek EndDay
        {
            get
            {
                return this.endDay;
            }
            set
            {
                if (this.endDay != value)
                {
                    this.endDay = value;
                }
            }
        }

        public byte EndHour
        {
            get
            {
                return this.endHour;
            }
            set
            {
                if (this.endHour != value)
                {
                    this.endHour = value;
                }
            }
        }

        public byte EndMinute
        {
            get
            {
                return this.endMinute;
            }
            set
            {
                if (this.endMinute != value)
                {
                    this.endMinute = value;
                }
            }
        }

        public string EndString
        {
            get
            {
                return this.EndDateTime.ToString(DATE_TIME_FORMAT);
            }
        }

        public DateTime EndDateTime
        {
            get
            {
                DateTime now = DateTime.Now;
                now = now.AddDays(-((int) now.DayOfWeek));
                return new DateTime(now.Year, now.Month, now.Day, this.endHour, this.endMinute, 0).AddDays((double) this.endDay);
            }
        }

        /// <summary>
        /// True only for a midnight-to-midnight span of exactly one day, including Saturday to
        /// Sunday.
        /// </summary>
        public bool IsDayExclusion
        {
            get
            {
                if (((((this.beginHour == 0) && (this.beginMinute == 0)) && (this.endHour == 0)) && (this.endMinute == 0)) && (((this.endDay - this.beginDay) == 1) || ((this.endDay == DayOfWeek.Sunday) && (this.beginDay == DayOfWeek.Saturday))))
                {
                    return true;
                }
                return false;
            }
        }

        public bool Contains(DateTime dt)
        {
            // Both ends are placed in the current Sunday-based week. When begin is not after end,
            // dt matches if it falls in this week's window or in the same window one week later;
            // each check includes the begin and excludes the end.
            DateTime beginDateTime = this.BeginDateTime;
            DateTime endDateTime = this.EndDateTime;
            if (beginDateTime.Ticks <= endDateTime.Ticks)
            {
                if ((dt.Ticks >= beginDateTime.Ticks) && (dt.Ticks < endDateTime.Ticks))
                {
                    return true;
                }
                beginDateTime = beginDateTime.AddDays(7.0);
                endDateTime = endDateTime.AddDays(7.0);
                return ((dt.Ticks >= beginDateTime.Ticks) && (dt.Ticks < endDateTime.Ticks));
            }
            // Here the window wraps past Saturday, so this week's end comes before its begin.
            // Anything earlier than that end counts as inside; otherwise dt must lie between begin
            // and the end moved a week forward. For example, Saturday 22:00–Sunday 06:00 contains
            // this Sunday 03:00 and this Saturday 23:00.
            if (dt.Ticks < endDateTime.Ticks)
            {
                return true;
            }
            endDateTime = endDateTime.AddDays(7.0);
            return ((dt.Ticks >= beginDateTime.Ticks) && (dt.Ticks < endDateTime.Ticks));
        }

        public bool IsMatch(DateTime dt)
        {
            // For a past dt, adds whole weeks so that dt lands within the next seven days after
            // now, then tests it with Contains. For example, a dt ten days ago gives span.Days 10
            // and weeks 2, so dt moves 14 days forward to four days ahead. Only the weekday and
            // time matter after this shift.
            DateTime now = DateTime.Now;
            TimeSpan span = new TimeSpan(now.Ticks - dt.Ticks);
            int weeks = 1 + (span.Days / 7);
            dt = dt.AddDays(7 * weeks);
            return this.Contains(dt);
        }

        public void ExcludeDay(DayOfWeek dayOfWeek)
        {
            // Midnight to midnight of the next day, with Saturday wrapping to Sunday; this is
            // exactly the shape IsDayExclusion recognizes.
            this.beginDay = dayOfWeek;
            this.beginHour = 0;
            this.beginMinute = 0;
            this.endDay = (dayOfWeek == DayOfWeek.Saturday) ? DayOfWeek.Sunday : (dayOfWeek + 1);
            this.endHour = 0;
            this.endMinute = 0;
        }

        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }
            DayTimeXItemCfg cfg = obj as DayTimeXItemCfg;
            if (cfg == null)
            {
                return false;
            }
            if (this.beginDay != cfg.BeginDay)
            {
                return false;
            }
            if (this.beginHour != cfg.BeginHour)
            {
                return false;
            }
            if (this.beginMinute != cfg.BeginMinute)
            {
                return false;
            }
            if (this.endDay != cfg.EndDay)
            {
                return false;
            }
            if (this.endHour != cfg.EndHour)
            {
                return false;
            }
            if (this.endMinute != cfg.EndMinute)
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // XOR of the same six fields Equals compares, so equal items hash alike.
            return ((((((this.beginDay.GetHashCode() ^ this.beginHour.GetHashCode()) ^ this.beginMinute.GetHashCode()) ^ this.endDay.GetHashCode()) ^ this.endHour.GetHashCode()) ^ this.endMinute.GetHashCode()));
        }

        public override string ToString()
        {
            // A whole-day window shows just its day name; any other window shows both ends in the
            // culture's format.
            if (this.IsDayExclusion)
            {
                return this.beginDay.ToString();
            }
            return string.Format("{0} - {1}", this.BeginString, this.EndString);
        }

        public long ExclusionTicks
        {
            get
            {
                // Length within a week. On one day with begin before end, it is the plain
                // difference. On one day with end at or before begin, the window wraps a full
                // week: the rest of the begin day, six whole days, then the end time. So Monday
                // 10:00 to Monday 08:00 gives 14 h + 6 days + 8 h.
                if (this.beginDay == this.endDay)
                {
                    if ((this.beginHour < this.endHour) || ((this.beginHour == this.endHour) && (this.beginMinute < this.endMinute)))
                    {
                        return (this.EndTS.Ticks - this.BeginTS.Ticks);
                    }
                    return ((((TICKS_PER_DAY - this.BeginTS.Ticks) + (6L * TICKS_PER_DAY)) + this.EndTS.Ticks));
                }
                // Across different days: the rest of the begin day, the whole days in between,
                // then the end time. Friday 22:00 to Monday 06:00 has three nights, giving 2 h + 2
                // days + 6 h.
                return ((((TICKS_PER_DAY - this.BeginTS.Ticks) + ((this.NumberOfNights - 1L) * TICKS_PER_DAY)) + this.EndTS.Ticks));
            }
        }

        private TimeSpan BeginTS
        {
            get
            {
                return new TimeSpan(this.beginHour, this.beginMinute, 0);
            }
        }

        private TimeSpan EndTS
        {
            get
            {
                return new TimeSpan(this.endHour, this.endMinute, 0);
            }
        }

        /// <summary>
        /// Counts the midnights crossed going forward from the begin day to the end day, wrapping
        /// past Saturday: Friday (5) to Monday (1) is 7 − 5 + 1 = 3. On the same day it is 0 when
        /// begin is earlier in the day and 7 otherwise.
        /// </summary>
        private int NumberOfNights
        {
            get
            {
                if (this.beginDay < this.endDay)
                {
                    return (this.endDay - this.beginDay);
                }
                if (this.beginDay == this.endDay)
                {
                    if ((this.beginHour < this.endHour) || ((this.beginHour == this.endHour) && (this.beginMinute < this.endMinute)))
                    {
                        return 0;
                    }
                    return 7;
                }
                return ((7 - (int) this.beginDay) + (int) this.endDay);
            }
        }

        public long ExclusionTicksToday
        {
            get
            {
                // Ignores the days. If begin is earlier in the day, the result is the plain
                // difference; otherwise the span wraps midnight. So 22:00–06:00 gives 2 h + 6 h =
                // 8 h, and equal times give a full 24 h.
                if ((this.beginHour < this.endHour) || ((this.beginHour == this.endHour) && (this.beginMinute < this.endMinute)))
                {
                    return (this.EndTS.Ticks - this.BeginTS.Ticks);
                }
                return ((TICKS_PER_DAY - this.BeginTS.Ticks) + this.EndTS.Ticks);
            }
        }

        public long AvailableTicksToday
        {
            get
            {
                // The rest of a 24-hour day: 16 h for the 22:00–06:00 example, and 0 when begin
                // and end are equal.
                return (TICKS_PER_DAY - this.ExclusionTicksToday);
            }
        }
    }
}
