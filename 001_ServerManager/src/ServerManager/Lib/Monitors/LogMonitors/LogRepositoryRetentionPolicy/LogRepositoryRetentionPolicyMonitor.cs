using System;
using System.Collections.Generic;

using ServerManager.Lib.Filters;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy;

namespace ServerManager.Lib.Monitors.LogMonitors.LogRepositoryRetentionPolicy
{
    /// <summary>
    /// Removes the host's consolidated event log, syslog and text log entries that the template's
    /// filter selects (all when FilterId is 0) and that are older than MaxDays from the primary
    /// log repository, with TruncateOptions.Archive after copying them into the same logs of the
    /// archive repository; with TruncateArchiveEnabled, also the archived entries older than
    /// MaxArchiveDays.
    /// </summary>
    public class LogRepositoryRetentionPolicyMonitor : BaseServerMonitor
    {
        public LogRepositoryRetentionPolicyMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {
        }

        protected override MonitorResult Execute()
        {
            LogRepositoryRetentionPolicyTemplateCfg cfg = (LogRepositoryRetentionPolicyTemplateCfg)templateCfg.BaseCfg;
            FilterCfg filterCfg = cfg.FilterId == 0 ? null : Dats.FiltersDat.GetItem(cfg.FilterId);
            int removed = 0;

            if (cfg.TruncateOption == TruncateOptions.Archive && Dats.DataProvidersDat.ArchiveDataProviderCfg == null)
            {
                throw new MonitorException("No archive log repository is configured; set one in the data providers or choose Remove.");
            }

            if (cfg.TruncateOption != TruncateOptions.None)
            {
                DateTime minDT = DateTime.Now.AddDays(-cfg.MaxDays);
                List<IRepositoryLog> archives = cfg.TruncateOption == TruncateOptions.Archive ? new List<IRepositoryLog>() : null;
                List<IRepositoryLog> logs = GetLogs(false, archives);
                for (int i = 0; i < logs.Count; i++)
                {
                    if (archives != null)
                    {
                        Archive(logs[i], archives[i], filterCfg, minDT);
                    }
                    removed += Truncate(logs[i], filterCfg, minDT);
                }
            }

            if (cfg.TruncateArchiveEnabled)
            {
                DateTime minDT = DateTime.Now.AddDays(-cfg.MaxArchiveDays);
                foreach (IRepositoryLog log in GetLogs(true))
                {
                    removed += Truncate(log, filterCfg, minDT);
                }
            }

            MonitorResult result = new MonitorResult();
            result.Message = string.Format("Removed {0} entries of {1} from the log repository.", removed, hostCfg.Host);
            Status(Priority.Info, result.Message);
            return result;
        }

        private int Truncate(IRepositoryLog log, FilterCfg filterCfg, DateTime minDT)
        {
            if (signalStop)
            {
                throw new Exception(CANCELED_MSG);
            }
            Status(Priority.Debug, string.Format("Truncating '{0}' before {1}...", log.FullName, minDT));
            return log.Truncate(filterCfg, minDT);
        }

        /// <summary>
        /// Copies the log's entries up to minDT that the filter selects (all without one) into the
        /// same log of the archive repository.
        /// </summary>
        private void Archive(IRepositoryLog log, IRepositoryLog archive, FilterCfg filterCfg, DateTime minDT)
        {
            Status(Priority.Debug, string.Format("Archiving '{0}' before {1}...", log.FullName, minDT));
            log.StartArchiveSession(minDT);
            archive.StartSession();
            try
            {
                if (log is IRepositoryEventLog events)
                    for (CBEventLogEntry e = events.GetNext(); e != null; e = events.GetNext())
                        if (filterCfg == null || filterCfg.BaseCfg.IsMatch(e)) ((IRepositoryEventLog)archive).WriteToSession(e);
                if (log is IRepositorySyslog syslog)
                    for (SyslogEntry e = syslog.GetNext(); e != null; e = syslog.GetNext())
                        if (filterCfg == null || filterCfg.BaseCfg.IsMatch(e)) ((IRepositorySyslog)archive).WriteToSession(e);
                if (log is IRepositoryTextLog textLog)
                    for (TextLogEntry e = textLog.GetNext(); e != null; e = textLog.GetNext())
                        if (filterCfg == null || filterCfg.BaseCfg.IsMatch(e)) ((IRepositoryTextLog)archive).WriteToSession(e);
                archive.CommitSession(ref signalStop);
                log.CommitArchiveSession();
            }
            catch (Exception)
            {
                archive.CloseSession();
                log.CloseSession();
                throw;
            }
        }

        /// <summary>
        /// The host's logs of the primary repository, or of the archive repository; archives, when
        /// given, takes the archive repository's log for each primary one.
        /// </summary>
        private List<IRepositoryLog> GetLogs(bool archive, List<IRepositoryLog> archives = null)
        {
            List<IRepositoryLog> logs = new List<IRepositoryLog>();
            IRepository repository = RepositoryFactory.Create(archive ? Dats.DataProvidersDat.ArchiveDataProviderCfg : Dats.DataProvidersDat.PrimaryDataProviderCfg);
            string host = hostCfg.Host;

            foreach (string log in repository.GetEventLogs(host))
            {
                logs.Add(archive ? EventLogRepositoryFactory.CreateArchive(Dats, host, log) : EventLogRepositoryFactory.Create(Dats, host, log));
                archives?.Add(EventLogRepositoryFactory.CreateArchive(Dats, host, log));
            }
            if (repository.GetSyslogs().Contains(host.ToUpper()))
            {
                logs.Add(archive ? SyslogRepositoryFactory.CreateArchive(Dats, host) : SyslogRepositoryFactory.Create(Dats, host));
                archives?.Add(SyslogRepositoryFactory.CreateArchive(Dats, host));
            }
            if (!archive)
            {
                foreach (string log in repository.GetTextLogs(host))
                {
                    logs.Add(TextLogRepositoryFactory.Create(Dats, host, log));
                    archives?.Add(TextLogRepositoryFactory.CreateArchive(Dats, host, log));
                }
            }
            return logs;
        }
    }
}
