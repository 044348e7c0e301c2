using System;
using System.IO;

namespace SM.ISM.Lib.Monitors9.Tcp
{
	public class TcpCfg : BaseMonitorCfg9
	{
		public const string TYPE = "TCP";

		protected ushort port;

		public TcpCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			port = br.ReadUInt16();
		}

		public ushort Port { get { return port; } }
		public override string Type { get { return TYPE; } }
	}
}
