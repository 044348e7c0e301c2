/*
 * Reads a SQL Server provider record after the base name: host, database, integrated-security
 * flag, encrypted credentials and two Int32 timeouts, then the version-dependent encrypt and
 * Unicode flags.
 */
using System;
using System.IO;
using SM.IO;
using SM.Security;
namespace SM.Data.SqlServer
{
	public class SqlServerDataProviderCfg : BaseDataProviderCfg
	{
		string host;
		string database;
		string user;
		string pswd;
		bool integratedSecurity;
		int connectionTimeout;
		int commandTimeout;
		bool encrypt;
		bool unicode;

		const byte VERSION_1 = 1;
		const byte VERSION_2 = 2;
		// Version 1:
		//		Added: encrypt
		// Version 2:
		//		Added: unicode


		public SqlServerDataProviderCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			host = br.ReadString();
			database = br.ReadString();
			integratedSecurity = br.ReadBoolean();
			// User and password always pass through SecureData.Decrypt, even when integrated
			// security is on.
			user = SecureData.Decrypt(br.ReadString());
			pswd = SecureData.Decrypt(br.ReadString());
			connectionTimeout = br.ReadInt32();
			commandTimeout = br.ReadInt32();

			// Version 0 records end after the timeouts, leaving both flags false. Version 1 adds
			// encrypt only, so unicode stays false, and version 2 adds both.
			if (version >= VERSION_1)
				encrypt = br.ReadBoolean();

			if (version >= VERSION_2)
				unicode = br.ReadBoolean();
		}


		public string Host { get { return host; } }
		public string Database { get { return database; } }
		public bool IntegratedSecurity { get { return integratedSecurity; } }
		public string User { get { return user; } }
		public string Pswd { get { return pswd; } }
		public int ConnectionTimeout { get { return connectionTimeout; } }
		public int CommandTimeout { get { return commandTimeout; } }
		public bool Encrypt { get { return encrypt; } }
		public bool Unicode { get { return unicode; } }
		public override string Type { get { return DataProviderFactory.SQLSERVER; } }
	}
}
