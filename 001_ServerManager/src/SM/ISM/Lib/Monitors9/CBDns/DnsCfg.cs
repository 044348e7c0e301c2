using System;
using System.IO;

namespace SM.ISM.Lib.Monitors9.CBDns
{
	public class DnsCfg : BaseMonitorCfg9
	{
		public const string TYPE = "DNS";

		protected string testHost;
		protected string testIP;

		public DnsCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			testHost = br.ReadString();
			testIP = br.ReadString();
		}

		public string TestHost { get { return testHost; } }
		public string TestIP { get { return testIP; } }
		public override string Type { get { return TYPE; } }
	}
}
