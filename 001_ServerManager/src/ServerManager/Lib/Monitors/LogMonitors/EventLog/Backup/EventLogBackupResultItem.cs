/*
 * Outcome of backing up or clearing one event log, keyed by the log name. Its constructors build a
 * new item, an error item, an item with an explicit state and message, an item read from binary or
 * a DataRow, or a copy.
 */
using System;
using System.IO;
using System.Data;

namespace ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup
{
    public class EventLogBackupResultItem : BaseCollectionMonitorResultItem
    {
        #region Constructors
        public EventLogBackupResultItem() { }

        public EventLogBackupResultItem(string logName) :
            base(logName)
        { }

        public EventLogBackupResultItem(string logName, Exception ex) :
            base(logName, ex)
        { }

        public EventLogBackupResultItem(string logName, MonitorStates monitorState, string message) :
            base(logName, monitorState, message)
        { }

        public EventLogBackupResultItem(BinaryReader br) :
            base(br)
        { }

        public EventLogBackupResultItem(DataRow dr) :
            base(dr)
        { }

        public EventLogBackupResultItem(EventLogBackupResultItem itemResult) :
            base(itemResult)
        { }

        public EventLogBackupResultItem(BaseCollectionMonitorResult result) :
            base(result)
        { }

        /// <summary>
        /// The copy keeps the item type, so StateDat can edit a copy without changing the stored
        /// item.
        /// </summary>
        public override MonitorResult CreateCopy()
        {
            return new EventLogBackupResultItem(this);
        }
        #endregion

        #region Type Property
        public override ResultTypes Type
        {
            get { return ResultTypes.EventLogBackupItem; }
        }
        #endregion

        #region SaveMessage Property
        public override string SaveMessage
        {
            // The saved text is the raw message field as the monitor set it.
            get { return message; }
        }
        #endregion
    }
}
