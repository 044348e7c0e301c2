/*
 * Maps a provider type string to its settings class and builds an instance of that class from a
 * binary stream.
 */
using System;
using System.IO;
using SM.Data.SqlServer;
using SM.Data.FileSystem;
using SM.Data.Oracle;

namespace SM.Data
{
	public static class DataProviderFactory
	{
		public const string SQLSERVER = "SQL Server";
		public const string MYSQL = "MySQL";
		public const string FILE_SYSTEM = "File System";
		public const string ORACLE = "Oracle";

		public static BaseDataProviderCfg CreateCfgInstance(uint id, string strType, byte version, BinaryReader br)
		{
			Type type = GetCfgType(strType);

			// Activator needs each class to have a public constructor taking (uint, byte,
			// BinaryReader) in that order. An unknown type string returns null and reads nothing
			// from the stream.
			if (type != null)
				return (BaseDataProviderCfg)Activator.CreateInstance(type, new object[] { id, version, br });

			return null;
		}


		public static Type GetCfgType(string strType)
		{
			// Matching is exact and case-sensitive, using the same strings the classes return from
			// Type.
			if (strType == DataProviderFactory.SQLSERVER)
				return typeof(SqlServerDataProviderCfg);
			else if (strType == DataProviderFactory.MYSQL)
				return typeof(SM.Data.MySQL.MySQLDataProviderCfg);
			else if (strType == DataProviderFactory.FILE_SYSTEM)
				return typeof(FileSystemDataProviderCfg);
			else if (strType == DataProviderFactory.ORACLE)
				return typeof(OracleDataProviderCfg);

			return null;
		}
	}
}
