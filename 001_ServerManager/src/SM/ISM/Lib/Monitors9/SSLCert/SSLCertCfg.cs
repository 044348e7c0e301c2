using System;
using System.IO;

namespace SM.ISM.Lib.Monitors9.SSLCert
{
	public class SSLCertCfg : BaseMonitorCfg9
	{
		public const string TYPE = "SSL Certificate";

		protected ushort port;
		protected int days;

		public SSLCertCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			port = br.ReadUInt16();
			days = br.ReadInt32();
		}

		public ushort Port { get { return port; } }
		public int Days { get { return days; } }
		public override string Type { get { return TYPE; } }
	}
}
