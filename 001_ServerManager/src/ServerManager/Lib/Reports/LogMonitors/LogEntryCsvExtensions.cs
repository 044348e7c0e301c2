using System.IO;
using ServerManager.Lib.Export;
using ServerManager.Lib.Logs.Syslogs.Entries;

namespace ServerManager.Lib.Reports.LogMonitors
{
    /// <summary>
    /// Writes a syslog entry as one CSV row of the syslog report export, whose header has a Host
    /// column that Csv.WriteEntry's syslog row lacks; Count is added last when showCount is set.
    /// Event log and text log rows are written by Csv.WriteEntry.
    /// </summary>
    public static class LogEntryCsvExtensions
    {
        /// <summary>Date, Time, Host, Priority, Facility, Message.</summary>
        public static void ToCsv(this SyslogEntry entry, TextWriter writer, bool showCount)
        {
            Write(writer, showCount, entry.Count, entry.DateTime.ToShortDateString(), entry.DateTime.ToLongTimeString(),
                CsvHelper.Escape(entry.Host), entry.Priority.ToString(), entry.Facility.ToString(), CsvHelper.Escape(entry.Message));
        }

        private static void Write(TextWriter writer, bool showCount, int count, params string[] fields)
        {
            string row = string.Join(",", fields);
            writer.WriteLine(showCount ? row + "," + count : row);
        }
    }
}
