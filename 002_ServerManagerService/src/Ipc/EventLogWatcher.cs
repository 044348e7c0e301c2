/*
 * Watches one event log on a configured host and passes each new entry to
 * SmpImpl.OnEventLogEntryReceived, numbering entries from 1 upward. The constructor picks one of
 * two routes. With isMsAppLog, an Eventing.Reader watcher on a remote session raises a callback
 * for each record, and no worker thread is started. Otherwise a WMI creation-event query is
 * opened, and the worker thread's Run loop blocks on it to poll for new entries. SignalClose ends
 * the loop and disposes the callback watcher.
 */
extern alias ServerManagerLib;

using System;
using ServerManagerLib::System.Diagnostics.Eventing.Reader;
using System.Management;
using System.Security;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Threading;
using ServerManager.Lib.Wmi;

namespace ServerManager.Service.Ipc
{
    public class EventLogWatcher : WorkerThread
    {
        private HostCfg hostCfg;
        private string logName;
        private bool isMsAppLog;
        private ManagementEventWatcher watcher;
        // The Eventing.Reader watcher (the library's stand-in of that API under Mono), held by its interface.
        private IDisposable eventLogWatcher;
        /// <summary>
        /// A per-watcher sequence number given to each forwarded entry; it is post-incremented, so
        /// the first entry gets Id 1.
        /// </summary>
        private int currentId = 1;
        private SmpImpl smpImpl;

        public EventLogWatcher(HostCfg hostCfg, string logName, bool isMsAppLog, SmpImpl smpImpl)
        {
            this.hostCfg = hostCfg;
            this.logName = logName;
            this.isMsAppLog = isMsAppLog;
            this.smpImpl = smpImpl;

            if (isMsAppLog)
            {
                this.isMsAppLog = true;

                EventLogSession eventLogSession = RemoteEventLogManager.GetEventLogSession(hostCfg);
                // SecurityElement.Escape makes the log name usable inside the Path attribute, and
                // the '*' selects every event of that log.
                string xml = string.Format("<QueryList><Query Id=\"0\" ><Select Path=\"{0}\">*</Select></Query></QueryList>", SecurityElement.Escape(logName));

                EventLogQuery eventLogQuery = new EventLogQuery(logName, PathType.LogName, xml);
                eventLogQuery.Session = eventLogSession;
                
                var msAppLogWatcher = new ServerManagerLib::System.Diagnostics.Eventing.Reader.EventLogWatcher(eventLogQuery);
                msAppLogWatcher.EventRecordWritten += watcher_EventRecordWritten;
                // Enabling starts delivery; records then arrive through callbacks raised by the
                // watcher, not on this object's worker thread.
                msAppLogWatcher.Enabled = true;
                eventLogWatcher = msAppLogWatcher;
            }
            else
            {
                ManagementScope managementScope = WmiHelper.GetManagementScope(hostCfg);
                managementScope.Connect();

                // Backslashes are doubled and single quotes escaped so the name fits inside the
                // quoted WQL literal; a null name becomes an empty one.
                string escapedLogName = (logName ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
                // 'within 1' has WMI poll once a second for new Win32_NTLogEvent instances,
                // limited to entries of this log.
                string query = string.Format("Select * from __InstanceCreationEvent within 1 Where TargetInstance ISA 'Win32_NTLogEvent' and TargetInstance.LogFile = '{0}'", escapedLogName);

                watcher = new ManagementEventWatcher(managementScope, new EventQuery(query));
                // A three-second timeout makes WaitForNextEvent return regularly, so Run can
                // notice signalClose instead of blocking indefinitely.
                watcher.Options.Timeout = new TimeSpan(0, 0, 3);

                Start();
            }
        }

        /// <summary>
        /// Any failure is logged here, so an exception from one record never propagates back into
        /// the watcher that raised the callback.
        /// </summary>
        void watcher_EventRecordWritten(object sender, EventRecordWrittenEventArgs e)
        {
            try
            {
                CBEventLogEntry cbEvent = new CBEventLogEntry(e.EventRecord, true);
                cbEvent.Id = currentId++;
                smpImpl.OnEventLogEntryReceived(hostCfg, cbEvent);
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        public HostCfg HostCfg
        {
            get
            {
                return hostCfg;
            }
        }

        public string LogName
        {
            get
            {
                return logName;
            }
        }

        protected override void Run()
        {
            try
            {
                while (!signalClose)
                {
                    if (!isMsAppLog)
                    {
                        CBEventLogEntry cbEvent = WaitForNextEvent();

                        if (cbEvent != null)
                        {
                            cbEvent.Id = currentId++;
                            smpImpl.OnEventLogEntryReceived(hostCfg, cbEvent);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
        }

        private CBEventLogEntry WaitForNextEvent()
        {
            try
            {
                // Blocks for up to the three-second timeout set in the constructor.
                return new CBEventLogEntry(watcher.WaitForNextEvent());
            }
            catch (ManagementException e)
            {
                // A timeout only means no entry arrived; returning null lets Run loop back and
                // check signalClose.
                if (e.ErrorCode == ManagementStatus.Timedout)
                {
                    return null;
                }

                throw;
            }
            catch (AccessViolationException)
            {
                // An access violation raised while closing is treated as a normal end; at any
                // other time it is rethrown and ends Run through its catch.
                if (signalClose)
                {
                    return null;
                }

                throw;
            }
        }

        public override void SignalClose()
        {
            try
            {
                base.SignalClose();

                // Only the isMsAppLog route sets this field; any exception from closing is
                // swallowed, so SignalClose never throws.
                if (eventLogWatcher != null)
                {
                    eventLogWatcher.Dispose();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
