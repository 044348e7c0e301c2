/*
 * Stores a single daily time range to exclude: an enabled flag plus begin and end times kept as
 * H:MM strings. It writes its fields in the same order it reads them, converts between the strings
 * and today's DateTimes, and tests whether the current moment lies in the range, including ranges
 * that run past midnight. Setters raise IsDirty only when a value actually changes, and nothing
 * here clears it.
 */
namespace SM.Schedule
{
    using System;
    using System.IO;

    public class TimeExclusion
    {
        private bool xenabled;
        private string xbegin;
        private string xend;
        private bool isDirty;

        /// <summary>
        /// Disabled, with empty strings; the DateTime getters then fall back to 08:00 and 17:00
        /// today.
        /// </summary>
        public TimeExclusion()
        {
            this.xbegin = string.Empty;
            this.xend = string.Empty;
        }

        public TimeExclusion(bool xenabled, string xbegin, string xend)
        {
            this.xenabled = xenabled;
            this.xbegin = xbegin;
            this.xend = xend;
        }

        /// <summary>
        /// Reads a bool and then two strings, the same order SerializeOut writes them.
        /// </summary>
        public TimeExclusion(BinaryReader br)
        {
            this.xenabled = br.ReadBoolean();
            this.xbegin = br.ReadString();
            this.xend = br.ReadString();
        }

        public TimeExclusion(TimeExclusion src)
        {
            this.xenabled = src.ExcludeTimeRange;
            this.xbegin = src.ExcludeTimeBeginString;
            this.xend = src.ExcludeTimeEndString;
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(this.xenabled);
            bw.Write(this.xbegin);
            bw.Write(this.xend);
        }

        public bool IsDirty
        {
            get
            {
                return this.isDirty;
            }
            set
            {
                this.isDirty = value;
            }
        }

        public bool ExcludeTimeRange
        {
            get
            {
                return this.xenabled;
            }
            set
            {
                if (this.xenabled != value)
                {
                    this.xenabled = value;
                    this.isDirty = true;
                }
            }
        }

        public string ExcludeTimeBeginString
        {
            get
            {
                return this.xbegin;
            }
        }

        public DateTime ExcludeTimeBegin
        {
            get
            {
                // An empty begin string yields 08:00 today; otherwise the H:MM string is placed on
                // today's date.
                DateTime now = DateTime.Now;
                DateTime dt = new DateTime(now.Year, now.Month, now.Day, 8, 0, 0, 0);
                return new TimeOfDay(this.xbegin, dt).dt;
            }
            set
            {
                // Only the hour and minute of value are kept, formatted as H:MM. A change in
                // seconds or date alone therefore leaves the object clean.
                string formatted = new TimeOfDay(value).ToString();
                if (this.xbegin != formatted)
                {
                    this.xbegin = formatted;
                    this.isDirty = true;
                }
            }
        }

        public string ExcludeTimeEndString
        {
            get
            {
                return this.xend;
            }
        }

        public DateTime ExcludeTimeEnd
        {
            get
            {
                DateTime now = DateTime.Now;
                // Works like the begin getter, with 17:00 as the fallback for an empty string.
                DateTime dt = new DateTime(now.Year, now.Month, now.Day, 0x11, 0, 0, 0);
                return new TimeOfDay(this.xend, dt).dt;
            }
            set
            {
                string formatted = new TimeOfDay(value).ToString();
                if (this.xend != formatted)
                {
                    this.xend = formatted;
                    this.isDirty = true;
                }
            }
        }

        public bool ExcludeCurrentDateTime
        {
            get
            {
                if (!this.xenabled)
                {
                    return false;
                }
                DateTime excludeTimeBegin = this.ExcludeTimeBegin;
                DateTime excludeTimeEnd = this.ExcludeTimeEnd;
                DateTime now = DateTime.Now;
                // Begin before end is an ordinary same-day range that includes begin and excludes
                // end. Otherwise the range wraps midnight, so 22:00–06:00 matches from 22:00
                // onward and before 06:00. Equal begin and end also take this branch and match at
                // every time.
                if (excludeTimeBegin.Ticks < excludeTimeEnd.Ticks)
                {
                    if ((now.Ticks >= excludeTimeBegin.Ticks) && (now.Ticks < excludeTimeEnd.Ticks))
                    {
                        return true;
                    }
                }
                else if ((now.Ticks >= excludeTimeBegin.Ticks) || (now.Ticks < excludeTimeEnd.Ticks))
                {
                    return true;
                }
                return false;
            }
        }

        public override string ToString()
        {
            if (this.xenabled)
            {
                DateTime now = DateTime.Now;
                now = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0, 0);
                TimeOfDay beginTime = new TimeOfDay(this.xbegin, now.AddHours(8.0));
                TimeOfDay endTime = new TimeOfDay(this.xend, now.AddHours(17.0));
                // Equal begin and end throw here instead of producing text.
                if (beginTime.dt.Ticks == endTime.dt.Ticks)
                {
                    throw new Exception("Invalid exclusion time period. Start exclusion time can not be equal to stop exclusion time.");
                }
                if (beginTime.dt.Ticks > endTime.dt.Ticks)
                {
                    endTime.dt = endTime.dt.AddDays(1.0);
                }
                return string.Format("Excluding {0} - {1}", beginTime.dt.ToShortTimeString(), endTime.dt.ToShortTimeString());
            }
            // A disabled exclusion gives an empty string.
            return string.Empty;
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            TimeExclusion exclusion = obj as TimeExclusion;
            if (exclusion == null)
            {
                return false;
            }
            if (exclusion.ExcludeTimeRange != this.ExcludeTimeRange)
            {
                return false;
            }
            // While disabled, the strings are ignored, so two disabled exclusions with different
            // times are equal.
            if (this.ExcludeTimeRange)
            {
                if (exclusion.ExcludeTimeBeginString != this.ExcludeTimeBeginString)
                {
                    return false;
                }
                if (exclusion.ExcludeTimeEndString != this.ExcludeTimeEndString)
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
