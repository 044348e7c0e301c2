/*
 * Wraps one backup run's result as action data for alerts and exports. The constructor takes the
 * result's overall state and short message into the base fields, and Message renders the long text
 * report from the result. The two Export overloads either write CSV rows or hand the data to the
 * HTML exporter.
 */
using System;
using System.IO;

using System.Management;
using System.Management.Instrumentation;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup
{
    public class EventLogBackupActionData : MonitorActionData
    {
        public EventLogBackupResult Result;

        public EventLogBackupActionData(HostTemplateContainer container, EventLogBackupResult result) :
            base(container)
        {
            this.Result = result;
            // The overall state and short text are taken from the result here; the CSV export's
            // no-item row uses shortMessage.
            MonitorState = result.MonitorState;
            shortMessage = result.Message;
        }

        public override string Message
        {
            get
            {
                return Result.LongMessage(Container);
            }
        }

        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            DateTime now = DateTime.Now;
            // This is checked before the writer is opened, so the header decision reflects whether
            // the file existed before this export.
            bool fileExists = File.Exists(csv.FileName);

            using (StreamWriter wtr = csv.GetStreamWriter(unicode, saveOptions))
            {
                // The header is written for a new file or for any mode other than APPEND, so
                // appending to an existing file adds only data rows.
                if (!fileExists || saveOptions != SaveOptions.APPEND)
                {
                    wtr.WriteLine("Date,Time,Status,Host,Template,Message,Log");
                }

                // With no items, a single summary row is written from the overall state and short
                // message; it has six fields, leaving the Log column empty.
                if (Result.Items.Count == 0)
                {
                    wtr.WriteLine(string.Format("{0},{1},{2},{3},{4},{5}",
                        CsvHelper.Escape(now.ToShortDateString()),
                        CsvHelper.Escape(now.ToShortTimeString()),
                        MonitorState.ToString(),
                        CsvHelper.Escape(Container.HostCfg.Host),
                        CsvHelper.Escape(Container.TemplateCfg.Name),
                        CsvHelper.Escape(shortMessage)));
                    return;
                }

                // Otherwise there is one row per log, with that log's own state and message and
                // its key in the Log column; every row shares the timestamp taken at the start of
                // the export.
                foreach (EventLogBackupResultItem itemResult in Result.Items)
                {
                    wtr.WriteLine(string.Format("{0},{1},{2},{3},{4},{5},{6}",
                       CsvHelper.Escape(now.ToShortDateString()),
                       CsvHelper.Escape(now.ToShortTimeString()),
                       itemResult.MonitorState.ToString(),
                       CsvHelper.Escape(Container.HostCfg.Host),
                       CsvHelper.Escape(Container.TemplateCfg.Name),
                       CsvHelper.Escape(itemResult.Message),
                       CsvHelper.Escape(itemResult.Key)));
                }
            }
        }

        public override string ReplaceTags(string buf)
        {
            TextMessageParser parser = new TextMessageParser(buf);
            return parser.ReplaceTags(this);
        }
        public override void Export(Html html)
        {
            html.Export(this);
        }
    }
}
