using System;
using System.IO;
using System.Linq;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logs.EventLogs.Entries;

namespace ServerManager.Lib.Views.EventLogs
{
    /// <summary>
    /// The entries of an event log view (or the selected ones), with the computers, logs, filter
    /// and time range they were read with, for emailing and exporting.
    /// </summary>
    public class EventLogViewerActionData : ActionData
    {
        public CBEventLogEntry[] Entries;

        public long FromTicks;
        public long ToTicks;

        public string Host;
        public string Log;
        public string Filter;
        public string Name;

        public EventLogViewerActionData(Dats dats)
            : base(dats)
        {
        }

        public override void Export(bool unicode, SaveOptions saveOptions, Txt txt)
        {
            using (StreamWriter sw = txt.GetStreamWriter(unicode, saveOptions))
            {
                // The header is written only into an empty stream, so appending adds entries only.
                if (sw.BaseStream.Length == 0)
                {
                    sw.WriteLine("Computer: " + this.Host);
                    sw.WriteLine("Log:      " + this.Log);
                    sw.WriteLine("Filter:   " + this.Filter);
                    sw.WriteLine();
                }

                if (this.Entries != null)
                {
                    foreach (CBEventLogEntry entry in Entries)
                    {
                        sw.WriteLine(entry.ToString());
                    }
                }
            }
        }

        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
            {
                // Whether a Count column exists is decided by the first entry alone.
                bool hasCount = Entries != null && Entries.Length > 0 && Entries[0].Count > 0;

                if (sw.BaseStream.Length == 0)
                {
                    sw.WriteLine("Computer," + CsvHelper.Escape(Host));
                    sw.WriteLine("Log," + CsvHelper.Escape(Log));
                    sw.WriteLine("Filter," + CsvHelper.Escape(this.Filter));
                    sw.WriteLine();
                    sw.WriteLine(hasCount
                        ? "Date,Time,Computer,Log,Type,Source,Category,Event,User,Message,Count"
                        : "Date,Time,Computer,Log,Type,Source,Category,Event,User,Message");
                }

                if (Entries == null)
                    return;

                foreach (CBEventLogEntry e in Entries.OrderBy(x => x.DateTime).ThenBy(x => x.Message))
                {
                    sw.Write(CsvHelper.Escape(e.DateTime.ToShortDateString()));
                    sw.Write("," + CsvHelper.Escape(e.DateTime.ToLongTimeString()));
                    sw.Write("," + CsvHelper.Escape(e.DisplayHost));
                    sw.Write("," + CsvHelper.Escape(e.Log));
                    sw.Write("," + e.Level);
                    sw.Write("," + CsvHelper.Escape(e.Source));
                    sw.Write("," + CsvHelper.Escape(e.Category));
                    sw.Write("," + e.EventId);
                    sw.Write("," + CsvHelper.Escape(e.User));
                    sw.Write("," + CsvHelper.Escape(e.Message));
                    if (hasCount)
                        sw.Write("," + e.Count);
                    sw.WriteLine();
                }
            }
        }

        public override void Export(Html html)
        {
            html.Export(this);
        }

        public override string ReplaceTags(string buf)
        {
            return ReplacementTag.ReplaceTags(this, buf, false);
        }
    }
}
