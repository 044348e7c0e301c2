/*
 * Wraps a DiskSpaceResult as action data for one host and template pair, so the monitor's state
 * and trigger message go with it to actions that build messages, replace tags, or export to CSV
 * and HTML. The CSV export writes one row per disk item, or a single summary row when the result
 * has no items. Every row written in one export carries the same timestamp.
 */
using System;
using System.IO;
using ServerManager.Lib.Export;
using ServerManager.Lib;
using ServerManager.Lib.IO;
using ServerManager.Lib.Actions;

namespace ServerManager.Lib.Monitors.DiskMonitors.DiskSpace
{
    public class DiskSpaceActionData : MonitorActionData
    {
        #region Constructors
        /// <summary>
        /// The state and short trigger message are copied from the result here; if Result is
        /// reassigned later, they keep their earlier values.
        /// </summary>
        public DiskSpaceActionData(HostTemplateContainer container, DiskSpaceResult result)
            : base(container)
        {
            this.Result = result;
            this.MonitorState = result.MonitorState;
            this.shortMessage = result.TriggerMessage;
        }
        #endregion

        #region Properties
        public DiskSpaceResult Result;
        public DiskSpaceResult PreviousResult;
        #endregion

        #region Overrided Properties
        public override string Message
        {
            // Built on each read from the current Result and container, so it follows any later
            // reassignment of Result.
            get { return this.Result.LongMessage(this.Container); }
        }
        #endregion

        #region Methods
        public override void Export(bool unicode, SaveOptions saveOptions, Csv csv)
        {
            // Taken once so every row written by this call shows the same date and time.
            DateTime now = DateTime.Now;
            // Checked before the writer is opened, so the header decision reflects whether the
            // file existed beforehand.
            bool fileExists = File.Exists(csv.FileName);
            using (StreamWriter sw = csv.GetStreamWriter(unicode, saveOptions))
            {
                // The header is written for a new file or for any mode other than APPEND.
                // Appending to an existing file skips it so it is not repeated mid-file.
                if (!fileExists || saveOptions != SaveOptions.APPEND)
                    sw.WriteLine("Date,Time,Status,Host,Template,Message,Disk,Free,Used,Capacity");

                // With no disk items, one six-field row carries the overall state and trigger
                // message, and the Disk, Free, Used and Capacity columns are left out.
                if (this.Result.Items.Count == 0)
                {
                    sw.WriteLine("{0},{1},{2},{3},{4},{5}",
                        CsvHelper.Escape(now.ToShortDateString()),
                        CsvHelper.Escape(now.ToShortTimeString()),
                        this.MonitorState,
                        CsvHelper.Escape(this.Container.HostCfg.Host),
                        CsvHelper.Escape(this.Container.TemplateCfg.Name),
                        CsvHelper.Escape(this.shortMessage));
                    return;
                }

                // Each item row uses the item's own state and message rather than the overall
                // ones. The three numeric columns are written without escaping.
                foreach (DiskSpaceResultItem item in this.Result.Items)
                {
                    sw.WriteLine("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                        CsvHelper.Escape(now.ToShortDateString()),
                        CsvHelper.Escape(now.ToShortTimeString()),
                        item.MonitorState,
                        CsvHelper.Escape(this.Container.HostCfg.Host),
                        CsvHelper.Escape(this.Container.TemplateCfg.Name),
                        CsvHelper.Escape(item.Message),
                        CsvHelper.Escape(item.Key),
                        item.FreeSpace,
                        item.UsedSpace,
                        item.Size);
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
        #endregion
    }
}
