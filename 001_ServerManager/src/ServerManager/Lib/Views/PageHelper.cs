/*
 * Works out which page of a day-based list holds a given date, when each page covers pageSize days
 * counted back from today.
 */
using System;

using System.Drawing.PieChart;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Views
{
    public static class PageHelper
    {
        /// <summary>
        /// A zero-tick date (the DateTime default) and any date from today onward both map to page
        /// 1. pageSize must not be zero, or DivRem throws.
        /// </summary>
        public static int GetInitialPage(DateTime initialDate, int pageSize)
        {
            if (initialDate.Ticks == 0)
            {
                return 1;
            }
            var now = DateTime.Now;
            // Uses today's date at midnight so the time of day does not affect the day count.
            var nowDate = new DateTime(now.Year, now.Month, now.Day);
            var diff = nowDate.Ticks - initialDate.Ticks;
            if (diff <= 0)
            {
                return 1;
            }
            var span = new TimeSpan(diff);
            int reminder;
            int daysAgo = (int)span.TotalDays;
            // Whole days ago are truncated, then divided by pageSize. For example, 10 days ago
            // with pageSize 7 gives 1 + 1 = page 2, and 6 days ago gives page 1.
            return 1 + Math.DivRem(daysAgo, pageSize, out reminder);
        }


    }
}
