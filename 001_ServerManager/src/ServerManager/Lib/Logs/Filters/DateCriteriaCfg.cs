/*
 * Holds a date filter criterion: a named range, an optional lower bound (after) and upper bound
 * (before), and an hour count for the last-X-hours range. Setting Value picks which bounds are in
 * use and recomputes both bounds from the current time through UpdateTimes. IsMatch and
 * ContinueReading then compare entry times against those bounds. The settings are read from and
 * written to a binary stream in one fixed field order, and the property setters track changes
 * through isDirty. DateTimeRangeItems maps each range to its display label and back.
 */
using System;
using System.IO;

using ServerManager.Lib.Cfgs;
using ServerManager.Lib.DateTimeRange;
using ServerManager.Lib.Logs.Entries;

namespace ServerManager.Lib.Logs.Filters
{
    public class DateCriteriaCfg : BaseCfg
    {    
        /// <summary>
        /// Selected range; it drives both the bound flags in the Value setter and the computation
        /// in UpdateTimes.
        /// </summary>
        private DateTimeRanges value;

        /// <summary>
        /// Used only by the LAST_X_HOURS range; defaults to 12.
        /// </summary>
        private ushort lastXHours;

        /// <summary>
        /// Flags saying whether each bound is in use; the Value setter sets them for every named
        /// range and leaves them as they are for CUSTOM.
        /// </summary>
        private bool useAfter;
        private bool useBefore;
        /// <summary>
        /// Lower and upper bound, compared by ticks and both inclusive in IsMatch.
        /// </summary>
        private DateTime after;
        private DateTime before;


        /// <summary>
        /// Defaults to LAST_7_DAYS without going through the Value setter, so both flags stay
        /// false, UpdateTimes is not called and the bounds are set directly below.
        /// </summary>
        public DateCriteriaCfg()
        {
            this.value = DateTimeRanges.LAST_7_DAYS;          
            this.lastXHours = 12;

            // Subtracting seven days plus the current time of day lands on midnight seven days
            // ago, and adding eight days then gives midnight at the start of tomorrow. Example:
            // now Wednesday 14:30 gives after = last week's Wednesday 00:00 and before = Thursday
            // 00:00.
            var date = DateTime.Now;
            TimeSpan span = new TimeSpan(7, date.Hour, date.Minute, date.Second, date.Millisecond);
            date = date.Subtract(span);
            this.after = date;

            span = new TimeSpan(8, 0, 0, 0, 0);
            date = date.Add(span);
            this.before = date;
        }

        /// <summary>
        /// Reads the fields in the order SerializeOut writes them: the range as one byte, the hour
        /// count as UInt16, then for each bound its flag followed by its ticks as Int64, 21 bytes
        /// in all.
        /// </summary>
        public DateCriteriaCfg(BinaryReader br)
        {
            byte v1;
            
            v1 = br.ReadByte();
            this.value = (DateTimeRanges)v1;

            this.lastXHours = br.ReadUInt16();

            this.useAfter = br.ReadBoolean();
            this.after = new DateTime(br.ReadInt64());

            this.useBefore = br.ReadBoolean();
            this.before = new DateTime(br.ReadInt64());
        }

        /// <summary>
        /// Copies every setting from another instance through its properties, without recomputing
        /// the bounds.
        /// </summary>
        public DateCriteriaCfg(DateCriteriaCfg cfg)
        {
            this.value      = cfg.Value;

            this.lastXHours = cfg.LastXHours;

            this.useAfter   = cfg.UseAfter; 
            this.after      = cfg.After;

            this.useBefore  = cfg.UseBefore;
            this.before     = cfg.Before;
        }


        public DateTimeRanges Value
        {
            get
            {
                return this.value;
            }
            set
            {
                // Assigning any value, even the current one, recomputes the bounds from
                // DateTime.Now and marks the object dirty.
                this.value = value;

                switch (this.value)
                {
                    // IGNORE and LAST_X_HOURS turn both flags off, ranges that run up to now use
                    // only the lower bound, closed past periods use both, and CUSTOM keeps the
                    // flags as they are.
                    case DateTimeRanges.IGNORE:
                    case DateTimeRanges.LAST_X_HOURS:
                        this.useAfter = false;
                        this.useBefore = false;
                        break;
                    case DateTimeRanges.LAST_7_DAYS:
                    case DateTimeRanges.LAST_30_DAYS:
                    case DateTimeRanges.LAST_90_DAYS:
                    case DateTimeRanges.TODAY:
                    case DateTimeRanges.THIS_WEEK:
                    case DateTimeRanges.THIS_MONTH:
                    case DateTimeRanges.THIS_YEAR:
                        this.useAfter = true;
                        this.useBefore = false;
                        break;
                    case DateTimeRanges.YESTERDAY:
                    case DateTimeRanges.LAST_WEEK:
                    case DateTimeRanges.LAST_MONTH:
                    case DateTimeRanges.LAST_YEAR:
                        this.useAfter = true;
                        this.useBefore = true;
                        break;
                    case DateTimeRanges.CUSTOM:
                        break;
                }
                UpdateTimes(DateTime.Now);

                this.isDirty = true;
            }
        }

