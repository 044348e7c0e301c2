/*
 * Wraps a directory cleaner result as a monitor action that supplies its alert text, its tag
 * replacement and its CSV and HTML exports. The constructor copies the result's overall state and
 * short message into the base action fields. Message rebuilds the long report from the result on
 * each read, using the host and template in the container. The CSV export writes one row per
 * cleaned directory, or a single summary row when the result has no directories.
 */
using System;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Export;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Ipc.Protocols.Smp;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner
{
    public class DirectoryCleanerActionData : MonitorActionData
    {
        /// <summary>
        /// Kept for the action's lifetime; Message and both exports read it, and the CSV rows read
        /// its items.
        /// </summary>
        public DirectoryCleanerResult Result;

        public DirectoryCleanerActionData(HostTemplateContainer container, DirectoryCleanerResult result)
            : base(container)
        {
            this.Result = result;
            this.MonitorState = result.MonitorState;
            this.shortMessage = result.Message;
        }

        public override string Message
        {
            get
            {
                return Result.LongMessage(this.Container);
            }
        }

        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            // Taken once, so every row of one export carries the same date and time.
            DateTime dt = DateTime.Now;
            // Checked before the writer is opened, since opening it may create the file. The
            // header is written when the file is new or when the save option is anything other
            // than APPEND.
            bool hasHeader = !File.Exists(csv.FileName);

            using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
            {
                if (hasHeader || saveOptions != SaveOptions.APPEND)
                {
                    sw.WriteLine("Date,Time,Status,Host,Template,Message,Directory,File Count Before,File Count After,Number of Files Deleted,Total Size Before,Total Size After,Size of Files Deleted");
                }

                // With no directories the row stops after the message column, leaving the seven
                // directory columns of the header empty.
                if (this.Result.Items.Count == 0)
                {
                    sw.WriteLine(String.Format("{0},{1},{2},{3},{4},{5}",
                            CsvHelper.Escape(dt.ToShortDateString()),
                            CsvHelper.Escape(dt.ToShortTimeString()),
                            this.MonitorState,
                            CsvHelper.Escape(this.Container.HostCfg.Host),
                            CsvHelper.Escape(this.Container.TemplateCfg.Name),
                            CsvHelper.Escape(this.shortMessage)));
                }
                else
                {
                    foreach (DirectoryCleanerResultItem item in this.Result.Items)
                    {
                        // Counts and sizes are written as raw numbers without escaping; only the
                        // text fields go through CsvHelper.Escape.
                        sw.WriteLine(String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12}",
                            CsvHelper.Escape(dt.ToShortDateString()),
                            CsvHelper.Escape(dt.ToShortTimeString()),
                            item.MonitorState,
                            CsvHelper.Escape(this.Container.HostCfg.Host), CsvHelper.Escape(this.Container.TemplateCfg.Name), CsvHelper.Escape(item.Message),
                            CsvHelper.Escape(item.Key), item.FileCountBefore, item.FileCountAfter, item.NumberOfFilesDeleted, item.SizeBefore, item.SizeAfter, item.SizeOfFilesDeleted));
                    }
                }
            }
        }

        public override string ReplaceTags(string buf)
        {
            TextMessageParser tmp = new TextMessageParser(buf);
            return tmp.ReplaceTags(this);
        }

        public override void Export(Html html)
        {
            html.Export(this);
        }
    }
}
