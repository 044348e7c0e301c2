/*
 * Holds the outcome of one directory cleaner run as a collection of per-directory items and
 * renders it as text. The factory overrides give the base collection class directory cleaner
 * items, whether built for a key or read from a stream. ToTxt adds rows to a summary table passed
 * in by the caller, and LongMessage builds the alert body that the action data uses as its
 * message. Both fall back to the result-level state and message when there are no directory items.
 */
using System;
using System.IO;
using System.Text;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Ipc.Protocols.Smp;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner
{
    public class DirectoryCleanerResult : BaseCollectionMonitorResult
    {
        #region Constructors

        public DirectoryCleanerResult()
            : base()
        {
        }

        public DirectoryCleanerResult(DateTime startTime)
            : base(startTime)
        {
        }

        /// <summary>
        /// Deserializing constructor; ReadResultItem below supplies the per-item reader for this
        /// result type.
        /// </summary>
        public DirectoryCleanerResult(BinaryReader br) : base(br) { }

        public DirectoryCleanerResult(BaseResult result) : base(result) { }

        #endregion

        #region Methods

        public override MonitorResult CreateCopy()
        {
            return new DirectoryCleanerResultItem(this);
        }

        #endregion

        #region Properties

        public override ResultTypes Type
        {
            get { return ResultTypes.DirectoryCleaner; }
        }

        #endregion

        #region CreateResultItem

        /// <summary>
        /// Overrides of the base item factories, so items created for a key, from an exception or
        /// from a state and message, are directory cleaner items.
        /// </summary>
        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex)
        {
            return new DirectoryCleanerResultItem(key, ex);
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, MonitorStates monitorState, string message)
        {
            return new DirectoryCleanerResultItem(key, monitorState, message);
        }

        #endregion

        /// <summary>
        /// Reads one item, so the reader must be positioned at the start of a directory cleaner
        /// item.
        /// </summary>
        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br)
        {
            return new DirectoryCleanerResultItem(br);
        }

        #region ToTxt

        /// <summary>
        /// Each row has seven cells: state, host, directory, files deleted, size deleted, trigger
        /// message and start time; the caller sets up the table's columns to match.
        /// </summary>
        public override void ToTxt(HostCfg hostCfg, AsciiTable tbl)
        {
            // With no items, one row carries the result's own state and message and leaves the
            // three directory cells empty; the loop below then adds nothing.
            if (this.items.Count == 0)
            {
                tbl.AddRow(new string[]
                {                    
                    this.MonitorState.ToString(),
                    hostCfg.LongDisplay,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    this.message,
                    this.StartTimeString
                });
            }

            foreach (DirectoryCleanerResultItem item in this.items)
            {
                tbl.AddRow(new string[]
                {
                    item.MonitorState.ToString(),
                    hostCfg.LongDisplay,
                    item.Key,
                    item.NumberOfFilesDeletedString,
                    item.SizeOfFilesDeletedString,
                    item.TriggerMessage,
                    this.StartTimeString
                });
            }
        }

        #endregion

        #region LongMessage

        /// <summary>
        /// Has three layouts. With no items it gives a state-titled alert with the base message. In
        /// the OK state it lists each directory's deleted, before and after figures. In any other
        /// state it lists the same figures but shows only the message for items in the Error state.
        /// </summary>
        public string LongMessage(HostTemplateContainer container)
        {
            StringBuilder sb = new StringBuilder(4096);

            if (this.items.Count == 0)
            {
                sb.Append("----------------------------------------\r\n");
                sb.AppendFormat("{0} Alert\r\n", this.MonitorState.ToString());
                sb.Append("----------------------------------------\r\n");
            
                // The time shown is the moment the text is built, not the run's start time.
                sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);                               

                // Uses the result-level message, since there are no items to report.
                sb.Append(base.Message);
            }
            else if (this.MonitorState == MonitorStates.OK)
            {
                sb.Append("----------------------------------------\r\n");
                sb.Append("Directory Cleaner Results\r\n");
                sb.Append("----------------------------------------\r\n");
                
                sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                sb.Append("----------------------------------------\r\n");

                foreach (DirectoryCleanerResultItem item in this.items)
                {
                    // A new headerless, borderless two-column table for each item keeps labels and
                    // values aligned within that item's block.
                    AsciiTable tbl = new AsciiTable();
                    tbl.ShowHeader = false;
                    tbl.ShowBoarders = false;
                    tbl.AddColumn(string.Empty, Alignment.LEFT);
                    tbl.AddColumn(string.Empty, Alignment.LEFT);
                    tbl.AddRow(new string[] { "Status:", item.MonitorState.ToString() });
                    tbl.AddRow(new string[] { "Directory:", item.Key });
                    // Sizes pass through BinarySize.Format, while file counts print as plain
                    // numbers.
                    tbl.AddRow(new string[] { "Deleted:", String.Format("{0} files totaling {1}", item.NumberOfFilesDeleted, BinarySize.Format(item.SizeOfFilesDeleted)) });
                    tbl.AddRow(new string[] { "Before:", String.Format("{0} files totaling {1}", item.FileCountBefore, BinarySize.Format(item.SizeBefore)) });
                    tbl.AddRow(new string[] { "After:", String.Format("{0} files totaling {1}", item.FileCountAfter, BinarySize.Format(item.SizeAfter)) });
                    sb.AppendLine(tbl.Generate());
                    sb.AppendLine("----------------------------------------");
                }                
            }
            else
            {
                sb.Append("----------------------------------------\r\n");
                sb.Append("Directory Cleaner Results\r\n");
                sb.Append("----------------------------------------\r\n");

                sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                sb.Append("----------------------------------------\r\n");

                foreach (DirectoryCleanerResultItem item in this.items)
                {
                    AsciiTable tbl = new AsciiTable();
                    tbl.ShowHeader = false;
                    tbl.ShowBoarders = false;
                    tbl.AddColumn(string.Empty, Alignment.LEFT);
                    tbl.AddColumn(string.Empty, Alignment.LEFT);
                    tbl.AddRow(new string[] { "Status:", item.MonitorState.ToString() });
                    tbl.AddRow(new string[] { "Directory:", item.Key });
                    // Errored items show their message in place of the three figure rows; items in
                    // other non-OK states still show the figures.
                    if (item.MonitorState == MonitorStates.Error)
                    {
                        tbl.AddRow(new string[] { "Error:", item.Message });
                    }
                    else
                    {
                        tbl.AddRow(new string[] { "Deleted:", String.Format("{0} files totaling {1}", item.NumberOfFilesDeleted, BinarySize.Format(item.SizeOfFilesDeleted)) });
                        tbl.AddRow(new string[] { "Before:", String.Format("{0} files totaling {1}", item.FileCountBefore, BinarySize.Format(item.SizeBefore)) });
                        tbl.AddRow(new string[] { "After:", String.Format("{0} files totaling {1}", item.FileCountAfter, BinarySize.Format(item.SizeAfter)) });
                    }
                    sb.AppendLine(tbl.Generate());
                    sb.AppendLine("----------------------------------------");
                }
            }

            return sb.ToString();
        }

        #endregion
    }
}
