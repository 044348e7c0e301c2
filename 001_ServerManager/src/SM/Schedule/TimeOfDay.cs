/*
 * Wraps a DateTime whose hour and minute are what matter, parsing and printing them as H:MM
 * strings.
 */
namespace SM.Schedule
{
    using System;

    public class TimeOfDay
    {
        public DateTime dt;

        public TimeOfDay(DateTime dt)
        {
            this.dt = dt;
        }

        /// <summary>
        /// Places an H:MM string on dt's date. A null or empty string keeps dt unchanged. A string
        /// without exactly one ':' throws, and out-of-range numbers make the DateTime constructor
        /// throw.
        /// </summary>
        public TimeOfDay(string str, DateTime dt)
        {
            if (string.IsNullOrEmpty(str))
            {
                this.dt = dt;
            }
            else
            {
                string[] parts = str.Split(new char[] { ':' });
                if (parts.Length != 2)
                {
                    throw new Exception("Invalid time of day.");
                }
                int hour = Convert.ToInt32(parts[0]);
                int minute = Convert.ToInt32(parts[1]);
                this.dt = new DateTime(dt.Year, dt.Month, dt.Day, hour, minute, 0);
            }
        }

        public TimeOfDay(byte hour, byte minute, DateTime dt)
        {
            this.dt = new DateTime(dt.Year, dt.Month, dt.Day, hour, minute, 0);
        }

        /// <summary>
        /// Uses today's date, so an empty string gives the current time.
        /// </summary>
        public TimeOfDay(string str) : this(str, DateTime.Now)
        {
        }

        public byte Hour
        {
            get
            {
                return (byte) this.dt.Hour;
            }
        }

        public byte Minute
        {
            get
            {
                return (byte) this.dt.Minute;
            }
        }

        /// <summary>
        /// The hour is unpadded and the minute is padded to two digits, for example 14:05.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}:{1:0#}", this.dt.Hour, this.dt.Minute);
        }
    }
}
