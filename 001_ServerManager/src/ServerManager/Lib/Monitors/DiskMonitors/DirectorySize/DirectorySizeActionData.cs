/*
 * Wraps one directory-size monitor result as action data for alerts and exports. The constructor
 * copies the result's overall state and short message into the base fields. Export writes CSV
 * rows, ReplaceTags and the HTML export hand this object to a parser or exporter, and Message
 * builds the long text from the result and the host and template container.
 */
using System;
using System.IO;

using ServerManager.Lib.Actions;
using ServerManager.Lib.IO;
using ServerManager.Lib.Export;
using ServerManager.Lib.Data;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectorySize
{
    public class DirectorySizeActionData : MonitorActionData
    {
        #region Fields

        /// <summary>
        /// Result supplies the per-directory items for the CSV export and the long message. The
        /// constructor reads its state and message straight away, so passing a null result throws.
        /// </summary>
        public DirectorySizeResult Result;
        public DirectorySizeResult PreviousResult;

        #endregion

        #region Constructors

        public DirectorySizeActionData(HostTemplateContainer container, DirectorySizeResult result)
            : base(container)
        {
            this.Result = result;

            this.MonitorState = result.MonitorState;
            base.shortMessage = result.Message;
        }

        #endregion

        #region Methods

        public override void Export(
            bool unicode,
            SaveOptions saveOptions,
            Csv csv)
        {
            // Captured once so that every row written in this call carries the same date and time.
            DateTime now = DateTime.Now;

            // Checked before the writer is opened, so it tells whether the file existed before
            // this export. Together with the save mode, it decides whether the header row is
            // written.
            bool fileExists = File.Exists(csv.FileName);
            using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
            {
                // The header starts a new file and is written whenever the mode is not APPEND.
                // Appending to an existing file skips it, so the header appears only once.
                if (!fileExists || saveOptions != SaveOptions.APPEND)
                {
                    sw.WriteLine("Date,Time,Status,Host,Template,Message,Directory,Directory Size,File Count,Sub-Directory Count");
                }
                // With no directory items, a single six-column row carries the overall state and
                // message and leaves the four directory columns off. The early return skips the
                // per-item loop.
                if (Result.Items.Count == 0)
                {
                    sw.WriteLine(
                        String.Format("{0},{1},{2},{3},{4},{5}",
                        CsvHelper.Escape(now.ToShortDateString()), CsvHelper.Escape(now.ToShortTimeString()),
                        this.MonitorState, CsvHelper.Escape(this.Container.HostCfg.Host),
                        CsvHelper.Escape(this.Container.TemplateCfg.Name), CsvHelper.Escape(this.shortMessage)));
                    return;
                }

                // Writes one row per directory, using the item's own state and message rather than
                // the overall ones. Sizes and counts are written unescaped because they are
                // numbers.
                foreach (DirectorySizeResultItem item in Result.Items)
                {
                    sw.WriteLine(
                        String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                        CsvHelper.Escape(now.ToShortDateString()), CsvHelper.Escape(now.ToShortTimeString()),
                        item.MonitorState, CsvHelper.Escape(this.Container.HostCfg.Host),
                        CsvHelper.Escape(this.Container.TemplateCfg.Name), CsvHelper.Escape(item.Message),
                        CsvHelper.Escape(item.Key), item.DirectorySize, item.FileCount, item.SubDirectoryCount));
                }
            }
        }

        public override string ReplaceTags(string buf)
        {
            TextMessageParser textMessageParser = new TextMessageParser(buf);
            return textMessageParser.ReplaceTags(this);
        }

        public override void Export(Html html)
        {
            html.Export(this);
        }

        #endregion

        #region Properties

        public override string Message
        {
            get
            {
                // The full multi-line text is rebuilt on each read, so its Time line shows when
                // the property was read.
                return this.Result.LongMessage(this.Container);
            }
        }

        #endregion
    }
}
