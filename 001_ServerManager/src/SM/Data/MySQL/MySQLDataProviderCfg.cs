/*
 * Reads a MySQL provider record after the base name: host, database, user, password and two Int32
 * timeouts, in that order.
 */
using System;
using System.IO;
using SM.IO;
using SM.Security;
namespace SM.Data.MySQL
{
	public class MySQLDataProviderCfg : BaseDataProviderCfg
	{
		string host;
		string database;
		string user;
		string pswd;
		int connectionTimeout;
		int commandTimeout;


		public MySQLDataProviderCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			host = br.ReadString();
			database = br.ReadString();
			// User and password are decrypted with SecureData.Decrypt; host and database are
			// stored as read.
			user = SecureData.Decrypt(br.ReadString());
			pswd = SecureData.Decrypt(br.ReadString());
			connectionTimeout = br.ReadInt32();
			commandTimeout = br.ReadInt32();
		}


		public string Host { get { return host; } }
		public string Database { get { return database; } }
		public string User { get { return user; } }
		public string Pswd { get { return pswd; } }
		public int ConnectionTimeout { get { return connectionTimeout; } }
		public int CommandTimeout { get { return commandTimeout; } }
		public override string Type { get { return DataProviderFactory.MYSQL; } }
	}
}
