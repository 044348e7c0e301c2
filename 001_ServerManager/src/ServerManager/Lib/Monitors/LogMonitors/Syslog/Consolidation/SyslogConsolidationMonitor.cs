using System;
using System.Collections.Generic;
using System.Threading;

using ServerManager.Lib.Filters;
using ServerManager.Lib.History;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.Syslog.Consolidation;

namespace ServerManager.Lib.Monitors.LogMonitors.Syslog.Consolidation
{
    /// <summary>
    /// Saves the syslog entries that the UDP and TCP syslog servers receive from its host to the
    /// log repository, on a thread of its own (the template does not scan). Entries the
    /// consolidation filter refuses are counted and dropped. Each batch of entries is one run: its
    /// state is saved and its actions fire like any function monitor's.
    /// </summary>
    public class SyslogConsolidationMonitor : BaseFunctionMonitor
    {
        private SyslogConsolidationTemplateCfg typeCfg;
        private Thread t;
        private readonly Queue<SyslogEntry> queue = new Queue<SyslogEntry>();
        private readonly AutoResetEvent entryQueued = new AutoResetEvent(false);

        public SyslogConsolidationMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {
        }

        protected override void Initialize(bool controlThread)
        {
            base.Initialize(controlThread);
            typeCfg = (SyslogConsolidationTemplateCfg)templateCfg.BaseCfg;
        }

        /// <summary>
        /// The flag is set before the thread starts, so a second call cannot start a second one.
        /// The servers are subscribed before Start returns, so an entry received right after the
        /// monitor is started (a new sender's first message) is queued.
        /// </summary>
        public override void Start()
        {
            if (!isRunning)
            {
                isRunning = true;
                Subscribe(true);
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
        /// Runs a batch whenever entries are queued, until signalled to stop; the wait ends at
        /// least once a second to check the stop flag.
        /// </summary>
        private void ReceiveThread()
        {
            try
            {
                Status(Priority.Info, "Consolidating syslog entries...");

                while (!signalStop)
                {
                    entryQueued.WaitOne(1000);
                    if (signalStop) break;

                    bool pending;
                    lock (queue)
                    {
                        pending = queue.Count > 0;
                    }

                    if (pending)
                    {
                        startTime = DateTime.Now;
                        Execute(false, true, false);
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
        /// Writes the queued entries in one repository session; an entry the consolidation filter
        /// refuses is counted as filtered.
        /// </summary>
        protected override MonitorResult Execute()
        {
            List<SyslogEntry> entries;
            lock (queue)
            {
                entries = new List<SyslogEntry>(queue);
                queue.Clear();
            }

            SyslogConsolidationResult result = new SyslogConsolidationResult(startTime);
            FilterCfg consFilterCfg = typeCfg.ConsolidationFilterCfg;
            int filtered = 0, written = 0;
            IRepositorySyslog rel = SyslogRepositoryFactory.Create(Dats, hostCfg.Host);

            try
            {
                rel.StartSession();

                foreach (SyslogEntry e in entries)
                {
                    if (consFilterCfg != null && !consFilterCfg.BaseCfg.IsMatch(e))
                    {
                        filtered++;
                        continue;
                    }

                    rel.WriteToSession(e);
                    written++;
                }

                if (written > 0)
                {
                    rel.CommitSession(ref signalStop);
                }
            }
            finally
            {
                rel.CloseSession();
                rel.Close();
            }

            result.MonitorState = MonitorStates.OK;
            result.Message = string.Format("Received: {0}  Filtered: {1}  Saved: {2}", entries.Count, filtered, written);
            result.EndTime = DateTime.Now;
            Status(Priority.Debug, result.Message);
            return result;
        }
    }
}
