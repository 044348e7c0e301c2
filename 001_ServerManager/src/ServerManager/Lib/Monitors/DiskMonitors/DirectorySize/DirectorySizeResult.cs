/*
 * Collects the per-directory results of one directory-size monitor run and turns them into text.
 * The factory overrides let the shared collection base create, read and copy items as
 * DirectorySizeResultItem objects. Items can come from an exception, a fixed state and message,
 * the database or a packet. ToTxt adds rows to a report table, and LongMessage builds the alert or
 * recovery text that the action data returns as its Message.
 */
using System;
using System.IO;
using System.Text;

using ServerManager.Lib.IO;
using ServerManager.Lib.Data;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectorySize
{
    /// <summary>
    /// Summary of all directories results
    /// Each item represents a result per directory
    /// </summary>
    public class DirectorySizeResult : BaseCollectionMonitorResult
    {
        #region Constructors

        public DirectorySizeResult()
            : base()
        {
        }

        public DirectorySizeResult(DateTime startTime)
            : base(startTime)
        {
        }

        public DirectorySizeResult(BinaryReader br)
            : base(br)
        {
        }

        public DirectorySizeResult(BinaryReader br, bool readFromPacket)
            : base(br, readFromPacket)
        {
        }

        public DirectorySizeResult(BaseResult result)
            : base(result)
        { }

        #endregion

        #region Implemented abstract members of BaseCollectionMonitorResult

        public override MonitorResult CreateCopy()
        {
            return new DirectorySizeResultItem(this);
        }

        /// <summary>
        /// The type of the whole collection, separate from the DirectorySizeItem type that each
        /// item reports.
        /// </summary>
        public override ResultTypes Type
        {
            get { return ResultTypes.DirectorySize; }
        }

        /// <summary>
        /// Constructs a DirectorySizeResultItem with an exception
        /// </summary>
        /// <param name="key"></param>
        /// <param name="ex"></param>
        /// <returns></returns>
        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex)
        {
            return new DirectorySizeResultItem(key, ex);
        }

        /// <summary>
        /// Constructs a generic DirectorySizeResultItem with a message such as Monitor Suppressed
        /// </summary>
        /// <param name="key"></param>
        /// <param name="monitorState"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, MonitorStates monitorState, string message)
        {
            // Lets the base record a directory with a given state and message but no measurements.
            // The item's size strings are still gated by the base's data validity check.
            return new DirectorySizeResultItem(key, monitorState, message);
        }

        /// <summary>
        /// Used to read Directory Size from Db
        /// </summary>
        /// <param name="br"></param>
        /// <returns></returns>
        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br)
        {
            return new DirectorySizeResultItem(br);
        }

        /// <summary>
        /// Used to read Directory Size from a packet
        /// </summary>
        /// <param name="br"></param>
        /// <param name="readFromPacket"></param>
        /// <returns></returns>
        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br, bool readFromPacket)
        {
            // Unlike the database reader, the packet reader also restores drive, directory and
            // sub-directory details for items that are not in the Error state.
            return new DirectorySizeResultItem(br, readFromPacket);
        }

        public override void ToTxt(HostCfg hostCfg, AsciiTable tbl)
        {
            // With no items, one row reports the overall state and message with empty directory
            // and size columns, so the host still appears in the report.
            if (items.Count == 0)
            {
                tbl.AddRow(this.MonitorState.ToString(), hostCfg.LongDisplay,
                    String.Empty, String.Empty,
                    this.Message, this.StartTimeString);
            }
            else
            {
                // Otherwise one row is added per directory. Each row uses the item's own state and
                // trigger message but the run's shared start time.
                foreach (DirectorySizeResultItem item in items)
                {
                    tbl.AddRow(item.MonitorState.ToString(), hostCfg.LongDisplay,
                        item.Key, item.DirectorySizeString,
                        item.TriggerMessage, this.StartTimeString);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// For email
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public string LongMessage(HostTemplateContainer container)
        {
            // Starts with 4 KB of capacity; the builder grows if many directories are listed.
            StringBuilder longMessage = new StringBuilder(4 * 1024);

            // With no items, the text is just a header with the overall state and the result's own
            // message, with no per-directory tables.
            if (items.Count == 0)
            {
                longMessage.Append("----------------------------------------\r\n");
                longMessage.AppendFormat("{0} Alert\r\n", this.MonitorState.ToString());
                longMessage.Append("----------------------------------------\r\n");
                // Uses the time the text is built, not the result's start time.
                longMessage.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                longMessage.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                longMessage.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                longMessage.Append(Message);
            }
            else
            {
                // An overall OK state produces a recovery message that lists every directory,
                // whatever each item's own state is.
                if (MonitorState == MonitorStates.OK)
                {
                    longMessage.Append("----------------------------------------\r\n");
                    longMessage.Append("Directory Size Monitor Recovered\r\n");
                    longMessage.Append("----------------------------------------\r\n");
                    longMessage.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                    longMessage.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                    longMessage.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                    longMessage.Append("----------------------------------------\r\n");

                    foreach (DirectorySizeResultItem item in items)
                    {
                        // A headerless, borderless two-column table lines up the labels and values
                        // for each directory.
                        AsciiTable tbl = new AsciiTable();
                        tbl.ShowHeader = false;
                        tbl.ShowBoarders = false;
                        tbl.AddColumn(String.Empty, Alignment.LEFT);
                        tbl.AddColumn(String.Empty, Alignment.LEFT);
                        tbl.AddRow("Status:", item.MonitorState.ToString());
                        tbl.AddRow("Directory:", item.Key);
                        // Value pairs are joined by a backslash, with the size first and the
                        // percent second. This percent is the directory's share of disk capacity,
                        // taken from DirectorySizePercent.
                        tbl.AddRow("Size:", String.Format("{0} \\ {1}",
                            item.DirectorySizeString, item.DirectorySizePercentString));
                        tbl.AddRow("Files:", item.FileCount.ToString());
                        tbl.AddRow("Sub-Directories:", item.SubDirectoryCount.ToString());
                        // The change is shown as the signed delta from DeltaSize next to
                        // DeltaPercent. The previous size is the last known directory size.
                        tbl.AddRow("Change in Size:", String.Format("{0} \\ {1}",
                             item.DeltaDirectorySizeString, item.DeltaDirectorySizePercentString.ToString()));
                        tbl.AddRow("Previous Size:", item.LastKnownDirectorySizeString);
                        tbl.AddRow("Disk Free:", String.Format("{0} \\ {1}",
                            item.FreeSpaceString, item.PercentFreeString));
                        tbl.AddRow("Disk Used:", String.Format("{0} \\ {1}",
                            item.UsedSpaceString, item.PercentUsedString));
                        tbl.AddRow("Disk Capacity:", item.SizeString);
                        // Each directory's table is followed by a separator line so that
                        // consecutive directories stay apart.
                        longMessage.AppendLine(tbl.Generate());
                        longMessage.AppendLine("----------------------------------------");
                    }
                }
                else //Unhealthy
                {
                    // Any overall state other than OK is treated as an alert, headed by the
                    // state's name.
                    longMessage.Append("----------------------------------------\r\n");
                    longMessage.AppendFormat("{0} Alert\r\n", this.MonitorState.ToString());
                    longMessage.Append("----------------------------------------\r\n");
                    longMessage.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                    longMessage.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                    longMessage.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                    longMessage.Append("----------------------------------------\r\n");

                    foreach (DirectorySizeResultItem item in items)
                    {
                        // Only items whose state value is numerically above Warning are listed.
                        // Directories at Warning or below are left out of the alert body.
                        if ((int)item.MonitorState > (int)MonitorStates.Warning)
                        {
                            AsciiTable tbl = new AsciiTable();
                            tbl.ShowHeader = false;
                            tbl.ShowBoarders = false;
                            tbl.AddColumn(String.Empty, Alignment.LEFT);
                            tbl.AddColumn(String.Empty, Alignment.LEFT);

                            tbl.AddRow("Status:", item.MonitorState.ToString());
                            tbl.AddRow("Directory:", item.Key);
                            // Error items have no measurements to show, so only their message is
                            // listed in place of the size and disk rows.
                            if (item.MonitorState == MonitorStates.Error)
                            {
                                tbl.AddRow("Error:", item.Message);
                            }
                            else
                            {
                                tbl.AddRow("Size:", String.Format("{0} \\ {1}",
                                    item.DirectorySizeString, item.DirectorySizePercentString));
                                tbl.AddRow("Files:", item.FileCount.ToString());
                                tbl.AddRow("Sub-Directories:", item.SubDirectoryCount.ToString());
                                tbl.AddRow("Change in Size:", String.Format("{0} \\ {1}",
                                     item.DeltaDirectorySizeString, item.DeltaDirectorySizePercentString.ToString()));
                                tbl.AddRow("Previous Size:", item.LastKnownDirectorySizeString);
                                tbl.AddRow("Disk Free:", String.Format("{0} \\ {1}",
                                    item.FreeSpaceString, item.PercentFreeString));
                                tbl.AddRow("Disk Used:", String.Format("{0} \\ {1}",
                                    item.UsedSpaceString, item.PercentUsedString));
                                tbl.AddRow("Disk Capacity:", item.SizeString);
                            }

                            longMessage.AppendLine(tbl.Generate());
                            longMessage.AppendLine("----------------------------------------");
                        }
                    }
                }
            }

            // If every item is filtered out in the alert branch, only the header block is
            // returned.
            return longMessage.ToString();
        }

        #endregion
    }
}