        /// <summary>
        /// This and the following setters mark the object dirty only when the new value differs
        /// from the stored one.
        /// </summary>
        public ushort LastXHours
        {
            get
            {
                return this.lastXHours;
            }
            set
            {
                if (this.lastXHours != value)
                {
                    this.lastXHours = value;
                    this.isDirty = true;
                }
            }
        }

        public bool UseAfter
        {
            get
            {
                return this.useAfter;
            }
            set
            {
                if (this.useAfter != value)
                {
                    this.useAfter = value;
                    this.isDirty = true;   
                }
            }
        }

        public bool UseBefore
        {
            get
            {
                return this.useBefore;
            }
            set
            {
                if (this.useBefore != value)
                {
                    this.useBefore = value;
                    this.isDirty = true;
                }
            }
        }

        public DateTime After
        {
            get
            {
                return this.after;
            }
            set
            {
                if (this.after != value)
                {
                    this.after = value;
                    this.isDirty = true;
                }
            }
        }

        public DateTime Before
        {
            get
            {
                return this.before;
            }
            set
            {
                if (this.before != value)
                {
                    this.before = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// For LAST_X_HOURS this shows the date and time of before, then of after. Otherwise it
        /// shows a single date when both bounds fall on the same short date, or else the two dates
        /// joined by a dash, before first.
        /// </summary>
        public string DateRange
        {
            get
            {
                if (this.value == DateTimeRanges.LAST_X_HOURS)
                {
                    return String.Format("{0} {1} - {2} {3}", before.ToShortDateString(), before.ToShortTimeString(), after.ToShortDateString(), after.ToShortTimeString());
                }
                else if (String.Compare(before.ToShortDateString(), after.ToShortDateString(), true) == 0)
                {
                    return before.ToShortDateString();
                }

                return before.ToShortDateString() + " - " + after.ToShortDateString();
            }
        }

        /// <summary>
        /// Uses the fixed yyyyMMdd pattern instead of the short date format; when both bounds fall
        /// on the same day, one date is returned.
        /// </summary>
        public string DateRangeI18N
        {
            get
            {
                if (String.Compare(before.ToString("yyyyMMdd"), after.ToString("yyyyMMdd"), true) == 0)
                {
                    return before.ToString("yyyyMMdd");
                }

                return before.ToString("yyyyMMdd") + " - " + after.ToString("yyyyMMdd");
            }
        }

        /// <summary>
        /// Only CUSTOM can fail here: it needs at least one bound turned on.
        /// </summary>
        public override void ValidateConfiguration()
        {
            if (value == DateTimeRanges.CUSTOM && useAfter == false && useBefore == false)
            {
                throw new Exception("Please specify a custom date/time range.");
            }
        }

        /// <summary>
        /// Writes the layout the BinaryReader constructor reads, then clears isNew and isDirty so a
        /// saved object counts as unchanged.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write((byte)this.value);
            
            bw.Write(this.lastXHours);

            bw.Write(this.useAfter);
            bw.Write(this.after.Ticks);
            
            bw.Write(this.useBefore);
            bw.Write(this.before.Ticks);

            this.isNew = false;
            this.isDirty = false;
        }

        /// <summary>
        /// Recomputes after and before for the current range relative to dt. cur is midnight at the
        /// start of the day after dt and is the upper edge for ranges that run up to now.
        /// </summary>
        public void UpdateTimes(DateTime dt)
        {
            var cur = new DateTime(dt.Year, dt.Month, dt.Day);
            cur = cur.AddDays(1);

            switch (this.value)
            {
                // Example with dt a Wednesday at 14:30: cur is Thursday 00:00, after is the
                // previous Thursday 00:00, and before ends as Wednesday 23:59:59.999 after the
                // final step.
                case DateTimeRanges.LAST_7_DAYS:
                    this.after = cur.AddDays(-7);
                    this.before = cur;
            		break;
                case DateTimeRanges.LAST_30_DAYS:
                    this.after = cur.AddDays(-30);
                    this.before = cur;
                    break;
                case DateTimeRanges.LAST_90_DAYS:
                    this.after = cur.AddDays(-90);
                    this.before = cur;
                    break;
                case DateTimeRanges.TODAY:
                    this.after = new DateTime(dt.Year, dt.Month, dt.Day);
                    this.before = cur;
                    break;
                case DateTimeRanges.YESTERDAY:
                    dt = new DateTime(dt.Year, dt.Month, dt.Day);
                    this.after = dt.AddDays(-1);
                    this.before = dt;
                    break;
                // DayOfWeek counts from Sunday as 0, so subtracting it goes back to Sunday
                // midnight; a Wednesday (3) goes back three days.
                case DateTimeRanges.THIS_WEEK:
                {
                    dt = new DateTime(dt.Year, dt.Month, dt.Day);
                    int day = (int) dt.DayOfWeek;
                    dt = dt.AddDays(-day);

                    this.after = dt;
                    this.before = cur;
                    break;
                }
                // before is this week's Sunday midnight and after is the Sunday before it, so
                // after the final step the range runs from last week's Sunday 00:00 to Saturday
                // 23:59:59.999.
                case DateTimeRanges.LAST_WEEK:
                {
                    dt = new DateTime(dt.Year, dt.Month, dt.Day);
                    int day = (int) dt.DayOfWeek;
                    dt = dt.AddDays(-day);

                    this.before = dt;
                    this.after = dt.AddDays(-7);
                    break;
                }
                case DateTimeRanges.THIS_MONTH:
                    dt = new DateTime(dt.Year, dt.Month, dt.Day);
                    // AddDays(1 - Day) goes back to the 1st of the month; on day 15 it moves back
                    // 14 days.
                    dt = dt.AddDays(1 - dt.Day);

                    this.after = dt;
                    this.before = cur;
                    break;
                // after is the 1st of the previous month and before the 1st of this month;
                // AddMonths carries January back to December of the previous year.
                case DateTimeRanges.LAST_MONTH:
                    dt = new DateTime(dt.Year, dt.Month, 1);
                    this.after = dt.AddMonths(-1);
                    this.before = dt;
                    break;
                case DateTimeRanges.THIS_YEAR:
                    this.after = new DateTime(dt.Year, 1, 1);
                    this.before = cur;
                    break;
                case DateTimeRanges.LAST_YEAR:
                    dt = new DateTime(dt.Year, 1, 1);
                    this.after = dt.AddYears(-1);
                    this.before = dt;
                    break;
                // The lower bound is dt minus the hour count and is not rounded to midnight: 12
                // hours before 14:30 is 02:30 the same day. The upper bound is the end of today.
                case DateTimeRanges.LAST_X_HOURS:
                    this.after = dt.AddHours(-lastXHours);
                    this.before = cur;
                    break;
                case DateTimeRanges.IGNORE:
                    // new DateTime() is DateTime.MinValue, so this lower bound excludes nothing.
                    after = new DateTime();
                    this.before = cur;
                    break;
            }

            // Moving before back one millisecond turns a midnight boundary into the last moment of
            // the previous day, so an entry stamped exactly at that midnight fails IsMatch.
            this.before = this.before.AddMilliseconds(-1);
        }

        /// <summary>
        /// Returns true while the entry is not older than the lower bound, whatever UseAfter holds.
        /// </summary>
        public bool ContinueReading(BaseEntry entry)
        {
            return this.after.Ticks <= entry.DateTime.Ticks;
        }

        /// <summary>
        /// Both bounds are inclusive and are compared by ticks directly against the stored after
        /// and before values; the UseAfter and UseBefore flags are not consulted.
        /// </summary>
        public bool IsMatch(BaseEntry entry)
        {
            if (this.after.Ticks > entry.DateTime.Ticks)
            {
                return false;
            }
            else if (this.before.Ticks < entry.DateTime.Ticks)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Display labels for each range, with lookups between a label and its enum value.
    /// </summary>
    public static class DateTimeRangeItems
    {
        public const string IGNORE = "Ignore";
        public const string LAST_7_DAYS = "Within the last 7 days ";
        public const string LAST_30_DAYS = "Within the last 30 days ";
        public const string LAST_90_DAYS = "Within the last 90 days";
        public const string TODAY = "Today";
        public const string YESTERDAY = "Yesterday";
        public const string THIS_WEEK = "This week";
        public const string LAST_WEEK = "Last week";
        public const string THIS_MONTH = "This month";
        public const string LAST_MONTH = "Last month";
        public const string THIS_YEAR = "Year to date";
        public const string LAST_YEAR = "Last year";
        public const string LAST_X_HOURS = "Last X hours";
        public const string CUSTOM = "Custom";

        /// <summary>
        /// Matching uses exact, case-sensitive string equality, so a label must match including the
        /// trailing space in the 7-day and 30-day labels; an unknown or null label gives IGNORE.
        /// </summary>
        public static DateTimeRanges GetDateTimeRange(string val)
        {
            if (val == IGNORE)
            {
                return DateTimeRanges.IGNORE;
            }
            else if (val == LAST_7_DAYS)
            {
                return DateTimeRanges.LAST_7_DAYS;
            }
            else if (val == LAST_30_DAYS)
            {
                return DateTimeRanges.LAST_30_DAYS;
            }
            else if (val == LAST_90_DAYS)
            {
                return DateTimeRanges.LAST_90_DAYS;
            }
            else if (val == TODAY)
            {
                return DateTimeRanges.TODAY;
            }
            else if (val == YESTERDAY)
            {
                return DateTimeRanges.YESTERDAY;
            }
            else if (val == THIS_WEEK)
            {
                return DateTimeRanges.THIS_WEEK;
            }
            else if (val == LAST_WEEK)
            {
                return DateTimeRanges.LAST_WEEK;
            }
            else if (val == THIS_MONTH)
            {
                return DateTimeRanges.THIS_MONTH;
            }
            else if (val == LAST_MONTH)
            {
                return DateTimeRanges.LAST_MONTH;
            }
            else if (val == THIS_YEAR)
            {
                return DateTimeRanges.THIS_YEAR;
            }
            else if (val == LAST_YEAR)
            {
                return DateTimeRanges.LAST_YEAR;
            }
            else if (val == LAST_X_HOURS)
            {
                return DateTimeRanges.LAST_X_HOURS;
            }
            else if (val == CUSTOM)
            {
                return DateTimeRanges.CUSTOM;
            }
            return DateTimeRanges.IGNORE;
        }

        /// <summary>
        /// Any enum value without its own case falls back to the IGNORE label.
        /// </summary>
        public static string GetDateTimeRangeItem(DateTimeRanges val)
        {
            switch(val)
            {
                case DateTimeRanges.IGNORE:
                    return IGNORE;
                case DateTimeRanges.LAST_7_DAYS:
                    return LAST_7_DAYS;
                case DateTimeRanges.LAST_30_DAYS:
                    return LAST_30_DAYS;
                case DateTimeRanges.LAST_90_DAYS:
                    return LAST_90_DAYS;
                case DateTimeRanges.TODAY:
                    return TODAY;
                case DateTimeRanges.YESTERDAY:
                    return YESTERDAY;
                case DateTimeRanges.THIS_WEEK:
                    return THIS_WEEK;
                case DateTimeRanges.LAST_WEEK:
                    return LAST_WEEK;
                case DateTimeRanges.THIS_MONTH:
                    return THIS_MONTH;
                case DateTimeRanges.LAST_MONTH:
                    return LAST_MONTH;
                case DateTimeRanges.THIS_YEAR:
                    return THIS_YEAR;
                case DateTimeRanges.LAST_YEAR:
                    return LAST_YEAR;
                case DateTimeRanges.LAST_X_HOURS:
                    return LAST_X_HOURS;
                case DateTimeRanges.CUSTOM:
                    return CUSTOM;
                default:
                    return IGNORE;
            }
        }

        /// <summary>
        /// All fourteen labels, in the order the constants are declared.
        /// </summary>
        public static string[] Items = new string[]
                                           {
                                                IGNORE,
                                                LAST_7_DAYS,
                                                LAST_30_DAYS,
                                                LAST_90_DAYS,
                                                TODAY,
                                                YESTERDAY,
                                                THIS_WEEK,
                                                LAST_WEEK,
                                                THIS_MONTH,
                                                LAST_MONTH,
                                                THIS_YEAR,
                                                LAST_YEAR,
                                                LAST_X_HOURS,
                                                CUSTOM
                                           };
    }
}
