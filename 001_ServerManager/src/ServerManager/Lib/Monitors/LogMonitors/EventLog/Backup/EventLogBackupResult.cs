/*
 * Collection result for the backup monitor, holding one item per event log keyed by log name. The
 * constructors cover a fresh result, a start time, a binary stream and another result. The
 * CreateResultItem and ReadResultItem overrides let the base class create and deserialize items of
 * the backup item type. LongMessage renders the plain-text report used by the action data: an
 * alert block when there are no items, otherwise a header followed by one two-column table per
 * item.
 */
using System;
using System.IO;
using System.Text;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup
{
    public class EventLogBackupResult : BaseCollectionMonitorResult
    {

        #region Constructors

        public EventLogBackupResult() { }

        public EventLogBackupResult(DateTime startTime) :
            base(startTime)
        { }

        public EventLogBackupResult(BinaryReader br) :
            base(br)
        { }

        /// <summary>
        /// Used by ExecuteCollectionItemImpl to start from the stored result before replacing one
        /// log's item.
        /// </summary>
        public EventLogBackupResult(BaseResult result) :
            base(result)
        { }

        public override MonitorResult CreateCopy()
        {
            return new EventLogBackupResultItem(this);
        }
        #endregion

        #region Type Property
        public override ResultTypes Type
        {
            // Identifies this result kind, which is distinct from the per-item type.
            get { return ResultTypes.EventLogBackup; }
        }
        #endregion

        #region CreateResultItem Overloads
        /// <summary>
        /// Base-class factories: an exception gives an error item, and a state plus message gives a
        /// plain item; both are keyed by log name.
        /// </summary>
        protected override BaseCollectionMonitorResultItem CreateResultItem(string key, Exception ex)
        {
            return new EventLogBackupResultItem(key, ex);
        }

        protected override BaseCollectionMonitorResultItem CreateResultItem(string key,
            MonitorStates monitorState, string message)
        {
            return new EventLogBackupResultItem(key, monitorState, message);
        }
        #endregion

        #region ReadResultItem Overloads
        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br)
        {
            return new EventLogBackupResultItem(br);
        }

        /// <summary>
        /// The packet flag is ignored, so items are read the same way from either source.
        /// </summary>
        public override BaseCollectionMonitorResultItem ReadResultItem(BinaryReader br, bool readFromPacket)
        {
            return new EventLogBackupResultItem(br);
        }
        #endregion

        #region Common Methods
        public string LongMessage(HostTemplateContainer container)
        {
            // 4096 is only the initial capacity; the builder grows as needed.
            StringBuilder sb = new StringBuilder(4096);

            // With no items there are no per-log results, so the overall state and Message are
            // shown as an alert instead.
            if (items.Count == 0)
            {
                sb.Append("----------------------------------------\r\n");
                sb.AppendFormat("{0} Alert\r\n", MonitorState.ToString());
                sb.Append("----------------------------------------\r\n");
                // The time shown is when the text is rendered, not when the backup ran.
                sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                sb.Append(Message);
            }
            else
            {
                // OK and non-OK reports share the same header; they differ only in how each item's
                // message is labelled.
                if (MonitorState == MonitorStates.OK)
                {
                    sb.Append("----------------------------------------\r\n");
                    sb.Append("Event Log Backup Results\r\n");
                    sb.Append("----------------------------------------\r\n");
                    sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                    sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                    sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                    sb.Append("----------------------------------------\r\n");

                    foreach (EventLogBackupResultItem itemCfg in items)
                    {
                        // Each item gets its own borderless, headerless two-column table of label
                        // and value, followed by a divider line.
                        AsciiTable at = new AsciiTable();
                        at.ShowHeader = false;
                        at.ShowBoarders = false;
                        at.AddColumn(string.Empty, Alignment.LEFT);
                        at.AddColumn(string.Empty, Alignment.LEFT);
                        at.AddRow(new string[] { "Status:", itemCfg.MonitorState.ToString() });
                        at.AddRow(new string[] { "Log:", itemCfg.Key });
                        at.AddRow(new string[] { "Message:", itemCfg.Message });
                        sb.AppendLine(at.Generate());
                        sb.AppendLine("----------------------------------------");
                    }
                }
                else
                {

                    sb.Append("----------------------------------------\r\n");
                    sb.Append("Event Log Backup Results\r\n");
                    sb.Append("----------------------------------------\r\n");
                    sb.AppendFormat("Time:      {0}\r\n", DateTime.Now.ToString());
                    sb.AppendFormat("Host:      {0}\r\n", container.HostCfg.LongDisplay);
                    sb.AppendFormat("Template:  {0}\r\n", container.TemplateCfg.Name);
                    sb.Append("----------------------------------------\r\n");

                    foreach (EventLogBackupResultItem itemResult in items)
                    {
                        AsciiTable at = new AsciiTable();
                        at.ShowHeader = false;
                        at.ShowBoarders = false;
                        at.AddColumn(string.Empty, Alignment.LEFT);
                        at.AddColumn(string.Empty, Alignment.LEFT);
                        at.AddRow(new string[] { "Status:", itemResult.MonitorState.ToString() });
                        at.AddRow(new string[] { "Log:", itemResult.Key });

                        // Error items label their text "Error:" so failures stand out; items in
                        // other states keep "Message:".
                        if (itemResult.MonitorState == MonitorStates.Error)
                        {
                            at.AddRow(new string[] { "Error:", itemResult.Message });
                        }
                        else
                        {
                            at.AddRow(new string[] { "Message:", itemResult.Message });
                        }

                        sb.AppendLine(at.Generate());
                        sb.AppendLine("----------------------------------------");
                    }
                }
            }

            return sb.ToString();
        }
        #endregion
    }
}
