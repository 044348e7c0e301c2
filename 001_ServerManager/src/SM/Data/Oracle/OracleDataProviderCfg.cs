/*
 * Reads an Oracle provider record after the base name in a fixed order: connection type, host,
 * database, integrated-security flag, credentials, two Int32 timeouts and a Unicode flag.
 */
using System;
using System.IO;
using SM.IO;
using SM.Security;
using ServerManager.Lib.Data.Oracle;

namespace SM.Data.Oracle
{
	public class OracleDataProviderCfg : BaseDataProviderCfg
	{
		ConnectionTypes connectionType;
		string host;
		string database;
		string user;
		string pswd;
		bool integratedSecurity;
		int connectionTimeout;
		int commandTimeout;
		bool unicode;


		public OracleDataProviderCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			// The connection type is a single byte cast directly to ConnectionTypes.
			connectionType = (ConnectionTypes)br.ReadByte();
			host = br.ReadString();
			database = br.ReadString();
			integratedSecurity = br.ReadBoolean();
			// User and password are read and decrypted even when integrated security is set, since
			// both strings are always present in the record.
			user = SecureData.Decrypt(br.ReadString());
			pswd = SecureData.Decrypt(br.ReadString());
			connectionTimeout = br.ReadInt32();
			commandTimeout = br.ReadInt32();
			unicode = br.ReadBoolean();
		}


		public ConnectionTypes ConnectionType { get { return connectionType; } }
		public string Host { get { return host; } }
		public string Database { get { return database; } }
		public bool IntegratedSecurity { get { return integratedSecurity; } }
		public string User { get { return user; } }
		public string Pswd { get { return pswd; } }
		public int ConnectionTimeout { get { return connectionTimeout; } }
		public int CommandTimeout { get { return commandTimeout; } }
		public bool Unicode { get { return unicode; } }
		public override string Type { get { return DataProviderFactory.ORACLE; } }
	}
}
