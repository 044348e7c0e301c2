using System;
using System.IO;

namespace SM.ISM.Lib.Monitors9.WindowsService
{
	public class WindowsServiceCfg : BaseMonitorCfg9
	{
		public const string TYPE = "Windows Service";

		protected string serviceName;
		protected string serviceKey;
		protected bool start;
		protected bool stop;

		public WindowsServiceCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			serviceName = br.ReadString();
			serviceKey = br.ReadString();
			start = br.ReadBoolean();
			stop = br.ReadBoolean();
		}

		public string ServiceName { get { return serviceName; } }
		public string ServiceKey { get { return serviceKey; } }
		public bool Start { get { return start; } }
		public bool Stop { get { return stop; } }
		public override string Type { get { return TYPE; } }
	}
}
