/*
 * Holds a text-log viewer's entries along with their computer, log and filter labels, and exports
 * them to text, CSV or HTML. The text and CSV exports write a header block only when the target
 * stream is empty. Writing to a stream that already has content therefore adds rows without
 * repeating the header. The HTML export hands this instance to the Html object.
 */
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logs.TextLogs.Entries;
using System;
using System.IO;

namespace ServerManager.Lib.Views.TextLogs
{
    public class TextLogViewerActionData : ActionData
    {
        public TextLogEntry[] Entries;

        public long FromTicks;
        public long ToTicks;

        public string Host;
        public string Log;
        public string Filter;
        public string Name;

        public TextLogViewerActionData(Dats dats)
            : base(dats)
        {

        }

        public override void Export(bool unicode, SaveOptions saveOptions, Txt txt)
        {
            using (StreamWriter sw = txt.GetStreamWriter(unicode, saveOptions))
            {
                // A stream that already has content gets entries only, with no second header.
                if(sw.BaseStream.Length == 0)
                {
                    sw.WriteLine("Computer: " + this.Host);
                    sw.WriteLine("Log:      " + this.Log);
                    sw.WriteLine("Filter:   " + this.Filter);
                    sw.WriteLine();
                }

                // Null entries produce a file with the header only.
                if(this.Entries != null)
                {
                    foreach(TextLogEntry entry in Entries)
                    {
                        sw.WriteLine(entry.ToString());
                    }
                }
            }
        }

        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            using(StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
            {
                // The first entry decides the column layout for every row. For example, if
                // Entries[0].Count is 3, a Count header is added and each row gets a Count column.
                // If it is 0, no row gets one. A null or empty array means no Count column.
                bool hasCount = Entries != null && Entries.Length > 0 && Entries[0].Count > 0;

                if(sw.BaseStream.Length == 0)
                {
                    sw.WriteLine("Computer," + CsvHelper.Escape(Host));
                    sw.WriteLine("Log," + CsvHelper.Escape(Log));
                    sw.WriteLine("Filter," + CsvHelper.Escape(this.Filter));
                    sw.WriteLine();
                    
                    if (!hasCount)
                        sw.WriteLine("Date,Time,Message");
                    else
                        sw.WriteLine("Date,Time,Message,Count");
                }

                // The header is still written above for a new file even when there are no entries.
                if (Entries == null)
                    return;

                // Rows keep the array order, as the text and HTML exports do: the real-time view's
                // are in the file's order, which their read times are not after Previous Page.
                foreach(TextLogEntry entry in Entries)
                {
                    WriteCsvEntry(sw, entry, hasCount);
                }
            }
        }

        void WriteCsvEntry(StreamWriter sw, TextLogEntry e, bool includeCount)
        {
            // The date and time follow the current culture's short-date and long-time formats.
            // They are escaped like the message.
            sw.Write(CsvHelper.Escape(e.DateTime.ToShortDateString()));
            sw.Write("," + CsvHelper.Escape(e.DateTime.ToLongTimeString()));
            sw.Write("," + CsvHelper.Escape(e.Message));

            // Count is a number, so it is written without escaping.
            if (includeCount)
                sw.Write("," + e.Count);

            sw.WriteLine();
        }

        public override void Export(Html html)
        {
            html.Export(this);
        }
    } 
}
