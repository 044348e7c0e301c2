using System;
using System.IO;
using SM.Security;

namespace SM.ISM.Lib.Monitors9.MySql
{
	public class MySqlCfg : BaseMonitorCfg9
	{
		public const string TYPE = "MySQL";

		protected string database;
		protected string userName;
		protected string password;
		protected int connectionTimeout;
		protected int commandTimeout;
		protected string sqlCommand;

		public MySqlCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			database = br.ReadString();
			userName = SecureData.Decrypt(br.ReadString());
			password = SecureData.Decrypt(br.ReadString());
			connectionTimeout = br.ReadInt32();
			commandTimeout = br.ReadInt32();
			sqlCommand = br.ReadString();
		}

		public string Database { get { return database; } }
		public string UserName { get { return userName; } }
		public string Password { get { return password; } }
		public int ConnectionTimeout { get { return connectionTimeout; } }
		public int CommandTimeout { get { return commandTimeout; } }
		public string SqlCommand { get { return sqlCommand; } }
		public override string Type { get { return TYPE; } }
	}
}
