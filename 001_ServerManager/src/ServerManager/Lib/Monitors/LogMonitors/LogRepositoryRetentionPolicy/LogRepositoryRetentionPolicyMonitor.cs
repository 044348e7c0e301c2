using System;
using System.Collections.Generic;

using ServerManager.Lib.Filters;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy;

namespace ServerManager.Lib.Monitors.LogMonitors.LogRepositoryRetentionPolicy
{
    /// <summary>
    /// Removes the host's consolidated event log, syslog and text log entries that the template's
    /// filter selects (all when FilterId is 0) and that are older than MaxDays from the primary
    /// log repository; with TruncateArchiveEnabled, also the archived entries older than
    /// MaxArchiveDays. Moving entries to the archive (TruncateOptions.Archive) is not done here:
    /// such a run fails with a message.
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

            if (cfg.TruncateOption == TruncateOptions.Archive)
            {
                throw new MonitorException("Archiving consolidated log data is not available; choose Remove.");
            }

            if (cfg.TruncateOption == TruncateOptions.Remove)
            {
                DateTime minDT = DateTime.Now.AddDays(-cfg.MaxDays);
                foreach (IRepositoryLog log in GetLogs(false))
                {
                    removed += Truncate(log, filterCfg, minDT);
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
        /// The host's logs of the primary repository, or of the archive repository.
        /// </summary>
        private List<IRepositoryLog> GetLogs(bool archive)
        {
            List<IRepositoryLog> logs = new List<IRepositoryLog>();
            IRepository repository = RepositoryFactory.Create(archive ? Dats.DataProvidersDat.ArchiveDataProviderCfg : Dats.DataProvidersDat.PrimaryDataProviderCfg);
            string host = hostCfg.Host;

            foreach (string log in repository.GetEventLogs(host))
            {
                logs.Add(archive ? EventLogRepositoryFactory.CreateArchive(Dats, host, log) : EventLogRepositoryFactory.Create(Dats, host, log));
            }
            if (repository.GetSyslogs().Contains(host.ToUpper()))
            {
                logs.Add(archive ? SyslogRepositoryFactory.CreateArchive(Dats, host) : SyslogRepositoryFactory.Create(Dats, host));
            }
            if (!archive)
            {
                foreach (string log in repository.GetTextLogs(host))
                {
                    logs.Add(TextLogRepositoryFactory.Create(Dats, host, log));
                }
            }
            return logs;
        }
    }
}
