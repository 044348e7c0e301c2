/*
 * Wraps a DateTime of which only the hour and minute count: ToString writes them as "HH:mm" and
 * Equals compares only them. Constructors place an hour and minute on a given date or today, or
 * parse an "H:M" string, falling back to a given DateTime when the string is empty.
 */
using System;

namespace ServerManager.Lib.Schedules
{
    [Serializable]
    public class TimeOfDay
    {
        #region Variables
        /// <summary>
        /// Public and mutable; TimeExclusionCfg.ToString moves it a day forward in place.
        /// </summary>
        public DateTime dt;
        #endregion

        #region Constructors
        public TimeOfDay()
        {
            DateTime now = DateTime.Now;
            dt = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
        }
        public TimeOfDay(DateTime dt)
        {
            this.dt = dt;
        }
        public TimeOfDay(String str, DateTime dt)
        {
            // Null or empty keeps the fallback as given, time included, whereas a parsed string
            // takes only the date from dt.
            if (string.IsNullOrEmpty( str ))
            {
                this.dt = dt;
                return;
            }

            string[] parts = str.Split(':');
            if (parts.Length != 2)
                throw new Exception("Invalid time of day.");

            // For "7:05" this gives 7 and 5, so the result is 07:05:00 on dt's date; non-numeric
            // parts, an hour above 23 or a minute above 59 throw.
            int hour = Convert.ToInt32(parts[0]);
            int min = Convert.ToInt32(parts[1]);

            this.dt = new DateTime(dt.Year, dt.Month, dt.Day, hour, min, 0);
        }
        public TimeOfDay(byte hour, byte minute, DateTime dt)
        {
            this.dt = new DateTime(dt.Year, dt.Month, dt.Day, hour, minute, 0);
        }
        public TimeOfDay(byte hour, byte minute)
        {
            dt = DateTime.Now;
            dt = new DateTime(dt.Year, dt.Month, dt.Day, hour, minute, 0);
        }
        public TimeOfDay(String str)
            : this(str, DateTime.Now)
        {
        }
        #endregion

        #region Properties
        public byte Hour
        {
            get { return (byte)dt.Hour; }
        }
        public byte Minute
        {
            get { return (byte)dt.Minute; }
        }
        #endregion

        #region Methods
        public override string ToString()
        {
            return dt.ToString("HH:mm");
        }
        public override bool Equals(object obj)
        {
            if (obj == this)
                return true;

            TimeOfDay tod = obj as TimeOfDay;
            if (tod == null)
                return false;

            // Date and seconds are ignored, so 07:05 today equals 07:05 on any other day.
            if (this.Hour != tod.Hour)
                return false;
            if (this.Minute != tod.Minute)
                return false;

            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
