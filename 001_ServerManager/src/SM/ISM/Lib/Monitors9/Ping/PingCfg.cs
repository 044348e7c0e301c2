using System;
using System.IO;

namespace SM.ISM.Lib.Monitors9.Ping
{
	public class PingCfg : BaseMonitorCfg9
	{
		public const string TYPE = "Ping";

		protected int timeout;

		public PingCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			timeout = br.ReadInt32();
		}

		public int Timeout { get { return timeout; } }
		public override string Type { get { return TYPE; } }
	}
}
