using System;
using System.IO;
using SM.Security;

namespace SM.ISM.Lib.Monitors9.ActiveDirectory
{
	public class ActiveDirectoryCfg : BaseMonitorCfg9
	{
		public const string TYPE = "Active Directory";

		protected string path;
		protected bool authenticate;
		protected string userName;
		protected string password;
		protected string domain;

		public ActiveDirectoryCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			path = br.ReadString();
			authenticate = br.ReadBoolean();
			userName = SecureData.Decrypt(br.ReadString());
			password = SecureData.Decrypt(br.ReadString());
			domain = br.ReadString();
		}

		public string Path { get { return path; } }
		public bool Authenticate { get { return authenticate; } }
		public string UserName { get { return userName; } }
		public string Password { get { return password; } }
		public string Domain { get { return domain; } }
		public override string Type { get { return TYPE; } }
	}
}
