/*
 * Chooses and builds the history store that records or reads results for a monitor, a report or an
 * auto configurator. Each public entry point first takes the history provider settings from the
 * owner's Dats.DataProvidersDat.HistoryCfg and throws when none is set. For monitors, the template
 * type picks a per-monitor factory, which in turn picks the class for the provider kind. Template
 * types not listed fall back to generic stores chosen by provider kind alone. Reports and auto
 * configurators go straight to a provider switch, and AutoConfigFailures filters an already loaded
 * auto configurator history list.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.History.FileSystem;
using ServerManager.Lib.History.MySql;
using ServerManager.Lib.History.Oracle;
using ServerManager.Lib.History.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Templates;

#endregion

namespace ServerManager.Lib.History
{
	public static class HistoryFactory
	{
		public static IHistory Create(HostCfg hostCfg, TemplateCfg templateCfg, IStatus observer)
		{
			// Wraps the host and template pair so the overload below can reach both the template
			// type and the owner's data provider settings.
			var container = new HostTemplateContainer(hostCfg, templateCfg);
			return Create(container, observer);
		}

		public static IHistory Create(HostTemplateContainer container, IStatus observer)
		{
			// Missing history provider settings stop here with a general Exception before any
			// store is built.
			var cfg = container.Dats.DataProvidersDat.HistoryCfg;
			if (cfg == null)
			{
				throw new Exception("No history data provider configured.");
			}

			return Create(cfg, container, observer);
		}

		public static IHistory Create(DataProviderCfg cfg, HostTemplateContainer container, IStatus observer)
		{
			// The template's own type, not the provider, picks the branch; each per-monitor
			// factory then switches on cfg.Type itself, as CpuHistoryFactory does.
			switch (container.TemplateCfg.BaseCfg.Type)
			{
				case TemplateTypes.Defrag:
					return DefragHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.DirectoryCleaner:
					return DirectoryCleanerHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.DirectorySize:
					return DirectorySizeHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.DirectoryWatcher:
					return DirectoryWatcherHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.DiskSpace:
					return DiskSpaceHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.Smart:
					return SmartHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.FileCount:
					return FileCountHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.FileSize:
					return FileSizeHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.Cpu:
					return CpuHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.Memory:
					return MemoryHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.Ping:
					return PingHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.TempFiles:
					return TempFilesHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.Throughput:
					return ThroughputHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.SnmpGet:
					return SnmpGetHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.Registry:
					return RegistryHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.WindowsSslCertExpiration:
					return WindowsSslCertExpirationHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.DigitalSignatureExpiration:
					return DigitalSignatureExpirationHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.AccountLockout:
					return AccountLockoutHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.FileConsolidation:
					return FileConsolidationHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.EventLogConsolidation:
					return EventLogConsolidationHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.EventLogBackup:
					return EventLogBackupHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.EventLogMonitor:
					return EventLogMonitorHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.SyslogBackup:
					return SyslogBackupHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.SyslogConsolidation:
					return SyslogConsolidationHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.TextLogConsolidation:
					return TextLogConsolidationHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.TextLogMonitor:
					return TextLogMonitorHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.IdleFile:
					return IdleFileHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.ProcessResources:
					return ProcessResourcesHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.PerformanceCounter:
					return PerformanceCounterHistoryFactory.Create(cfg, container, observer);
				default:
					// Template types with no case above use the generic stores. An unknown
					// provider kind here throws NotImplementedException, not the general Exception
					// that CpuHistoryFactory throws.
					switch (cfg.Type)
					{
						case DataProviderTypes.FileSystem:
							return new HistoryFileSystem((FileSystemDataProviderCfg)cfg.BaseCfg, container, observer);
						case DataProviderTypes.SqlServer:
							return new HistorySqlServer((SqlServerDataProviderCfg)cfg.BaseCfg, container, observer);
						case DataProviderTypes.MySQL:
							return new HistoryMySql((MySQLDataProviderCfg)cfg.BaseCfg, container, observer);
						case DataProviderTypes.Oracle:
							return new HistoryOracle((OracleDataProviderCfg)cfg.BaseCfg, container, observer);
						default:
							throw new NotImplementedException();
					}
			}
		}

		public static ICollectionMonitorHistory CreateCollectionHistory(HostCfg hostCfg, TemplateCfg templateCfg, IStatus observer)
		{
			// Create returns IHistory, so this method builds its own container and repeats the
			// provider check in order to return ICollectionMonitorHistory.
			var container = new HostTemplateContainer(hostCfg, templateCfg);

			var cfg = container.Dats.DataProvidersDat.HistoryCfg;
			if (cfg == null)
			{
				throw new Exception("No history data provider configured.");
			}

			// Only the template types listed here are accepted; any other, such as Cpu, Memory or
			// Ping, throws NotImplementedException.
			switch (templateCfg.BaseCfg.Type)
			{
				case TemplateTypes.Defrag:
					return DefragHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.DiskSpace:
					return DiskSpaceHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.Smart:
					return SmartHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.DirectoryCleaner:
					return DirectoryCleanerHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.DirectorySize:
					return DirectorySizeHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.DirectoryWatcher:
					return DirectoryWatcherHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.FileCount:
					return FileCountHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.FileSize:
					return FileSizeHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.FileConsolidation:
					return FileConsolidationHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.EventLogConsolidation:
					return EventLogConsolidationHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.EventLogMonitor:
					return EventLogMonitorHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.TextLogConsolidation:
					return TextLogConsolidationHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.TextLogMonitor:
					return TextLogMonitorHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.IdleFile:
					return IdleFileHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.WindowsSslCertExpiration:
					return WindowsSslCertExpirationHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.DigitalSignatureExpiration:
					return DigitalSignatureExpirationHistoryFactory.Create(cfg, container, observer);
				case TemplateTypes.AccountLockout:
					return AccountLockoutHistoryFactory.Create(cfg, container, observer);
				default:
					throw new NotImplementedException();
			}
		}

		public static IHistory Create(ReportCfg reportCfg, IStatus observer)
		{
			// The report's own Dats supply the provider settings, and a missing entry throws as on
			// the monitor path.
			var cfg = reportCfg.Dats.DataProvidersDat.HistoryCfg;
			if (cfg == null)
			{
				throw new Exception("No history data provider configured.");
			}
			return Create(cfg, reportCfg, observer);
		}

		public static IHistory Create(DataProviderCfg cfg, ReportCfg reportCfg, IStatus observer)
		{
			// File system, SQL Server and MySQL reuse the generic store classes through
			// constructors that take the report settings; Oracle alone uses a report-specific
			// class.
			switch (cfg.Type)
			{
				case DataProviderTypes.FileSystem:
					return new HistoryFileSystem((FileSystemDataProviderCfg)cfg.BaseCfg, reportCfg, observer);
				case DataProviderTypes.SqlServer:
					return new HistorySqlServer((SqlServerDataProviderCfg)cfg.BaseCfg, reportCfg, observer);
				case DataProviderTypes.MySQL:
					return new HistoryMySql((MySQLDataProviderCfg)cfg.BaseCfg, reportCfg, observer);
				case DataProviderTypes.Oracle:
					return new ReportHistoryOracle((OracleDataProviderCfg)cfg.BaseCfg, reportCfg, observer);
				default:
					throw new NotImplementedException();
			}
		}

		public static IHistory Create(AutoConfigCfg autoConfigCfg, IStatus observer)
		{
			var cfg = autoConfigCfg.Dats.DataProvidersDat.HistoryCfg;
			if (cfg == null)
			{
				throw new Exception("No history data provider configured.");
			}

			return Create(cfg, autoConfigCfg, observer);
		}

		public static IHistory Create(DataProviderCfg cfg, AutoConfigCfg autoConfigCfg, IStatus observer)
		{
			// Same pattern as for reports: generic stores for three provider kinds and an
			// auto-configurator-specific class for Oracle.
			switch (cfg.Type)
			{
				case DataProviderTypes.FileSystem:
					return new HistoryFileSystem((FileSystemDataProviderCfg)cfg.BaseCfg, autoConfigCfg, observer);
				case DataProviderTypes.SqlServer:
					return new HistorySqlServer((SqlServerDataProviderCfg)cfg.BaseCfg, autoConfigCfg, observer);
				case DataProviderTypes.MySQL:
					return new HistoryMySql((MySQLDataProviderCfg)cfg.BaseCfg, autoConfigCfg, observer);
				case DataProviderTypes.Oracle:
					return new AutoConfigHistoryOracle((OracleDataProviderCfg)cfg.BaseCfg, autoConfigCfg, observer);
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// An auto configurator's history without its info rows, its successful (Idle) runs, the newest
		/// maxRowCount of them (all with -1). The database providers' statement for hidden info rows leaves
		/// out a monitor's OK (3), which for an auto configurator is Running, never stored.
		/// </summary>
		public static List<BaseResult> AutoConfigFailures(List<BaseResult> history, int maxRowCount)
		{
			// FindAll builds a new list in the original order, so the caller's list is left as it
			// is; with maxRowCount -1, every non-Idle row is returned.
			List<BaseResult> failures = history.FindAll(r => r.State != (byte)AutoConfigStates.Idle);
			// Removal from the front keeps the tail of the list: 10 failures with maxRowCount 3
			// removes 7 and keeps the last 3, and maxRowCount 0 empties the list. A negative value
			// other than -1 makes the removal count exceed the list size, and RemoveRange throws
			// ArgumentException.
			if (maxRowCount != -1 && failures.Count > maxRowCount)
				failures.RemoveRange(0, failures.Count - maxRowCount);
			return failures;
		}
	}
}
