/*
 * Writes logs as comma-separated files. For action-driven export, a bool overrideData can replace
 * the unicode flag, and the work is then handed to ActionData along with this exporter. For a
 * repository log, the file is overwritten and starts with host and log lines, a blank line and a
 * column header row. Each entry then goes through the matching WriteEntry. Every text field passes
 * through CsvHelper.Escape, so commas, quotes and line breaks inside a value do not break the row
 * structure.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;

using ServerManager.Lib.Net;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;

namespace ServerManager.Lib.Export
{
	public class Csv : BaseExport
	{
        public Csv(string fileName, IStatus observer)
            : base(fileName, observer) { }

        /// <summary>
        /// A bool overrideData replaces the caller's unicode flag; any other value leaves the flag
        /// as passed. The actual writing is handed to actionData together with this exporter.
        /// </summary>
        public override void Export(bool unicode, SaveOptions saveOptions, ActionData actionData, object overrideData) {
            if (overrideData is bool)
                unicode = (bool)overrideData;

            actionData.Export(unicode, saveOptions, this);
        }

        #region IRepositoryEventLog

        /// <summary>
        /// Only the overrideData overloads are overridden here. A call through
        /// Export(IRepositoryLog) without overrideData therefore still reaches the base versions,
        /// which throw. The file is always overwritten, whatever SaveOptions the caller uses
        /// elsewhere.
        /// </summary>
        public override void Export(IRepositoryEventLog repLog, object overrideData) {
            bool unicode = false;
            if (overrideData is bool)
                unicode = (bool)overrideData;

            using (StreamWriter sw = GetStreamWriter(unicode, SaveOptions.OVERWRITE)) {
                sw.WriteLine("Computer," + repLog.Host);
                sw.WriteLine("Log," + repLog.Log);
                sw.WriteLine();

                // The column order here must match the field order in the event-log WriteEntry. No
                // count column is named because these exports pass includeCount=false.
                sw.WriteLine("Date,Time,Computer,Log,Type,Source,Category,Event,User,Message");

                // Open and Close bracket the GetNext loop, which ends when GetNext returns null.
                // Close runs in finally, so the log is released even if a write fails.
                repLog.Open();
                try {
                    for (CBEventLogEntry eEntry = repLog.GetNext(); eEntry != null; eEntry = repLog.GetNext())
                        WriteEntry(sw, eEntry, false);
                } finally {
                    repLog.Close();
                }
            }
        }

        #endregion

        #region IRepositorySyslog

        public override void Export(IRepositorySyslog repLog, object overrideData) {
            bool unicode = false;
            if (overrideData is bool)
                unicode = (bool)overrideData;

            using (StreamWriter sw = GetStreamWriter(unicode, SaveOptions.OVERWRITE)) {
                sw.WriteLine("Host," + repLog.Host);
                sw.WriteLine("Log,Syslog");
                sw.WriteLine();

                sw.WriteLine("Date,Time,Priority,Facility,Message");

                repLog.Open();
                try {
                    for (SyslogEntry eEntry = repLog.GetNext(); eEntry != null; eEntry = repLog.GetNext())
                        WriteEntry(sw, eEntry, false);
                } finally {
                    repLog.Close();
                }
            }
        }

        #endregion

        #region IRepositoryTextLog

        public override void Export(IRepositoryTextLog repLog, object overrideData) {
            bool unicode = false;
            if (overrideData is bool)
                unicode = (bool)overrideData;

            using (StreamWriter sw = GetStreamWriter(unicode, SaveOptions.OVERWRITE)) {
                sw.WriteLine("Computer," + repLog.Host);
                sw.WriteLine("Log," + repLog.FullName);
                sw.WriteLine();

                sw.WriteLine("Date,Time,Message");

                repLog.Open();
                try {
                    for (TextLogEntry tEntry = repLog.GetNext(); tEntry != null; tEntry = repLog.GetNext())
                        WriteEntry(sw, tEntry, false);
                } finally {
                    repLog.Close();
                }
            }
        }

        #endregion

        /// <summary>
        /// Writes one CSV row. When includeCount is set, an unescaped Count column is appended
        /// after Message.
        /// </summary>
        public void WriteEntry(StreamWriter sw, CBEventLogEntry e, bool includeCount) {
            sw.Write(CsvHelper.Escape(e.DateTime.ToShortDateString()));
            sw.Write("," + CsvHelper.Escape(e.DateTime.ToLongTimeString()));
            sw.Write("," + CsvHelper.Escape(e.Host));
            sw.Write("," + CsvHelper.Escape(e.Log));
            sw.Write("," + CsvHelper.Escape(e.Level.ToString()));
            sw.Write("," + CsvHelper.Escape(e.Source));
            sw.Write("," + CsvHelper.Escape(e.Category));
            // An EventId of 0 or less is passed as null, which Escape turns into an empty field.
            sw.Write("," + CsvHelper.Escape((e.EventId > 0) ? e.EventId.ToString() : null));
            sw.Write("," + CsvHelper.Escape(e.User));
            sw.Write("," + CsvHelper.Escape(e.Message));
            if (includeCount)
                sw.Write("," + e.Count);
            sw.WriteLine();
        }

        public void WriteEntry(StreamWriter sw, SyslogEntry e, bool includeCount) {
            sw.Write(CsvHelper.Escape(e.DateTime.ToShortDateString()));
            sw.Write("," + CsvHelper.Escape(e.DateTime.ToLongTimeString()));
            sw.Write("," + CsvHelper.Escape(e.Priority.ToString()));
            sw.Write("," + CsvHelper.Escape(e.Facility.ToString()));
            sw.Write("," + CsvHelper.Escape(e.Message));
            if (includeCount)
                sw.Write("," + e.Count);
            sw.WriteLine();
        }

        public void WriteEntry(StreamWriter sw, TextLogEntry e, bool includeCount) {
            sw.Write(CsvHelper.Escape(e.DateTime.ToShortDateString()));
            sw.Write("," + CsvHelper.Escape(e.DateTime.ToLongTimeString()));
            sw.Write("," + CsvHelper.Escape(e.Message));
            if (includeCount)
                sw.Write("," + e.Count);
            sw.WriteLine();
        }
    }

    public static class CsvHelper
    {
        /// <summary>
        /// Returns an empty field for null input. For example, the input a,"b" followed by CRLF
        /// loses the CRLF, has its quotes doubled to a,""b"", and is then wrapped in quotes because
        /// it contains a comma. Tabs become four spaces.
        /// </summary>
        public static string Escape(string val) {
            if (val == null)
                return ("");

            // Trailing line breaks are removed first, so they cannot force the field to be quoted.
            while (val.EndsWith("\r\n"))
                val = val.Remove(val.Length - 2, 2);

            if (val.Contains("\t"))
                val = val.Replace("\t", "    ");

            // The order matters here: CRLF is collapsed before lone CR is converted, otherwise
            // each CRLF would turn into two LF characters.
            if (val.Contains("\r\n"))
                val = val.Replace("\r\n", "\n");

            if (val.Contains("\r"))
                val = val.Replace("\r", "\n");

            if (val.Contains("\""))
                val = val.Replace("\"", "\"\"");

            // Quotes were already doubled above, so wrapping the value gives a valid quoted field.
            // Leading or trailing spaces also force quoting so that readers keep them.
            if (val.Contains(",") || val.Contains("\"") || val.Contains("\n") || val.StartsWith(" ") || val.EndsWith(" "))
                val = "\"" + val + "\"";

            return (val);
        }
    }
}
