using System;
using System.IO;

namespace SM.ISM.Lib.Monitors9.Smtp
{
	public class SmtpCfg : BaseMonitorCfg9
	{
		public const string TYPE = "SMTP";

		protected ushort port;

		public SmtpCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			port = br.ReadUInt16();
		}

		public ushort Port { get { return port; } }
		public override string Type { get { return TYPE; } }
	}
}
