using System;
using System.Collections.Generic;
using System.Threading;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors.LogMonitors.Syslog.Monitor
{
    /// <summary>
    /// Watches the syslog entries that the UDP and TCP syslog servers receive from its host on a
    /// thread of its own (the template does not scan): each entry goes through the filters of the
    /// state, which fire their actions, and the most severe status a filter returns becomes the
    /// monitor's state.
    /// </summary>
    public class SyslogMonitor : BaseFunctionMonitor
    {
        private StateDat typeState;
        private Thread t;
        private readonly Queue<SyslogEntry> queue = new Queue<SyslogEntry>();
        private readonly AutoResetEvent entryQueued = new AutoResetEvent(false);

        public SyslogMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {
        }

        protected override void Initialize(bool controlThread)
        {
            base.Initialize(controlThread);
            typeState = (StateDat)state;
        }

        /// <summary>
        /// The flag is set before the thread starts, so a second call cannot start a second one.
        /// </summary>
        public override void Start()
        {
            if (!isRunning)
            {
                isRunning = true;
                t = new Thread(ReceiveThread);
                t.IsBackground = true;
                t.Start();
            }
        }

        public override void SignalStop()
        {
            if (isRunning)
            {
                signalStop = true;
                entryQueued.Set();
            }
        }

        private void OnSyslogEntryReceived(HostCfg sender, SyslogEntry entry)
        {
            if (sender.Id != hostCfg.Id) return;

            lock (queue)
            {
                queue.Enqueue(entry);
            }
            entryQueued.Set();
        }

        private void Subscribe(bool subscribe)
        {
            foreach (ISyslogServer server in new ISyslogServer[] { SyslogServerHelper.IUdpSyslogServer, SyslogServerHelper.ITcpSyslogServer })
            {
                if (server == null) continue;
                if (subscribe) server.OnSyslogEntryReceived += OnSyslogEntryReceived;
                else server.OnSyslogEntryReceived -= OnSyslogEntryReceived;
            }
        }

        /// <summary>
        /// Publishes an OK "Monitoring..." state, then handles the queued entries until signalled
        /// to stop; the wait ends at least once a second to check the stop flag.
        /// </summary>
        private void ReceiveThread()
        {
            try
            {
                Subscribe(true);
                Status(Priority.Info, "Monitoring syslog entries...");
                SetResult(MonitorStates.OK, "Monitoring...");

                while (!signalStop)
                {
                    entryQueued.WaitOne(1000);
                    if (signalStop) break;

                    try
                    {
                        HandleEntries();
                    }
                    catch (Exception ex)
                    {
                        Status(Priority.Error, ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogUnhandledException(ex);
            }
            finally
            {
                Subscribe(false);
                Status(Priority.Info, "Stopped.");
                isRunning = false;
                if (observer != null) observer.Complete(this);
            }
        }

        /// <summary>
        /// Runs the queued entries through the filters under the state lock; a new state is saved
        /// only when a filter returns a status.
        /// </summary>
        private void HandleEntries()
        {
            List<SyslogEntry> entries;
            lock (queue)
            {
                entries = new List<SyslogEntry>(queue);
                queue.Clear();
            }

            if (entries.Count == 0) return;

            typeState.Lock(true);

            try
            {
                typeState.SynchronizeObjectPointer(this);
                FilterImpl[] filterImpls = typeState.FilterImpls;
                MonitorStatus maxMonitorStatus = null;

                foreach (SyslogEntry e in entries)
                {
                    foreach (FilterImpl f in filterImpls)
                    {
                        f.HandleEntry(e);
                    }
                }

                foreach (FilterImpl f in filterImpls)
                {
                    MonitorStatus monitorStatus = f.Execute(this);

                    if (monitorStatus != null && (maxMonitorStatus == null || monitorStatus.MonitorState > maxMonitorStatus.MonitorState))
                    {
                        maxMonitorStatus = monitorStatus;
                    }
                }

                if (maxMonitorStatus != null)
                {
                    SetResult(maxMonitorStatus.MonitorState, maxMonitorStatus.Message);
                }
            }
            finally
            {
                typeState.UnLock();
            }
        }

        private void SetResult(MonitorStates monitorState, string message)
        {
            SyslogMonitorResult result = new SyslogMonitorResult(DateTime.Now);
            result.MonitorState = monitorState;
            result.Message = message;
            result.EndTime = result.StartTime;

            SaveState(typeState, result, true, false);

            NotifyListeners(templateCfg, result.MonitorState, result.ShortMessage);
            NotifyListeners(typeState);
        }

        /// <summary>
        /// One pass over the entries queued so far; the result is the state's last result.
        /// </summary>
        protected override MonitorResult Execute()
        {
            HandleEntries();
            MonitorResult last = typeState.Result;
            return last == null ? new SyslogMonitorResult(DateTime.Now) : new SyslogMonitorResult(last);
        }
    }
}
