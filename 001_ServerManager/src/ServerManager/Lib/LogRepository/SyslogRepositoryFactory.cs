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
	/// Picks the syslog store for a host from the storage type of a provider config.
	/// </summary>
	public static class SyslogRepositoryFactory
	{
		public static IRepositorySyslog Create(Dats dats, string host)
		{
			return Create(host, dats.DataProvidersDat.PrimaryDataProviderCfg);
		}

		public static IRepositorySyslog Create(string host, DataProviderCfg dpCfg)
		{
			// Provider types are tried in a fixed order and the first matching BaseCfg type wins.
			var d = dpCfg.Dats;
			var sql = dpCfg.BaseCfg as SqlServerDataProviderCfg;
			// Only the primary provider is built without a name; any other provider, the archive
			// included, passes dpCfg.Name. The check is by reference, so an equal but separate
			// config object counts as secondary.
			if (sql != null)
				return dpCfg == d.DataProvidersDat.PrimaryDataProviderCfg
					? new SqlServerSyslogRepository(host, sql)
					: new SqlServerSyslogRepository(host, sql, dpCfg.Name);

			var my = dpCfg.BaseCfg as MySQLDataProviderCfg;
			if (my != null)
				return dpCfg == d.DataProvidersDat.PrimaryDataProviderCfg
					? new MySqlSyslogRepository(host, my)
					: new MySqlSyslogRepository(host, my, dpCfg.Name);

			var fs = dpCfg.BaseCfg as FileSystemDataProviderCfg;
			if (fs != null)
				return dpCfg == d.DataProvidersDat.PrimaryDataProviderCfg
					? new FileSystemSyslogRepository(host, fs)
					: new FileSystemSyslogRepository(host, fs, dpCfg.Name);

			var ora = dpCfg.BaseCfg as OracleDataProviderCfg;
			if (ora != null)
				return dpCfg == d.DataProvidersDat.PrimaryDataProviderCfg
					? new OracleSyslogRepository(host, ora)
					: new OracleSyslogRepository(host, ora, dpCfg.Name);

			// Reached when BaseCfg matches none of the four provider types, including when it is
			// null.
			throw new NotSupportedException();
		}

		public static IRepositorySyslog Create(RepositorySyslogId repLogId)
		{
			return Create(repLogId.Host, repLogId.DataProviderCfg);
		}

		/// <summary>
		/// Same as Create but targets the archive provider, which is then treated as a named
		/// secondary storage.
		/// </summary>
		public static IRepositorySyslog CreateArchive(Dats dats, string host)
		{
			return Create(host, dats.DataProvidersDat.ArchiveDataProviderCfg);
		}
	}
}
