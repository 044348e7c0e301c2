/*
 * Collects one item per event log for a consolidation run, keyed by log name. It overrides the
 * item factories and readers so that every item is an EventLogConsolidationResultItem. It renders
 * the items either as ten-column table rows or as a plain-text message whose layout depends on the
 * overall monitor state.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Monitors.LogMonitors.EventLog.Consolidation
{
    public class EventLogConsolidationResult : BaseCollectionMonitorResult
    {
        public EventLogConsolidationResult()
            : base()
        {
        }

        public EventLogConsolidationResult(DateTime startTime)
            : base(startTime)
        {
        }

        public EventLogConsolidationResult(BinaryReader br)
            : base(br)
        {
        }

        /// <summary>
        /// Copy constructor, used when one log is rerun so that the other logs' items are carried
        /// forward.
        /// </summary>
        public EventLogConsolidationResult(BaseResult result)
            : base(result)
        {
        }

        public override MonitorResult CreateCopy()
        {
            return new EventLogConsolidationResultItem(this);
        }

        #region Properties

        public override ResultTypes Type
        {
            get { return ResultTypes.EventLogConsolidation; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Factory overrides that make items built by the base class use the consolidation item
        /// type, here from an exception and below from a state and message.
        /// </summary>
        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex)
        {
            return new EventLogConsolidationResultItem(key, ex);
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, MonitorStates monitorState, string message)
        {
            return new EventLogConsolidationResultItem(key, monitorState, message);
        }

        #endregion

        #region IPacketFile

        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br)
        {
            return new EventLogConsolidationResultItem(br);
        }

        /// <summary>
        /// The readFromPacket flag is ignored; both overloads read an item the same way.
        /// </summary>
        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br, bool readFromPacket)
        {
            return new EventLogConsolidationResultItem(br);
        }
        #endregion
        #region IReadDecodable

        /// <summary>
        /// Writes one row per log with its counts and download start. With no items, it writes a
        /// single row holding the overall state and message, with blank count columns.
        /// </summary>
        public override void ToTxt(HostCfg hostCfg, AsciiTable tbl)
        {
            if (items.Count == 0)
            {
                tbl.AddRow(new string[] 
                {
                    MonitorState.ToString(),
                    hostCfg.LongDisplay,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    message,
                    StartTimeString
                });
            }
            else
            {
                foreach (EventLogConsolidationResultItem resultItem in items)
                {
                    tbl.AddRow(new string[] 
                    {
                        resultItem.MonitorState.ToString(),
                        hostCfg.LongDisplay,
                        resultItem.Key,
                        resultItem.NumberOfEntriesDownloadedString,
                        resultItem.NumberOfDuplicateEntriesDownloadedString,
                        resultItem.NumberOfEntriesFilteredString,
                        resultItem.NumberOfEntriesWrittenString,
                        resultItem.DownloadFromDTString,
                        resultItem.TriggerMessage,
                        StartTimeString
                    });
                }
            }

        }

        /// <summary>
        /// Builds a text message in one of three layouts. With no items, it is an alert carrying
        /// Message. When the overall state is OK, it lists every item's counts. Otherwise, it lists
        /// counts per item, but items in Error show their message instead.
        /// </summary>
        public string LongMessage(HostTemplateContainer container)
        {
            StringBuilder sb = new StringBuilder(4096);

            if (items.Count == 0)
            {
                sb.Append("----------------------------------------\r\n");
                sb.AppendFormat("{0} Alert\r\n", MonitorState.ToString());
                sb.Append("----------------------------------------\r\n");
                // The time shown is when the text is built, not the result's start time.
                sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                sb.Append(Message);
            }
            else if (MonitorState == Lib.Monitors.MonitorStates.OK)
            {
                sb.Append("----------------------------------------\r\n");
                sb.Append("Event Log Consolidation Complete\r\n");
                sb.Append("----------------------------------------\r\n");
                sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                sb.Append("----------------------------------------\r\n");

                foreach (EventLogConsolidationResultItem resultItem in items)
                {
                    // Each item gets its own borderless two-column table of label and value.
                    AsciiTable tbl = new AsciiTable();
                    tbl.ShowHeader = false;
                    tbl.ShowBoarders = false;

                    tbl.AddColumn(string.Empty, Alignment.LEFT);
                    tbl.AddColumn(string.Empty, Alignment.LEFT);

                    tbl.AddRow(new string[] { "Log:", resultItem.Key });
                    tbl.AddRow(new string[] { "Status:", resultItem.MonitorState.ToString() });
                    tbl.AddRow(new string[] { "Downloaded:", resultItem.NumberOfEntriesDownloadedString });
                    tbl.AddRow(new string[] { "Duplicate:", resultItem.NumberOfDuplicateEntriesDownloadedString });
                    tbl.AddRow(new string[] { "Filtered:", resultItem.NumberOfEntriesFilteredString });
                    tbl.AddRow(new string[] { "Saved:", resultItem.NumberOfEntriesWrittenString });
                    tbl.AddRow(new string[] { "From:", resultItem.DownloadFromDTString });

                    sb.AppendLine(tbl.Generate());
                    sb.AppendLine("----------------------------------------");
                }
            }
            else
            {
                sb.Append("----------------------------------------\r\n");
                sb.Append("Event Log Consolidation Complete\r\n");
                sb.Append("----------------------------------------\r\n");
                sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                sb.Append("----------------------------------------\r\n");

                foreach (EventLogConsolidationResultItem resultItem in items)
                {
                    AsciiTable tbl = new AsciiTable();
                    tbl.ShowHeader = false;
                    tbl.ShowBoarders = false;

                    tbl.AddColumn(string.Empty, Alignment.LEFT);
                    tbl.AddColumn(string.Empty, Alignment.LEFT);

                    tbl.AddRow(new string[] { "Log:", resultItem.Key });
                    tbl.AddRow(new string[] { "Status:", resultItem.MonitorState.ToString() });

                    // Error items carry no meaningful counts, so only their message is shown.
                    if (resultItem.MonitorState == Lib.Monitors.MonitorStates.Error)
                    {
                        tbl.AddRow(new string[] { "Error:", resultItem.Message });
                    }
                    else
                    {
                        tbl.AddRow(new string[] { "Downloaded:", resultItem.NumberOfEntriesDownloadedString });
                        tbl.AddRow(new string[] { "Duplicate:", resultItem.NumberOfDuplicateEntriesDownloadedString });
                        tbl.AddRow(new string[] { "Filtered:", resultItem.NumberOfEntriesFilteredString });
                        tbl.AddRow(new string[] { "Saved:", resultItem.NumberOfEntriesWrittenString });
                        tbl.AddRow(new string[] { "From:", resultItem.DownloadFromDTString });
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
