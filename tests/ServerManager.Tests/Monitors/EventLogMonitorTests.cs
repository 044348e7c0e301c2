using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Filters;
using ServerManager.Lib.Logs.Evt;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.EventLog;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Backup;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation;
using ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor;
using ServerManager.Tests.Logs;
using Xunit;

namespace ServerManager.Tests.Monitors
{
    // Job 3, log family: the event log monitor, consolidation and backup of this machine's Application log, over the
    // event log Mono serves (a store in a temp folder), as the service runs them (through WMI here).
    public class EventLogMonitorTests
    {
        private static MonitorResult Run(HostCfg host, TemplateCfg tc)
        {
            return TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null).Execute(false, true, true);
        }

        // A new error entry that the filter (errors of the source) matches turns the monitor Critical; its first run
        // only marks where the log stands.
        [Fact]
        public void Monitor_NewMatchingEntry_Alerts()
        {
            using (TempDats t = new TempDats())
            using (TempEventLogStore store = new TempEventLogStore())
            {
                store.Write("old error", EventLogEntryType.Error, 3);
                FilterCfg filter = new FilterCfg(t.Dats, FilterTypes.EventLogSimple, 0) { Name = "errors" };
                ((SimpleFilterCfg)filter.BaseCfg).AddItem(new SimpleFilterCriteriaCfg(new SimpleFilterCriteriaCfg { EventLogEntryTypes = EventLogEntryType.Error, Source = TempEventLogStore.Source }));
                t.Dats.FiltersDat.SetItem(filter, true);
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.EventLogMonitor);
                EventLogMonitorTemplateCfg cfg = (EventLogMonitorTemplateCfg)tc.BaseCfg;
                cfg.AddLog("Application");
                EventLogFilterActionAssignmentCfg faa = new EventLogFilterActionAssignmentCfg(t.Dats) { FilterId = filter.Id, SetMonitorState = true, MonitorState = MonitorStates.Critical };
                cfg.LogCfgs[0].Set(faa);
                t.Dats.TemplatesDat.SetItem(tc, true);
                SystemStatus.Load();

                Assert.Equal(MonitorStates.OK, Run(host, tc).MonitorState);
                System.Threading.Thread.Sleep(1100);
                store.Write("disk full", EventLogEntryType.Error, 7);

                Assert.Equal(MonitorStates.Critical, Run(host, tc).MonitorState);
            }
        }

        // The consolidation stores the log's entries in the log repository under the host and log.
        [Fact]
        public void Consolidation_StoresTheEntriesInTheRepository()
        {
            using (TempDats t = new TempDats())
            using (TempEventLogStore store = new TempEventLogStore())
            {
                store.Write("started", EventLogEntryType.Information, 1);
                store.Write("disk full", EventLogEntryType.Error, 7);
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.EventLogConsolidation);
                ((EventLogConsolidationTemplateCfg)tc.BaseCfg).AddLog("Application");
                t.Dats.TemplatesDat.SetItem(tc, true);
                SystemStatus.Load();

                Assert.Equal(MonitorStates.OK, Run(host, tc).MonitorState);

                IRepositoryEventLog rep = EventLogRepositoryFactory.Create(t.Dats, host.Host, "Application");
                rep.Open();
                var stored = new List<string>();
                for (CBEventLogEntry e = rep.GetNext(); e != null; e = rep.GetNext())
                    stored.Add(e.Level + " " + e.EventIdentifier + " " + e.Message);
                rep.Close();
                Assert.Equal(new[] { "Error 7 disk full", "Information 1 started" }, stored);
            }
        }

        // Job 3: the next run asks for the entries since the newest one it stored, to the second as Windows keeps event
        // times; the entries of that second come back with the new one and are no "outside the requested range" error.
        [Fact]
        public void Consolidation_NextRun_LogsNoRangeError()
        {
            using (TempDats t = new TempDats())
            using (TempEventLogStore store = new TempEventLogStore())
            {
                store.Write("started", EventLogEntryType.Information, 1);
                System.Threading.Thread.Sleep(50);
                store.Write("disk full", EventLogEntryType.Error, 7);
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.EventLogConsolidation);
                ((EventLogConsolidationTemplateCfg)tc.BaseCfg).AddLog("Application");
                t.Dats.TemplatesDat.SetItem(tc, true);
                SystemStatus.Load();
                var errors = new List<string>();
                Logger.LogMessageReceivedDelegate onLog = m => { if (m.Message.Contains("outside the requested")) lock (errors) errors.Add(m.Message); };
                Logger.OnLogMessageReceived += onLog;
                try
                {
                    Run(host, tc);
                    store.Write("disk freed", EventLogEntryType.Information, 8);
                    Run(host, tc);
                }
                finally
                {
                    Logger.OnLogMessageReceived -= onLog;
                }

                Assert.Empty(errors);
            }
        }

        // Backup and clear: the log is written to the backup file in the .evt format, which the .evt reader reads
        // back, and is then empty.
        [Fact]
        public void Backup_WithClear_WritesAnEvtFileAndEmptiesTheLog()
        {
            using (TempDats t = new TempDats())
            using (TempEventLogStore store = new TempEventLogStore())
            {
                store.Write("disk full", EventLogEntryType.Error, 7);
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.EventLogBackup);
                EventLogBackupTemplateCfg cfg = (EventLogBackupTemplateCfg)tc.BaseCfg;
                cfg.AddLog("Application");
                var log = (ServerManager.Lib.Templates.LogMonitors.EventLog.Backup.LogCfg)cfg.GetLog("Application");
                log.FileName = Path.Combine(t.Dir, "backups", "{LOG}.evt");
                log.Compress = false;
                log.Clear = true;
                t.Dats.TemplatesDat.SetItem(tc, true);
                SystemStatus.Load();

                MonitorResult result = Run(host, tc);

                Assert.Equal(MonitorStates.OK, result.MonitorState);
                var parser = new EvtParser("Application", Path.Combine(t.Dir, "backups", "Application.evt"));
                parser.Open();
                CBEventLogEntry e = parser.GetNext();
                Assert.Equal(EventLogEntryType.Error, e.Level);
                Assert.Equal(7u, e.EventIdentifier);
                Assert.Equal(new[] { "disk full" }, e.InsertionStrings);
                Assert.Null(parser.GetNext());
                Assert.Equal(0, new EventLog("Application").Entries.Count);
            }
        }
    }
}
