using System;
using System.IO;
using SM.Security;

namespace SM.ISM.Lib.Monitors9.Ftp
{
	public class FtpCfg : BaseMonitorCfg9
	{
		public const string TYPE = "FTP";

		protected ushort port;
		protected bool anonymous;
		protected string userName;
		protected string password;
		protected string initialDirectory;

		public FtpCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			port = br.ReadUInt16();
			anonymous = br.ReadBoolean();
			userName = SecureData.Decrypt(br.ReadString());
			password = SecureData.Decrypt(br.ReadString());
			initialDirectory = br.ReadString();
		}

		public ushort Port { get { return port; } }
		public bool Anonymous { get { return anonymous; } }
		public string UserName { get { return userName; } }
		public string Password { get { return password; } }
		public string InitialDirectory { get { return initialDirectory; } }
		public override string Type { get { return TYPE; } }
	}
}
