/*
 * Persisted state for the backup monitor, holding the last EventLogBackupResult and writing it
 * under format version 1. ClearMonitorState sets non-OK log items to Clear, either all of them or
 * one named log, while the file is open for write. After closing the file it logs each cleared
 * item to history and notifies completion subscribers. ReadResult rebuilds the result from the
 * stored binary form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Backup;
using ServerManager.Lib.History;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using System.Data.SqlClient;

namespace ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup
{
    public class StateDat : BaseCollectionMonitorStateDat
    {
        private const byte VERSION_1 = 1;

        public StateDat(HostCfg hostCfg, TemplateCfg templateCfg) :
            base(hostCfg, templateCfg) { }

        public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br) :
            base(hostCfg, templateCfg, version, br)
        { }

        #region Initialize() Overload
        protected override void Initialize()
        {
            // Starts with an empty result, so a new state file has no items.
            result = new EventLogBackupResult();
        }
        #endregion
        #region ClearMonitorState Overloads
        public override void ClearMonitorState(DateTime now, string message, IStatus observer)
        {
            // Passing a null log name clears every non-OK item.
            ClearMonitorState(now, null, message, observer);
        }
        // null logName clears all
        public override MonitorResult ClearMonitorState(DateTime now, string logName, string message,
            IStatus observer)
        {
            List<EventLogBackupResultItem> itemsToClear = new List<EventLogBackupResultItem>();
            // The new result is built from copies, so the stored result object is not modified in
            // place.
            EventLogBackupResult newResult = new EventLogBackupResult(now);
            newResult.EndTime = now;

            // If the file cannot be opened for write, nothing is changed, logged or fired, and the
            // current result is returned.
            if (OpenForWrite())
            {
                lastTimeStateCleared = now.Ticks;
                dropNextRecoveryAction = false;

                EventLogBackupResult sourceResult = (EventLogBackupResult)result;
                List<EventLogBackupResultItem> items = new List<EventLogBackupResultItem>();

                foreach (EventLogBackupResultItem itemResult in sourceResult.Items)
                {
                    EventLogBackupResultItem copyOfItemResult = new EventLogBackupResultItem(itemResult);
                    items.Add(copyOfItemResult);

                    // Only items whose state ranks above OK in the enum are cleared; all others
                    // are carried over unchanged.
                    if (copyOfItemResult.MonitorState > MonitorStates.OK)
                    {
                        // For example, logName "Application" resets only the non-OK item keyed
                        // Application, while a null or empty name matches every non-OK item.
                        if (string.IsNullOrEmpty(logName) || copyOfItemResult.Key == logName)
                        {
                            copyOfItemResult.StartTime = now;
                            copyOfItemResult.EndTime = now;
                            copyOfItemResult.MonitorState = MonitorStates.Clear;
                            copyOfItemResult.Message = message;
                            itemsToClear.Add(copyOfItemResult);
                        }
                    }

                    newResult.Add(copyOfItemResult);
                }

                // The overall state is recomputed from the new items before the result is swapped
                // in.
                newResult.SetMonitorState();
                result = newResult;
                Close();

                //Now that all is done, we need to log.
                ICollectionMonitorHistory histories = HistoryFactory.CreateCollectionHistory(hostCfg, templateCfg, observer);

                // History is written after Close, with one Clear entry per reset item, and
                // subscribers are notified last.
                foreach (EventLogBackupResultItem itemResult in itemsToClear)
                {
                    histories.Log(itemResult.Key, MonitorStates.Clear, message);
                }

                MonitorCompleteSubscriptions.Fire(this);
            }

            return (EventLogBackupResult)result;
        }
        #endregion

        #region Version Properties
        protected override byte Version
        {
            get { return VERSION_1; }
        }
        #endregion

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.EventLogBackupStateDat; }
        }

        protected override MonitorResult ReadResult(BinaryReader br)
        {
            return new EventLogBackupResult(br);
        }
    }
}
