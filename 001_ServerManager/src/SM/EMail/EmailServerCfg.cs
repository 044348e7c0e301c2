using System;
using System.IO;
using SM.Security;

namespace SM.EMail
{
	/// <summary>
	/// The mail server an older product sent its email through. Version 1: host, port, sender
	/// address and name, then the optional sign-in with a protected user name and password.
	/// </summary>
	public class EmailServerCfg
	{
		const byte VERSION_1 = 1;

		string host;
		int port = 25;
		string fromAddr;
		string fromName;
		bool authenticate;
		string user;
		string pswd;

		public EmailServerCfg(BinaryReader br)
		{
			byte version = br.ReadByte();
			if (version != VERSION_1)
				throw new Exception("Invalid version.");

			host = br.ReadString();
			port = br.ReadInt32();
			fromAddr = br.ReadString();
			fromName = br.ReadString();
			authenticate = br.ReadBoolean();
			user = SecureData.Decrypt(br.ReadString());
			pswd = SecureData.Decrypt(br.ReadString());
		}

		public string Host { get { return host; } }
		public int Port { get { return port; } }
		public string FromAddr { get { return fromAddr; } }
		public string FromName { get { return fromName; } }
		public bool Authenticate { get { return authenticate; } }
		public string User { get { return user; } }
		public string Pswd { get { return pswd; } }
	}
}
