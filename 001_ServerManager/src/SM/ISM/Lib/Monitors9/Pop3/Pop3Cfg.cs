using System;
using System.IO;
using SM.Security;

namespace SM.ISM.Lib.Monitors9.Pop3
{
	public class Pop3Cfg : BaseMonitorCfg9
	{
		public const string TYPE = "POP3";

		protected ushort port;
		protected bool useSSL;
		protected string userName;
		protected string password;

		public Pop3Cfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			port = br.ReadUInt16();
			useSSL = br.ReadBoolean();
			userName = SecureData.Decrypt(br.ReadString());
			password = SecureData.Decrypt(br.ReadString());
		}

		public ushort Port { get { return port; } }
		public bool UseSSL { get { return useSSL; } }
		public string UserName { get { return userName; } }
		public string Password { get { return password; } }
		public override string Type { get { return TYPE; } }
	}
}
