using System;
using System.IO;
using SM.Security;

namespace SM.DirectoryServices
{
	/// <summary>
	/// A directory connection of an older product: host, path, then the optional sign-in, whose
	/// user name and password are stored protected.
	/// </summary>
	public class DirectoryServiceCfg
	{
		readonly uint id;
		internal string host;
		internal string path;
		bool authenticate;
		string user;
		string pswd;
		string domain;

		public DirectoryServiceCfg(uint id, BinaryReader br)
		{
			this.id = id;
			host = br.ReadString();
			path = br.ReadString();
			authenticate = br.ReadBoolean();
			user = SecureData.Decrypt(br.ReadString());
			pswd = SecureData.Decrypt(br.ReadString());
			domain = br.ReadString();
		}

		public uint Id { get { return id; } }
		public string Host { get { return host; } }
		public string Path { get { return path; } }
		public bool Authenticate { get { return authenticate; } }
		public string User { get { return user; } }
		public string Pswd { get { return pswd; } }
		public string Domain { get { return domain; } }

		public override string ToString() { return path; }
	}
}
