using System;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.SqlServer;
using ServerManager.Lib.LogRepository.MySql;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.LogRepository.Oracle;
using SqlServerDataProviderCfg = ServerManager.Lib.Data.SqlServer.SqlServerDataProviderCfg;
using MySQLDataProviderCfg = ServerManager.Lib.Data.MySQL.MySQLDataProviderCfg;
using FileSystemDataProviderCfg = ServerManager.Lib.Data.FileSystem.FileSystemDataProviderCfg;
using OracleDataProviderCfg = ServerManager.Lib.Data.Oracle.OracleDataProviderCfg;

namespace ServerManager.Lib.LogRepository
{
	/// <summary>
	/// Picks the event log store for a host and log from the storage type of a provider config.
	/// </summary>
	public static class EventLogRepositoryFactory
	{
		public static IRepositoryEventLog Create(Dats dats, string host, string log)
		{
			return Create(host, log, dats.DataProvidersDat.PrimaryDataProviderCfg);
		}

		public static IRepositoryEventLog Create(string host, string log, DataProviderCfg dpCfg)
		{
			// Provider types are tried in a fixed order and the first matching BaseCfg type wins.
			var d = dpCfg.Dats;
			var sql = dpCfg.BaseCfg as SqlServerDataProviderCfg;
			// Only the primary provider is built without a name; any other provider, the archive
			// included, passes dpCfg.Name. The check is by reference, so an equal but separate
			// config object counts as secondary.
			if (sql != null)
				return dpCfg == d.DataProvidersDat.PrimaryDataProviderCfg
					? new SqlServerEventLogRepository(host, log, sql)
					: new SqlServerEventLogRepository(host, log, sql, dpCfg.Name);

			var my = dpCfg.BaseCfg as MySQLDataProviderCfg;
			if (my != null)
				return dpCfg == d.DataProvidersDat.PrimaryDataProviderCfg
					? new MySqlEventLogRepository(host, log, my)
					: new MySqlEventLogRepository(host, log, my, dpCfg.Name);

			var fs = dpCfg.BaseCfg as FileSystemDataProviderCfg;
			if (fs != null)
				return dpCfg == d.DataProvidersDat.PrimaryDataProviderCfg
					? new FileSystemEventLogRepository(host, log, fs)
					: new FileSystemEventLogRepository(host, log, fs, dpCfg.Name);

			var ora = dpCfg.BaseCfg as OracleDataProviderCfg;
			if (ora != null)
				return dpCfg == d.DataProvidersDat.PrimaryDataProviderCfg
					? new OracleEventLogRepository(host, log, ora)
					: new OracleEventLogRepository(host, log, ora, dpCfg.Name);

			// Reached when BaseCfg matches none of the four provider types, including when it is
			// null.
			throw new NotSupportedException();
		}

		public static IRepositoryEventLog Create(RepositoryEventLogId repLogId)
		{
			return Create(repLogId.Host, repLogId.Log, repLogId.DataProviderCfg);
		}

		/// <summary>
		/// Same as Create but targets the archive provider, which is then treated as a named
		/// secondary storage.
		/// </summary>
		public static IRepositoryEventLog CreateArchive(Dats dats, string host, string log)
		{
			return Create(host, log, dats.DataProvidersDat.ArchiveDataProviderCfg);
		}
	}
}
