using System;
using System.IO;

namespace SM.Security
{
	/// <summary>
	/// A computer with the account an older product used to reach it. Version 1: host, user,
	/// password and domain; version 2 adds the alias. User name and password are stored protected.
	/// </summary>
	public class MappedComputerCfg
	{
		const byte VERSION_2 = 2;

		string host;
		string alias = string.Empty;
		string user;
		string pswd;
		string domain;

		public MappedComputerCfg(byte version, BinaryReader br)
		{
			host = br.ReadString();
			user = SecureData.Decrypt(br.ReadString());
			pswd = SecureData.Decrypt(br.ReadString());
			domain = br.ReadString();
			if (version >= VERSION_2)
				alias = br.ReadString();
		}

		public string Host { get { return host; } }
		public string Alias { get { return alias; } }
		public string User { get { return user; } }
		public string Pswd { get { return pswd; } }
		public string Domain { get { return domain; } }

		public override string ToString() { return host; }
	}
}
