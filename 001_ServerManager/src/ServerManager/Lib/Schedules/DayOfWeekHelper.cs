/*
 * Turns a set of day flags into a comma-separated list of abbreviated day names in the current
 * culture, always ordered Sunday through Saturday. Each name comes from formatting a real date
 * that falls on that weekday.
 */
using System;
using System.Text;
using System.Windows.Forms;


namespace ServerManager.Lib.Schedules
{
    public static class DayOfWeekHelper
    {
        public static string GetLocalizedDaysOfWeek(DaysOfWeek daysOfWeek)
        {
            // With no flags set, the builder stays empty and an empty string is returned.
            StringBuilder sb = new StringBuilder( );
            if ((daysOfWeek & DaysOfWeek.Sunday) == DaysOfWeek.Sunday)
                AppendDayOfWeek(sb, System.DayOfWeek.Sunday);
            if ((daysOfWeek & DaysOfWeek.Monday) == DaysOfWeek.Monday)
                AppendDayOfWeek(sb, System.DayOfWeek.Monday);
            if ((daysOfWeek & DaysOfWeek.Tuesday) == DaysOfWeek.Tuesday)
                AppendDayOfWeek(sb, System.DayOfWeek.Tuesday);
            if ((daysOfWeek & DaysOfWeek.Wednesday) == DaysOfWeek.Wednesday)
                AppendDayOfWeek(sb, System.DayOfWeek.Wednesday);
            if ((daysOfWeek & DaysOfWeek.Thursday) == DaysOfWeek.Thursday)
                AppendDayOfWeek(sb, System.DayOfWeek.Thursday);
            if ((daysOfWeek & DaysOfWeek.Friday) == DaysOfWeek.Friday)
                AppendDayOfWeek(sb, System.DayOfWeek.Friday);
            if ((daysOfWeek & DaysOfWeek.Saturday) == DaysOfWeek.Saturday)
                AppendDayOfWeek(sb, System.DayOfWeek.Saturday);
            return sb.ToString( );
        }
        private static void AppendDayOfWeek(StringBuilder strBldr, System.DayOfWeek dayOfWeek)
        {
            string str = GetLocalizedDayOfWeek(dayOfWeek);
            // Only the first name goes in bare; later ones get a leading ", " so Monday and Friday
            // come out as two names joined by a comma.
            if (strBldr.Length == 0)
                strBldr.Append(str);
            else
                strBldr.AppendFormat(", {0}", str);
        }

        public static string GetLocalizedDayOfWeek(System.DayOfWeek dayOfWeek)
        {
            DateTime now = DateTime.Now;
            // Steps back to this week's Sunday, then forward by the enum's index: on a Wednesday
            // (3), asking for Friday (5) moves back 3 days and on 5.
            now = now.AddDays(-(int)now.DayOfWeek);
            now = now.AddDays((int)dayOfWeek);
            return now.ToString("ddd");
 	    }
    }
}
