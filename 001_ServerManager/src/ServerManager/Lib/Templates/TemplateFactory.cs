using System;
using System.IO;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// Builds the type-specific part of a template (its BaseTemplateTypeCfg) from its type, and
    /// hands on to it what depends on the type: the monitor, its state and its detail view.
    /// </summary>
    public static class TemplateFactory
    {
        /// <summary>
        /// The type whose templates are made from a URL.
        /// </summary>
        public const TemplateTypes HTTP = TemplateTypes.Http;

        /// <summary>
        /// Gives templateCfg a new body of the given type with its default values.
        /// </summary>
        public static BaseTemplateTypeCfg CreateBaseCfg(TemplateTypes templateType, TemplateCfg templateCfg)
        {
            BaseTemplateTypeCfg cfg = NewBaseCfg(templateType, templateCfg);
            templateCfg.BaseCfg = cfg;
            return cfg;
        }

        static BaseTemplateTypeCfg NewBaseCfg(TemplateTypes templateType, TemplateCfg templateCfg)
        {
            switch (templateType)
            {
                case TemplateTypes.AccountLockout:
                    return new ServerManager.Lib.Templates.AccountLockout.AccountLockoutTemplateCfg(templateCfg);
                case TemplateTypes.ActiveDirectory:
                    return new ServerManager.Lib.Templates.ServerMonitors.ActiveDirectory.ActiveDirectoryTemplateCfg(templateCfg);
                case TemplateTypes.Cpu:
                    return new ServerManager.Lib.Templates.ServerMonitors.Cpu.CpuTemplateCfg(templateCfg);
                case TemplateTypes.CreateProcess:
                    return new ServerManager.Lib.Templates.ServerMonitors.CreateProcess.CreateProcessTemplateCfg(templateCfg);
                case TemplateTypes.Defrag:
                    return new ServerManager.Lib.Templates.DiskMonitors.Defrag.DefragTemplateCfg(templateCfg);
                case TemplateTypes.DigitalSignatureExpiration:
                    return new ServerManager.Lib.Templates.DigitalSignatureExpiration.DigitalSignatureExpirationTemplateCfg(templateCfg);
                case TemplateTypes.DirectoryCleaner:
                    return new ServerManager.Lib.Templates.DiskMonitors.DirectoryCleaner.DirectoryCleanerTemplateCfg(templateCfg);
                case TemplateTypes.DirectorySize:
                    return new ServerManager.Lib.Templates.DiskMonitors.DirectorySize.DirectorySizeTemplateCfg(templateCfg);
                case TemplateTypes.DirectoryWatcher:
                    return new ServerManager.Lib.Templates.DiskMonitors.DirectoryWatcher.DirectoryWatcherTemplateCfg(templateCfg);
                case TemplateTypes.DiskSpace:
                    return new ServerManager.Lib.Templates.DiskMonitors.DiskSpace.DiskSpaceTemplateCfg(templateCfg);
                case TemplateTypes.Dns:
                    return new ServerManager.Lib.Templates.ServerMonitors.Dns.DnsTemplateCfg(templateCfg);
                case TemplateTypes.Dnsbl:
                    return new ServerManager.Lib.Templates.ServerMonitors.Dnsbl.DnsblTemplateCfg(templateCfg);
                case TemplateTypes.DomainExpiration:
                    return new ServerManager.Lib.Templates.ServerMonitors.DomainExpiration.DomainExpirationTemplateCfg(templateCfg);
                case TemplateTypes.EventLogConsolidation:
                    return new ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation.EventLogConsolidationTemplateCfg(templateCfg);
                case TemplateTypes.FileConsolidation:
                    return new ServerManager.Lib.Templates.LogMonitors.FileConsolidation.FileConsolidationTemplateCfg(templateCfg);
                case TemplateTypes.FileCount:
                    return new ServerManager.Lib.Templates.DiskMonitors.FileCount.FileCountTemplateCfg(templateCfg);
                case TemplateTypes.FileSize:
                    return new ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg(templateCfg);
                case TemplateTypes.Ftp:
                    return new ServerManager.Lib.Templates.ServerMonitors.Ftp.FtpTemplateCfg(templateCfg);
                case TemplateTypes.Http:
                    return new ServerManager.Lib.Templates.ServerMonitors.Http.HttpTemplateCfg(templateCfg);
                case TemplateTypes.IdleFile:
                    return new ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile.IdleFileTemplateCfg(templateCfg);
                case TemplateTypes.MySql:
                    return new ServerManager.Lib.Templates.ServerMonitors.MySql.MySqlTemplateCfg(templateCfg);
                case TemplateTypes.Ntp:
                    return new ServerManager.Lib.Templates.Ntp.NtpTemplateCfg(templateCfg);
                case TemplateTypes.PerformanceCounter:
                    return new ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter.PerformanceCounterTemplateCfg(templateCfg);
                case TemplateTypes.Pop3:
                    return new ServerManager.Lib.Templates.ServerMonitors.Pop3.Pop3TemplateCfg(templateCfg);
                case TemplateTypes.ProcessResources:
                    return new ServerManager.Lib.Templates.ServerMonitors.ProcessResources.ProcessResourcesTemplateCfg(templateCfg);
                case TemplateTypes.Smart:
                    return new ServerManager.Lib.Templates.DiskMonitors.Smart.SmartTemplateCfg(templateCfg);
                case TemplateTypes.SnmpGet:
                    return new ServerManager.Lib.Templates.ServerMonitors.SnmpGet.SnmpGetTemplateCfg(templateCfg);
                case TemplateTypes.SnmpTrap:
                    return new ServerManager.Lib.Templates.SnmpTraps.SnmpTrapTemplateCfg(templateCfg);
                case TemplateTypes.SyslogBackup:
                    return new ServerManager.Lib.Templates.LogMonitors.Syslog.Backup.SyslogBackupTemplateCfg(templateCfg);
                case TemplateTypes.SyslogConsolidation:
                    return new ServerManager.Lib.Templates.LogMonitors.Syslog.Consolidation.SyslogConsolidationTemplateCfg(templateCfg);
                case TemplateTypes.TempFiles:
                    return new ServerManager.Lib.Templates.TempFiles.TempFilesTemplateCfg(templateCfg);
                case TemplateTypes.TextLogConsolidation:
                    return new ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation.TextLogConsolidationTemplateCfg(templateCfg);
                case TemplateTypes.TextLogMonitor:
                    return new ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor.TextLogMonitorTemplateCfg(templateCfg);
                case TemplateTypes.WindowsService:
                    return new ServerManager.Lib.Templates.ServerMonitors.WindowsService.WindowsServiceTemplateCfg(templateCfg);
                case TemplateTypes.WindowsSslCertExpiration:
                    return new ServerManager.Lib.Templates.WindowsSslCertExpiration.WindowsSslCertExpirationTemplateCfg(templateCfg);
                case TemplateTypes.Email:
                    return new ServerManager.Lib.Templates.ServerMonitors.Email.EmailTemplateCfg(templateCfg);
                case TemplateTypes.EventLogMonitor:
                    return new ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor.EventLogMonitorTemplateCfg(templateCfg);
                case TemplateTypes.Imap:
                    return new ServerManager.Lib.Templates.ServerMonitors.Imap.ImapTemplateCfg(templateCfg);
                case TemplateTypes.LogRepositoryRetentionPolicy:
                    return new ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy.LogRepositoryRetentionPolicyTemplateCfg(templateCfg);
                case TemplateTypes.Odbc:
                    return new ServerManager.Lib.Templates.ServerMonitors.Odbc.OdbcTemplateCfg(templateCfg);
                case TemplateTypes.Registry:
                    return new ServerManager.Lib.Templates.ServerMonitors.Registry.RegistryTemplateCfg(templateCfg);
                case TemplateTypes.SyslogMonitor:
                    return new ServerManager.Lib.Templates.LogMonitors.Syslog.Monitor.SyslogMonitorTemplateCfg(templateCfg);
                case TemplateTypes.Memory:
                    return new ServerManager.Lib.Templates.ServerMonitors.Memory.MemoryTemplateCfg(templateCfg);
                case TemplateTypes.Oracle:
                    return new ServerManager.Lib.Templates.ServerMonitors.Oracle.OracleTemplateCfg(templateCfg);
                case TemplateTypes.Ping:
                    return new ServerManager.Lib.Templates.ServerMonitors.Ping.PingTemplateCfg(templateCfg);
                case TemplateTypes.Process:
                    return new ServerManager.Lib.Templates.ServerMonitors.Process.ProcessTemplateCfg(templateCfg);
                case TemplateTypes.Smtp:
                    return new ServerManager.Lib.Templates.ServerMonitors.Smtp.SmtpTemplateCfg(templateCfg);
                case TemplateTypes.SqlServer:
                    return new ServerManager.Lib.Templates.ServerMonitors.SqlServer.SqlServerTemplateCfg(templateCfg);
                case TemplateTypes.SslCertExpiration:
                    return new ServerManager.Lib.Templates.ServerMonitors.SslCertExpiration.SslCertExpirationTemplateCfg(templateCfg);
                case TemplateTypes.Tcp:
                    return new ServerManager.Lib.Templates.ServerMonitors.Tcp.TcpTemplateCfg(templateCfg);
                case TemplateTypes.Throughput:
                    return new ServerManager.Lib.Templates.ServerMonitors.Throughput.ThroughputTemplateCfg(templateCfg);
                case TemplateTypes.EventLogBackup:
                    return new ServerManager.Lib.Templates.LogMonitors.EventLog.Backup.EventLogBackupTemplateCfg(templateCfg);
                default:
                    throw new NotSupportedException(string.Format("Unknown template type {0}", templateType));
            }
        }

        /// <summary>
        /// Reads the body of the given type as its SerializeOut wrote it.
        /// </summary>
        public static BaseTemplateTypeCfg CreateBaseCfg(TemplateTypes templateType, TemplateCfg templateCfg, BinaryReader br)
        {
            switch (templateType)
            {
                case TemplateTypes.AccountLockout:
                    return new ServerManager.Lib.Templates.AccountLockout.AccountLockoutTemplateCfg(templateCfg, br);
                case TemplateTypes.ActiveDirectory:
                    return new ServerManager.Lib.Templates.ServerMonitors.ActiveDirectory.ActiveDirectoryTemplateCfg(templateCfg, br);
                case TemplateTypes.Cpu:
                    return new ServerManager.Lib.Templates.ServerMonitors.Cpu.CpuTemplateCfg(templateCfg, br);
                case TemplateTypes.CreateProcess:
                    return new ServerManager.Lib.Templates.ServerMonitors.CreateProcess.CreateProcessTemplateCfg(templateCfg, br);
                case TemplateTypes.Defrag:
                    return new ServerManager.Lib.Templates.DiskMonitors.Defrag.DefragTemplateCfg(templateCfg, br);
                case TemplateTypes.DigitalSignatureExpiration:
                    return new ServerManager.Lib.Templates.DigitalSignatureExpiration.DigitalSignatureExpirationTemplateCfg(templateCfg, br);
                case TemplateTypes.DirectoryCleaner:
                    return new ServerManager.Lib.Templates.DiskMonitors.DirectoryCleaner.DirectoryCleanerTemplateCfg(templateCfg, br);
                case TemplateTypes.DirectorySize:
                    return new ServerManager.Lib.Templates.DiskMonitors.DirectorySize.DirectorySizeTemplateCfg(templateCfg, br);
                case TemplateTypes.DirectoryWatcher:
                    return new ServerManager.Lib.Templates.DiskMonitors.DirectoryWatcher.DirectoryWatcherTemplateCfg(templateCfg, br);
                case TemplateTypes.DiskSpace:
                    return new ServerManager.Lib.Templates.DiskMonitors.DiskSpace.DiskSpaceTemplateCfg(templateCfg, br);
                case TemplateTypes.Dns:
                    return new ServerManager.Lib.Templates.ServerMonitors.Dns.DnsTemplateCfg(templateCfg, br);
                case TemplateTypes.Dnsbl:
                    return new ServerManager.Lib.Templates.ServerMonitors.Dnsbl.DnsblTemplateCfg(templateCfg, br);
                case TemplateTypes.DomainExpiration:
                    return new ServerManager.Lib.Templates.ServerMonitors.DomainExpiration.DomainExpirationTemplateCfg(templateCfg, br);
                case TemplateTypes.EventLogConsolidation:
                    return new ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation.EventLogConsolidationTemplateCfg(templateCfg, br);
                case TemplateTypes.FileConsolidation:
                    return new ServerManager.Lib.Templates.LogMonitors.FileConsolidation.FileConsolidationTemplateCfg(templateCfg, br);
                case TemplateTypes.FileCount:
                    return new ServerManager.Lib.Templates.DiskMonitors.FileCount.FileCountTemplateCfg(templateCfg, br);
                case TemplateTypes.FileSize:
                    return new ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg(templateCfg, br);
                case TemplateTypes.Ftp:
                    return new ServerManager.Lib.Templates.ServerMonitors.Ftp.FtpTemplateCfg(templateCfg, br);
                case TemplateTypes.Http:
                    return new ServerManager.Lib.Templates.ServerMonitors.Http.HttpTemplateCfg(templateCfg, br);
                case TemplateTypes.IdleFile:
                    return new ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile.IdleFileTemplateCfg(templateCfg, br);
                case TemplateTypes.MySql:
                    return new ServerManager.Lib.Templates.ServerMonitors.MySql.MySqlTemplateCfg(templateCfg, br);
                case TemplateTypes.Ntp:
                    return new ServerManager.Lib.Templates.Ntp.NtpTemplateCfg(templateCfg, br);
                case TemplateTypes.PerformanceCounter:
                    return new ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter.PerformanceCounterTemplateCfg(templateCfg, br);
                case TemplateTypes.Pop3:
                    return new ServerManager.Lib.Templates.ServerMonitors.Pop3.Pop3TemplateCfg(templateCfg, br);
                case TemplateTypes.ProcessResources:
                    return new ServerManager.Lib.Templates.ServerMonitors.ProcessResources.ProcessResourcesTemplateCfg(templateCfg, br);
                case TemplateTypes.Smart:
                    return new ServerManager.Lib.Templates.DiskMonitors.Smart.SmartTemplateCfg(templateCfg, br);
                case TemplateTypes.SnmpGet:
                    return new ServerManager.Lib.Templates.ServerMonitors.SnmpGet.SnmpGetTemplateCfg(templateCfg, br);
                case TemplateTypes.SnmpTrap:
                    return new ServerManager.Lib.Templates.SnmpTraps.SnmpTrapTemplateCfg(templateCfg, br);
                case TemplateTypes.SyslogBackup:
                    return new ServerManager.Lib.Templates.LogMonitors.Syslog.Backup.SyslogBackupTemplateCfg(templateCfg, br);
                case TemplateTypes.SyslogConsolidation:
                    return new ServerManager.Lib.Templates.LogMonitors.Syslog.Consolidation.SyslogConsolidationTemplateCfg(templateCfg, br);
                case TemplateTypes.TempFiles:
                    return new ServerManager.Lib.Templates.TempFiles.TempFilesTemplateCfg(templateCfg, br);
                case TemplateTypes.TextLogConsolidation:
                    return new ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation.TextLogConsolidationTemplateCfg(templateCfg, br);
                case TemplateTypes.TextLogMonitor:
                    return new ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor.TextLogMonitorTemplateCfg(templateCfg, br);
                case TemplateTypes.WindowsService:
                    return new ServerManager.Lib.Templates.ServerMonitors.WindowsService.WindowsServiceTemplateCfg(templateCfg, br);
                case TemplateTypes.WindowsSslCertExpiration:
                    return new ServerManager.Lib.Templates.WindowsSslCertExpiration.WindowsSslCertExpirationTemplateCfg(templateCfg, br);
                case TemplateTypes.Email:
                    return new ServerManager.Lib.Templates.ServerMonitors.Email.EmailTemplateCfg(templateCfg, br);
                case TemplateTypes.EventLogMonitor:
                    return new ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor.EventLogMonitorTemplateCfg(templateCfg, br);
                case TemplateTypes.Imap:
                    return new ServerManager.Lib.Templates.ServerMonitors.Imap.ImapTemplateCfg(templateCfg, br);
                case TemplateTypes.LogRepositoryRetentionPolicy:
                    return new ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy.LogRepositoryRetentionPolicyTemplateCfg(templateCfg, br);
                case TemplateTypes.Odbc:
                    return new ServerManager.Lib.Templates.ServerMonitors.Odbc.OdbcTemplateCfg(templateCfg, br);
                case TemplateTypes.Registry:
                    return new ServerManager.Lib.Templates.ServerMonitors.Registry.RegistryTemplateCfg(templateCfg, br);
                case TemplateTypes.SyslogMonitor:
                    return new ServerManager.Lib.Templates.LogMonitors.Syslog.Monitor.SyslogMonitorTemplateCfg(templateCfg, br);
                case TemplateTypes.Memory:
                    return new ServerManager.Lib.Templates.ServerMonitors.Memory.MemoryTemplateCfg(templateCfg, br);
                case TemplateTypes.Oracle:
                    return new ServerManager.Lib.Templates.ServerMonitors.Oracle.OracleTemplateCfg(templateCfg, br);
                case TemplateTypes.Ping:
                    return new ServerManager.Lib.Templates.ServerMonitors.Ping.PingTemplateCfg(templateCfg, br);
                case TemplateTypes.Process:
                    return new ServerManager.Lib.Templates.ServerMonitors.Process.ProcessTemplateCfg(templateCfg, br);
                case TemplateTypes.Smtp:
                    return new ServerManager.Lib.Templates.ServerMonitors.Smtp.SmtpTemplateCfg(templateCfg, br);
                case TemplateTypes.SqlServer:
                    return new ServerManager.Lib.Templates.ServerMonitors.SqlServer.SqlServerTemplateCfg(templateCfg, br);
                case TemplateTypes.SslCertExpiration:
                    return new ServerManager.Lib.Templates.ServerMonitors.SslCertExpiration.SslCertExpirationTemplateCfg(templateCfg, br);
                case TemplateTypes.Tcp:
                    return new ServerManager.Lib.Templates.ServerMonitors.Tcp.TcpTemplateCfg(templateCfg, br);
                case TemplateTypes.Throughput:
                    return new ServerManager.Lib.Templates.ServerMonitors.Throughput.ThroughputTemplateCfg(templateCfg, br);
                case TemplateTypes.EventLogBackup:
                    return new ServerManager.Lib.Templates.LogMonitors.EventLog.Backup.EventLogBackupTemplateCfg(templateCfg, br);
                default:
                    throw new NotSupportedException(string.Format("Unknown template type {0}", templateType));
            }
        }

        /// <summary>
        /// A copy of cfg that belongs to templateCfg.
        /// </summary>
        public static BaseTemplateTypeCfg CreateBaseTemplateCopy(BaseTemplateTypeCfg cfg, TemplateCfg templateCfg)
        {
            switch (cfg.Type)
            {
                case TemplateTypes.AccountLockout:
                    return new ServerManager.Lib.Templates.AccountLockout.AccountLockoutTemplateCfg(templateCfg, (ServerManager.Lib.Templates.AccountLockout.AccountLockoutTemplateCfg)cfg);
                case TemplateTypes.ActiveDirectory:
                    return new ServerManager.Lib.Templates.ServerMonitors.ActiveDirectory.ActiveDirectoryTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.ActiveDirectory.ActiveDirectoryTemplateCfg)cfg);
                case TemplateTypes.Cpu:
                    return new ServerManager.Lib.Templates.ServerMonitors.Cpu.CpuTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Cpu.CpuTemplateCfg)cfg);
                case TemplateTypes.CreateProcess:
                    return new ServerManager.Lib.Templates.ServerMonitors.CreateProcess.CreateProcessTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.CreateProcess.CreateProcessTemplateCfg)cfg);
                case TemplateTypes.Defrag:
                    return new ServerManager.Lib.Templates.DiskMonitors.Defrag.DefragTemplateCfg(templateCfg, (ServerManager.Lib.Templates.DiskMonitors.Defrag.DefragTemplateCfg)cfg);
                case TemplateTypes.DigitalSignatureExpiration:
                    return new ServerManager.Lib.Templates.DigitalSignatureExpiration.DigitalSignatureExpirationTemplateCfg(templateCfg, (ServerManager.Lib.Templates.DigitalSignatureExpiration.DigitalSignatureExpirationTemplateCfg)cfg);
                case TemplateTypes.DirectoryCleaner:
                    return new ServerManager.Lib.Templates.DiskMonitors.DirectoryCleaner.DirectoryCleanerTemplateCfg(templateCfg, (ServerManager.Lib.Templates.DiskMonitors.DirectoryCleaner.DirectoryCleanerTemplateCfg)cfg);
                case TemplateTypes.DirectorySize:
                    return new ServerManager.Lib.Templates.DiskMonitors.DirectorySize.DirectorySizeTemplateCfg(templateCfg, (ServerManager.Lib.Templates.DiskMonitors.DirectorySize.DirectorySizeTemplateCfg)cfg);
                case TemplateTypes.DirectoryWatcher:
                    return new ServerManager.Lib.Templates.DiskMonitors.DirectoryWatcher.DirectoryWatcherTemplateCfg(templateCfg, (ServerManager.Lib.Templates.DiskMonitors.DirectoryWatcher.DirectoryWatcherTemplateCfg)cfg);
                case TemplateTypes.DiskSpace:
                    return new ServerManager.Lib.Templates.DiskMonitors.DiskSpace.DiskSpaceTemplateCfg(templateCfg, (ServerManager.Lib.Templates.DiskMonitors.DiskSpace.DiskSpaceTemplateCfg)cfg);
                case TemplateTypes.Dns:
                    return new ServerManager.Lib.Templates.ServerMonitors.Dns.DnsTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Dns.DnsTemplateCfg)cfg);
                case TemplateTypes.Dnsbl:
                    return new ServerManager.Lib.Templates.ServerMonitors.Dnsbl.DnsblTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Dnsbl.DnsblTemplateCfg)cfg);
                case TemplateTypes.DomainExpiration:
                    return new ServerManager.Lib.Templates.ServerMonitors.DomainExpiration.DomainExpirationTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.DomainExpiration.DomainExpirationTemplateCfg)cfg);
                case TemplateTypes.EventLogConsolidation:
                    return new ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation.EventLogConsolidationTemplateCfg(templateCfg, (ServerManager.Lib.Templates.LogMonitors.EventLog.Consolidation.EventLogConsolidationTemplateCfg)cfg);
                case TemplateTypes.FileConsolidation:
                    return new ServerManager.Lib.Templates.LogMonitors.FileConsolidation.FileConsolidationTemplateCfg(templateCfg, (ServerManager.Lib.Templates.LogMonitors.FileConsolidation.FileConsolidationTemplateCfg)cfg);
                case TemplateTypes.FileCount:
                    return new ServerManager.Lib.Templates.DiskMonitors.FileCount.FileCountTemplateCfg(templateCfg, (ServerManager.Lib.Templates.DiskMonitors.FileCount.FileCountTemplateCfg)cfg);
                case TemplateTypes.FileSize:
                    return new ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg(templateCfg, (ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg)cfg);
                case TemplateTypes.Ftp:
                    return new ServerManager.Lib.Templates.ServerMonitors.Ftp.FtpTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Ftp.FtpTemplateCfg)cfg);
                case TemplateTypes.Http:
                    return new ServerManager.Lib.Templates.ServerMonitors.Http.HttpTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Http.HttpTemplateCfg)cfg);
                case TemplateTypes.IdleFile:
                    return new ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile.IdleFileTemplateCfg(templateCfg, (ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile.IdleFileTemplateCfg)cfg);
                case TemplateTypes.MySql:
                    return new ServerManager.Lib.Templates.ServerMonitors.MySql.MySqlTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.MySql.MySqlTemplateCfg)cfg);
                case TemplateTypes.Ntp:
                    return new ServerManager.Lib.Templates.Ntp.NtpTemplateCfg(templateCfg, (ServerManager.Lib.Templates.Ntp.NtpTemplateCfg)cfg);
                case TemplateTypes.PerformanceCounter:
                    return new ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter.PerformanceCounterTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter.PerformanceCounterTemplateCfg)cfg);
                case TemplateTypes.Pop3:
                    return new ServerManager.Lib.Templates.ServerMonitors.Pop3.Pop3TemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Pop3.Pop3TemplateCfg)cfg);
                case TemplateTypes.ProcessResources:
                    return new ServerManager.Lib.Templates.ServerMonitors.ProcessResources.ProcessResourcesTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.ProcessResources.ProcessResourcesTemplateCfg)cfg);
                case TemplateTypes.Smart:
                    return new ServerManager.Lib.Templates.DiskMonitors.Smart.SmartTemplateCfg(templateCfg, (ServerManager.Lib.Templates.DiskMonitors.Smart.SmartTemplateCfg)cfg);
                case TemplateTypes.SnmpGet:
                    return new ServerManager.Lib.Templates.ServerMonitors.SnmpGet.SnmpGetTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.SnmpGet.SnmpGetTemplateCfg)cfg);
                case TemplateTypes.SnmpTrap:
                    return new ServerManager.Lib.Templates.SnmpTraps.SnmpTrapTemplateCfg(templateCfg, (ServerManager.Lib.Templates.SnmpTraps.SnmpTrapTemplateCfg)cfg);
                case TemplateTypes.SyslogBackup:
                    return new ServerManager.Lib.Templates.LogMonitors.Syslog.Backup.SyslogBackupTemplateCfg(templateCfg, (ServerManager.Lib.Templates.LogMonitors.Syslog.Backup.SyslogBackupTemplateCfg)cfg);
                case TemplateTypes.SyslogConsolidation:
                    return new ServerManager.Lib.Templates.LogMonitors.Syslog.Consolidation.SyslogConsolidationTemplateCfg(templateCfg, (ServerManager.Lib.Templates.LogMonitors.Syslog.Consolidation.SyslogConsolidationTemplateCfg)cfg);
                case TemplateTypes.TempFiles:
                    return new ServerManager.Lib.Templates.TempFiles.TempFilesTemplateCfg(templateCfg, (ServerManager.Lib.Templates.TempFiles.TempFilesTemplateCfg)cfg);
                case TemplateTypes.TextLogConsolidation:
                    return new ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation.TextLogConsolidationTemplateCfg(templateCfg, (ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation.TextLogConsolidationTemplateCfg)cfg);
                case TemplateTypes.TextLogMonitor:
                    return new ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor.TextLogMonitorTemplateCfg(templateCfg, (ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor.TextLogMonitorTemplateCfg)cfg);
                case TemplateTypes.WindowsService:
                    return new ServerManager.Lib.Templates.ServerMonitors.WindowsService.WindowsServiceTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.WindowsService.WindowsServiceTemplateCfg)cfg);
                case TemplateTypes.WindowsSslCertExpiration:
                    return new ServerManager.Lib.Templates.WindowsSslCertExpiration.WindowsSslCertExpirationTemplateCfg(templateCfg, (ServerManager.Lib.Templates.WindowsSslCertExpiration.WindowsSslCertExpirationTemplateCfg)cfg);
                case TemplateTypes.Email:
                    return new ServerManager.Lib.Templates.ServerMonitors.Email.EmailTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Email.EmailTemplateCfg)cfg);
                case TemplateTypes.EventLogMonitor:
                    return new ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor.EventLogMonitorTemplateCfg(templateCfg, (ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor.EventLogMonitorTemplateCfg)cfg);
                case TemplateTypes.Imap:
                    return new ServerManager.Lib.Templates.ServerMonitors.Imap.ImapTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Imap.ImapTemplateCfg)cfg);
                case TemplateTypes.LogRepositoryRetentionPolicy:
                    return new ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy.LogRepositoryRetentionPolicyTemplateCfg(templateCfg, (ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy.LogRepositoryRetentionPolicyTemplateCfg)cfg);
                case TemplateTypes.Odbc:
                    return new ServerManager.Lib.Templates.ServerMonitors.Odbc.OdbcTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Odbc.OdbcTemplateCfg)cfg);
                case TemplateTypes.Registry:
                    return new ServerManager.Lib.Templates.ServerMonitors.Registry.RegistryTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Registry.RegistryTemplateCfg)cfg);
                case TemplateTypes.SyslogMonitor:
                    return new ServerManager.Lib.Templates.LogMonitors.Syslog.Monitor.SyslogMonitorTemplateCfg(templateCfg, (ServerManager.Lib.Templates.LogMonitors.Syslog.Monitor.SyslogMonitorTemplateCfg)cfg);
                case TemplateTypes.Memory:
                    return new ServerManager.Lib.Templates.ServerMonitors.Memory.MemoryTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Memory.MemoryTemplateCfg)cfg);
                case TemplateTypes.Oracle:
                    return new ServerManager.Lib.Templates.ServerMonitors.Oracle.OracleTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Oracle.OracleTemplateCfg)cfg);
                case TemplateTypes.Ping:
                    return new ServerManager.Lib.Templates.ServerMonitors.Ping.PingTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Ping.PingTemplateCfg)cfg);
                case TemplateTypes.Process:
                    return new ServerManager.Lib.Templates.ServerMonitors.Process.ProcessTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Process.ProcessTemplateCfg)cfg);
                case TemplateTypes.Smtp:
                    return new ServerManager.Lib.Templates.ServerMonitors.Smtp.SmtpTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Smtp.SmtpTemplateCfg)cfg);
                case TemplateTypes.SqlServer:
                    return new ServerManager.Lib.Templates.ServerMonitors.SqlServer.SqlServerTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.SqlServer.SqlServerTemplateCfg)cfg);
                case TemplateTypes.SslCertExpiration:
                    return new ServerManager.Lib.Templates.ServerMonitors.SslCertExpiration.SslCertExpirationTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.SslCertExpiration.SslCertExpirationTemplateCfg)cfg);
                case TemplateTypes.Tcp:
                    return new ServerManager.Lib.Templates.ServerMonitors.Tcp.TcpTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Tcp.TcpTemplateCfg)cfg);
                case TemplateTypes.Throughput:
                    return new ServerManager.Lib.Templates.ServerMonitors.Throughput.ThroughputTemplateCfg(templateCfg, (ServerManager.Lib.Templates.ServerMonitors.Throughput.ThroughputTemplateCfg)cfg);
                case TemplateTypes.EventLogBackup:
                    return new ServerManager.Lib.Templates.LogMonitors.EventLog.Backup.EventLogBackupTemplateCfg(templateCfg, (ServerManager.Lib.Templates.LogMonitors.EventLog.Backup.EventLogBackupTemplateCfg)cfg);
                default:
                    throw new NotSupportedException(string.Format("Unknown template type {0}", cfg.Type));
            }
        }

        public static BaseMonitor CreateMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return templateCfg.BaseCfg.CreateMonitor(hostCfg, startDateTime, observer);
        }

        /// <summary>
        /// The state of templateCfg's monitor on hostCfg: the one the service keeps for the pair
        /// (SystemStatus; its monitors, timer rules and clients share it), else read from its file.
        /// </summary>
        public static BaseMonitorStateDat GetState(HostCfg hostCfg, TemplateCfg templateCfg)
        {
            return Dat.SystemStatus.GetState(hostCfg, templateCfg) ?? templateCfg.BaseCfg.GetState(hostCfg);
        }

        /// <summary>
        /// The state as received in a packet.
        /// </summary>
        public static BaseMonitorStateDat GetState(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br)
        {
            return templateCfg.BaseCfg.GetState(hostCfg, version, br);
        }

        public static void SetNextTime(DateTime nextTime, TemplateCfg templateCfg, HostCfg hostCfg)
        {
            GetState(hostCfg, templateCfg).SetNextTime(nextTime);
        }

        /// <summary>
        /// Writes the state file with the current time as next time when there is none yet.
        /// </summary>
        public static void IfStateDoesNotExistCreate(HostCfg hostCfg, TemplateCfg templateCfg)
        {
            GetState(hostCfg, templateCfg).CreateInstance(DateTime.Now);
        }

        /// <summary>
        /// A result of the given type as written to a packet.
        /// </summary>
        public static BaseResult CreateResult(ResultTypes type, BinaryReader br)
        {
            switch (type)
            {
                case ResultTypes.Base:
                    return new BaseResult(br);
                case ResultTypes.AutoConfig:
                    return new ServerManager.Lib.AutoConfigs.AutoConfigResult(br);
                case ResultTypes.Report:
                    return new ServerManager.Lib.Reports.ReportResult(br);
                case ResultTypes.Monitor:
                    return new MonitorResult(br);
                case ResultTypes.Defrag:
                    return new ServerManager.Lib.Monitors.DiskMonitors.Defrag.DefragResult(br);
                case ResultTypes.DiskSpace:
                    return new ServerManager.Lib.Monitors.DiskMonitors.DiskSpace.DiskSpaceResult(br);
                case ResultTypes.FileCount:
                    return new ServerManager.Lib.Monitors.DiskMonitors.FileCount.FileCountResult(br);
                case ResultTypes.Smart:
                    return new ServerManager.Lib.Monitors.DiskMonitors.Smart.SmartResult(br);
                case ResultTypes.Ping:
                    return new ServerManager.Lib.Monitors.ServerMonitors.Ping.PingResult(br);
                case ResultTypes.EventLogMonitor:
                    return new ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor.EventLogMonitorResult(br);
                case ResultTypes.SyslogMonitor:
                    return new ServerManager.Lib.Monitors.LogMonitors.Syslog.Monitor.SyslogMonitorResult(br);
                case ResultTypes.DefragItem:
                    return new ServerManager.Lib.Monitors.DiskMonitors.Defrag.DefragResultItem(br);
                case ResultTypes.DirectoryCleaner:
                    return new ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner.DirectoryCleanerResult(br);
                case ResultTypes.DirectoryCleanerItem:
                    return new ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner.DirectoryCleanerResultItem(br);
                case ResultTypes.DirectorySize:
                    return new ServerManager.Lib.Monitors.DiskMonitors.DirectorySize.DirectorySizeResult(br);
                case ResultTypes.DirectorySizeItem:
                    return new ServerManager.Lib.Monitors.DiskMonitors.DirectorySize.DirectorySizeResultItem(br);
                case ResultTypes.DirectoryWatcher:
                    return new ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher.DirectoryWatcherResult(br);
                case ResultTypes.DirectoryWatcherItem:
                    return new ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher.DirectoryWatcherResultItem(br);
                case ResultTypes.DiskSpaceItem:
                    return new ServerManager.Lib.Monitors.DiskMonitors.DiskSpace.DiskSpaceResultItem(br);
                case ResultTypes.FileCountItem:
                    return new ServerManager.Lib.Monitors.DiskMonitors.FileCount.FileCountResultItem(br);
                case ResultTypes.SmartItem:
                    return new ServerManager.Lib.Monitors.DiskMonitors.Smart.SmartResultItem(br);
                case ResultTypes.Cpu:
                    return new ServerManager.Lib.Monitors.ServerMonitors.Cpu.CpuResult(br);
                case ResultTypes.Memory:
                    return new ServerManager.Lib.Monitors.ServerMonitors.Memory.MemoryResult(br);
                case ResultTypes.Throughput:
                    return new ServerManager.Lib.Monitors.ServerMonitors.Throughput.ThroughputResult(br);
                case ResultTypes.SnmpTrap:
                    return new ServerManager.Lib.Monitors.SnmpTraps.SnmpTrapResult(br);
                case ResultTypes.ProcessResources:
                    return new ServerManager.Lib.Monitors.ServerMonitors.ProcessResources.ProcessResourcesResult(br);
                case ResultTypes.Registry:
                    return new ServerManager.Lib.Monitors.ServerMonitors.Registry.RegistryResult(br);
                case ResultTypes.WindowsSslCertExpiration:
                    return new ServerManager.Lib.Monitors.WindowsSslCertExpiration.WindowsSslCertExpirationResult(br);
                case ResultTypes.WindowsSslCertExpirationItem:
                    return new ServerManager.Lib.Monitors.WindowsSslCertExpiration.WindowsSslCertExpirationResultItem(br);
                case ResultTypes.DigitalSignatureExpiration:
                    return new ServerManager.Lib.Monitors.DigitalSignatureExpiration.DigitalSignatureExpirationResult(br);
                case ResultTypes.DigitalSignatureExpirationItem:
                    return new ServerManager.Lib.Monitors.DigitalSignatureExpiration.DigitalSignatureExpirationResultItem(br);
                case ResultTypes.PerformanceCounter:
                    return new ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter.PerformanceCounterResult(br);
                case ResultTypes.TempFiles:
                    return new ServerManager.Lib.Monitors.TempFiles.TempFilesResult(br);
                case ResultTypes.FileConsolidation:
                    return new ServerManager.Lib.Monitors.LogMonitors.FileConsolidation.FileConsolidationResult(br);
                case ResultTypes.FileConsolidationItem:
                    return new ServerManager.Lib.Monitors.LogMonitors.FileConsolidation.FileConsolidationResultItem(br);
                case ResultTypes.EventLogConsolidation:
                    return new ServerManager.Lib.Monitors.LogMonitors.EventLog.Consolidation.EventLogConsolidationResult(br);
                case ResultTypes.EventLogConsolidationItem:
                    return new ServerManager.Lib.Monitors.LogMonitors.EventLog.Consolidation.EventLogConsolidationResultItem(br);
                case ResultTypes.EventLogBackup:
                    return new ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup.EventLogBackupResult(br);
                case ResultTypes.EventLogBackupItem:
                    return new ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup.EventLogBackupResultItem(br);
                case ResultTypes.EventLogMonitorItem:
                    return new ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor.EventLogMonitorResultItem(br);
                case ResultTypes.TextLogMonitor:
                    return new ServerManager.Lib.Monitors.LogMonitors.TextLog.Monitor.TextLogMonitorResult(br);
                case ResultTypes.TextLogMonitorItem:
                    return new ServerManager.Lib.Monitors.LogMonitors.TextLog.Monitor.TextLogMonitorResultItem(br);
                case ResultTypes.TextLogConsolidation:
                    return new ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation.TextLogConsolidationResult(br);
                case ResultTypes.TextLogConsolidationItem:
                    return new ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation.TextLogConsolidationResultItem(br);
                case ResultTypes.IdleFile:
                    return new ServerManager.Lib.Monitors.LogMonitors.TextLog.IdleFile.IdleFileResult(br);
                case ResultTypes.IdleFileItem:
                    return new ServerManager.Lib.Monitors.LogMonitors.TextLog.IdleFile.IdleFileResultItem(br);
                case ResultTypes.FileSize:
                    return new ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize.FileSizeResult(br);
                case ResultTypes.FileSizeItem:
                    return new ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize.FileSizeResultItem(br);
                case ResultTypes.SnmpGet:
                    return new ServerManager.Lib.Monitors.ServerMonitors.SnmpGet.SnmpGetResult(br);
                case ResultTypes.AccountLockout:
                    return new ServerManager.Lib.Monitors.AccountLockout.AccountLockoutResult(br);
                case ResultTypes.AccountLockoutItem:
                    return new ServerManager.Lib.Monitors.AccountLockout.AccountLockoutResultItem(br);
                case ResultTypes.SyslogConsolidation:
                    return new ServerManager.Lib.Monitors.LogMonitors.Syslog.Consolidation.SyslogConsolidationResult(br);
                case ResultTypes.SyslogBackup:
                    return new ServerManager.Lib.Monitors.LogMonitors.Syslog.Backup.SyslogBackupResult(br);
                case ResultTypes.LogRepositoryRetentionPolicy:
                    return new MonitorResult(br);
                default:
                    throw new NotSupportedException(string.Format("Unknown result type {0}", type));
            }
        }

        public static void ViewMonitorDetail(HostCfg hostCfg, TemplateCfg templateCfg)
        {
            ViewMonitorDetail(new HostTemplateContainer(hostCfg, templateCfg), true);
        }

        public static void ViewMonitorDetail(HostTemplateContainer container)
        {
            ViewMonitorDetail(container, true);
        }

        /// <summary>
        /// Shows the monitor's detail view, reusing the one already open for this host and template.
        /// </summary>
        public static void ViewMonitorDetail(HostTemplateContainer container, bool activate)
        {
            string key = container.DocumentViewKey;
            BaseDocumentViewCtrl view = MainFormHelper.IMainForm.GetDocumentView(key, activate);
            if (view != null)
                return;
            view = container.TemplateCfg.BaseCfg.CreateMonitorDetailCtrl();
            if (view == null)
                return;
            MainFormHelper.IMainForm.AddDocumentView(key, container.DocumentViewText, Properties.Resources.monitor_detail, view, activate);
            BaseMonitorDocumentViewCtrl monitorView = view as BaseMonitorDocumentViewCtrl;
            if (monitorView != null)
                monitorView.Initialize(container);
        }
    }
}
