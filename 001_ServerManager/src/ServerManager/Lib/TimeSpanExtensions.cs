using System;
using System.Collections.Generic;

namespace ServerManager.Lib
{
    /// <summary>
    /// Writes a time span in words, largest unit first, leaving out the units that are zero:
    /// 1 day 2 hours 0 minutes 5 seconds reads "1 day 2 hours 5 seconds"; below one second the
    /// milliseconds are written ("250 ms"), and a zero span reads "0 ms".
    /// </summary>
    public static class TimeSpanExtensions
    {
        public static string ToDetailString(this TimeSpan ts)
        {
            if (ts < TimeSpan.Zero) ts = ts.Negate();
            List<string> parts = new List<string>();
            Add(parts, ts.Days, "day");
            Add(parts, ts.Hours, "hour");
            Add(parts, ts.Minutes, "minute");
            Add(parts, ts.Seconds, "second");
            if (parts.Count == 0)
                parts.Add(string.Format("{0} ms", ts.Milliseconds));
            return string.Join(" ", parts.ToArray());
        }

        private static void Add(List<string> parts, int value, string unit)
        {
            if (value > 0)
                parts.Add(string.Format("{0} {1}{2}", value, unit, value == 1 ? "" : "s"));
        }
    }
}
