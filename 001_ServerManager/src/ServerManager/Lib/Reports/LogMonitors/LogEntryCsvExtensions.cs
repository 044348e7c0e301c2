using System.IO;
using ServerManager.Lib.Export;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;

namespace ServerManager.Lib.Reports.LogMonitors
{
    /// <summary>
    /// Writes a log entry as one CSV row of a report export, in the column order of the export's
    /// header; Count is added last when showCount is set.
    /// </summary>
    public static class LogEntryCsvExtensions
    {
        /// <summary>Date, Time, Computer, Log, Type, Source, Category, Event, User, Message.</summary>
        public static void ToCsv(this CBEventLogEntry entry, TextWriter writer, bool showCount)
        {
            Write(writer, showCount, entry.Count, entry.DateTime.ToShortDateString(), entry.DateTime.ToLongTimeString(),
                CsvHelper.Escape(entry.Host), CsvHelper.Escape(entry.Log), entry.Level.ToString(), CsvHelper.Escape(entry.Source),
                CsvHelper.Escape(entry.Category), entry.EventId.ToString(), CsvHelper.Escape(entry.User), CsvHelper.Escape(entry.Message));
        }

        /// <summary>Date, Time, Host, Priority, Facility, Message.</summary>
        public static void ToCsv(this SyslogEntry entry, TextWriter writer, bool showCount)
        {
            Write(writer, showCount, entry.Count, entry.DateTime.ToShortDateString(), entry.DateTime.ToLongTimeString(),
                CsvHelper.Escape(entry.Host), entry.Priority.ToString(), entry.Facility.ToString(), CsvHelper.Escape(entry.Message));
        }

        /// <summary>Date, Time, Message.</summary>
        public static void ToCsv(this TextLogEntry entry, TextWriter writer, bool showCount)
        {
            Write(writer, showCount, entry.Count, entry.DateTime.ToShortDateString(), entry.DateTime.ToLongTimeString(),
                CsvHelper.Escape(entry.Message));
        }

        private static void Write(TextWriter writer, bool showCount, int count, params string[] fields)
        {
            string row = string.Join(",", fields);
            writer.WriteLine(showCount ? row + "," + count : row);
        }
    }
}
