/*
 * Holds a daily time window that can be switched on, kept as two "HH:mm" strings plus an enabled
 * flag, and answers whether the current local time falls inside it. The fields are read from and
 * written to a binary stream behind a version byte. The DateTime properties turn the strings into
 * times on today's date, using 08:00 and 17:00 when a string is empty. Setters mark the object
 * dirty only when the stored string really changes, and SerializeOut clears the new and dirty
 * flags.
 */
using System;
using System.IO;

using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logs;

namespace ServerManager.Lib.Schedules
{
    public class TimeExclusionCfg : BaseCfg
    {
        #region Variables
        /// <summary>
        /// Whether the window applies; when false, ExcludeCurrentDateTime is false, ToString is
        /// empty and Equals ignores the two times.
        /// </summary>
        bool xenabled;
        /// <summary>
        /// Begin and end in the "HH:mm" form that TimeOfDay.ToString produces; an empty string
        /// stands for the 08:00 or 17:00 default.
        /// </summary>
        string xbegin;
        string xend;
        #endregion

        #region Constructors
        public TimeExclusionCfg()
        {
            xbegin = string.Empty;
            xend = string.Empty;
        }
        public TimeExclusionCfg(bool xenabled, string xbegin, string xend)
        {
            this.xenabled = xenabled;
            this.xbegin = xbegin;
            this.xend = xend;
        }
        /// <summary>
        /// Reads the fields in the order SerializeOut writes them; a leading byte other than 1
        /// throws before anything else is read.
        /// </summary>
        public TimeExclusionCfg(BinaryReader br)
        {
            //Version 1
            if (br.ReadByte() != VERSION_1)
                throw new Exception("TimeExclusionCfg: Invalid version");

            //Load variables
            xenabled = br.ReadBoolean();
            xbegin = br.ReadString();
            xend = br.ReadString();
        }
        public TimeExclusionCfg(TimeExclusionCfg src)
            : base(src)
        {
            xenabled = src.ExcludeTimeRange;
            xbegin = src.ExcludeTimeBeginString;
            xend = src.ExcludeTimeEndString;
        }
        #endregion

        #region Version 1
        const byte VERSION_1 = 1;
        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(xenabled);
            bw.Write(xbegin);
            bw.Write(xend);

            // Once written, the object counts as saved: no longer new and with no unsaved changes.
            isNew = false;
            isDirty = false;
        }
        #endregion

        #region Properties
        public bool ExcludeTimeRange
        {
            get { return xenabled; }
            set
            {
                if (xenabled != value)
                {
                    xenabled = value;
                    isDirty = true;
                }
            }
        }

        public string ExcludeTimeBeginString
        {
            get { return xbegin; }
        }
        public DateTime ExcludeTimeBegin
        {
            get
            {
                // Rebuilt on each read from today's date, so the date moves on after midnight; an
                // empty string gives 08:00 today.
                DateTime now = DateTime.Now;
                DateTime def = new DateTime(now.Year, now.Month, now.Day, 8, 0, 0, 0);
                return new TimeOfDay(xbegin, def).dt;
            }
            set
            {
                // Only hours and minutes are kept, so 08:30:45 on any date is stored as "08:30";
                // setting the same minute again leaves isDirty untouched.
                string str = new TimeOfDay(value).ToString( );
                if (xbegin != str)
                {
                    xbegin = str;
                    isDirty = true;
                }
            }
        }

        public string ExcludeTimeEndString
        {
            get { return xend; }
        }
        public DateTime ExcludeTimeEnd
        {
            get
            {
                DateTime now = DateTime.Now;
                DateTime def = new DateTime(now.Year, now.Month, now.Day, 17, 0, 0, 0);
                return new TimeOfDay(xend, def).dt;
            }
            set
            {
                string str = new TimeOfDay(value).ToString();
                if (xend != str)
                {
                    xend = str;
                    isDirty = true;
                }
            }
        }
        public bool ExcludeCurrentDateTime
        {
            get
            {
                if (xenabled == false)
                    return false;

                DateTime begin = ExcludeTimeBegin;
                DateTime end = ExcludeTimeEnd;
                DateTime dt = DateTime.Now;

                // Both times are on today's date. With 08:00 to 17:00, 12:00 is excluded and 17:00
                // is not. With 22:00 to 06:00 the else branch excludes 23:00 and 03:00 but not
                // 12:00; equal times also land there and match every moment.
                if (begin.Ticks < end.Ticks)
                {
                    //exclude today during period of the day
                    if (dt.Ticks >= begin.Ticks && dt.Ticks < end.Ticks)
                        return true;
                }
                else
                {
                    //exclude today after 00:00 and then after the start
                    if (dt.Ticks >= begin.Ticks || dt.Ticks < end.Ticks)
                        return true;
                }
                return false;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Empty strings default to 08:00 for begin and 17:00 for end. An
        /// end earlier than the begin is moved to the next day: 22:00 and 06:00 give "Excluding
        /// 22:00 - 06:00" in the culture's short time format.
        /// </summary>
        public override string ToString()
        {
            if (xenabled)
            {
                //Get current date
                DateTime now = DateTime.Now;
                DateTime dt = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);

                //Get begin & end date
                TimeOfDay begin = new TimeOfDay(xbegin, dt.AddHours(8));
                // Both defaults are hours added to today's midnight; equal begin and end make this
                // method throw, which ExcludeCurrentDateTime does not do.
                TimeOfDay end = new TimeOfDay(xend, dt.AddHours(17));

                //Compare
                if (begin.dt.Ticks == end.dt.Ticks)
                    throw new Exception("Invalid exclusion time period. Start exclusion time can not be equal to stop exclusion time.");
                else if (begin.dt.Ticks > end.dt.Ticks)
                    end.dt = end.dt.AddDays(1);
                return string.Format("Excluding {0} - {1}", begin.dt.ToShortTimeString(), end.dt.ToShortTimeString());
            }
            return string.Empty;
        }
        public override bool Equals(object obj)
        {
            if (this == obj)
                return true;

            // Two enabled windows are equal only when both strings match exactly, so "8:00" and
            // "08:00" differ; two disabled windows match whatever their times.
            TimeExclusionCfg cfg = obj as TimeExclusionCfg;
            if (cfg == null)
                return false;

            if (cfg.ExcludeTimeRange != this.ExcludeTimeRange)
                return false;
            if (this.ExcludeTimeRange)
            {
                if (cfg.ExcludeTimeBeginString != this.ExcludeTimeBeginString)
                    return false;
                if (cfg.ExcludeTimeEndString != this.ExcludeTimeEndString)
                    return false;
            }

            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
