/*
 * Reads a start-process action record whose layout grows with the version. The command, arguments
 * and interact flag are always present. Later versions add optional run-as credentials, a remote
 * host and a max value, and defaults fill in any field an older version lacks.
 */
using System;
using System.IO;
using ServerManager.Lib;
using SM.Security;
namespace SM.Actions.StartProcess
{
	public class StartProcessCfg : BaseActionCfg
	{
		// Version 1:
		//		Added (optional): run as
		// Version 2:
		//		Added: remote execute
		//		Added: host
		// Version 3:
		//		Added: max

		const byte VERSION_1 = 1;
		const byte VERSION_2 = 2;
		const byte VERSION_3 = 3;

		public const string START_PROCESS = "Start Process";

		protected string fileName;
		protected string args;
		protected bool interact;
		protected bool runAs;
		protected string userName;
		protected string password;
		protected string domain;
		protected bool remoteExecute;
		protected string host = String.Empty;
		protected ushort max;

		
		public StartProcessCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			fileName = br.ReadString();
			args = br.ReadString();
			interact = br.ReadBoolean();
			
			if (version >= VERSION_1)
			{
				runAs = br.ReadBoolean();

				// Credentials are present only when the run-as flag is true. Otherwise userName,
				// password and domain stay null and nothing is read for them.
				if (runAs)
				{
					userName = SecureData.Decrypt(br.ReadString());
					password = SecureData.Decrypt(br.ReadString());
					domain = br.ReadString();
				}
			}

			if (version >= VERSION_2)
			{
				remoteExecute = br.ReadBoolean();
				host = br.ReadString();
			}
			else
				host = String.Empty;

			// Records older than version 3 get max 20. For example, a version 2 record with run-as
			// off reads fileName, args, interact, runAs, remoteExecute and host, then sets max to
			// 20.
			if (version >= VERSION_3)
				max = br.ReadUInt16();
			else
				max = 20;
		}


		public string FileName { get { return fileName; } }
		public string Args { get { return args; } }
		public bool Interact { get { return interact; } }
		public bool RunAs { get { return runAs; } }
		public string UserName { get { return userName; } }
		public string Password { get { return password; } }
		public string Domain { get { return domain; } }
		public bool RemoteExecute { get { return remoteExecute; } }
		public string Host { get { return host; } }
		public ushort Max { get { return max; } }
		public override string Type { get { return START_PROCESS; } }
	}

}
