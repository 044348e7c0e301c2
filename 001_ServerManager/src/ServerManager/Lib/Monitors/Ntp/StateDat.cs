using System;
using System.IO;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors.Ntp {
	/// <summary>
	/// This persists the last clock synchronization result for one host and template pair.
	/// </summary>
	public class StateDat : BaseMonitorStateDat {
		private const byte VERSION_1 = 1;

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg) : base(hostCfg, templateCfg) { }

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br) : base(hostCfg, templateCfg, version, br) { }

		protected override void Initialize() {
			result = new MonitorResult();
		}

		protected override byte Version {
			get { return VERSION_1; }
		}

		public override DatFileTypes FileType {
			get { return DatFileTypes.NtpStateDat; }
		}

		protected override MonitorResult ReadResult(BinaryReader br) { return new MonitorResult(br); }

		protected override MonitorResult CreateClearMonitorResult(DateTime now, string message) {
			MonitorResult result = new MonitorResult(now);
			result.ClearState(message);
			return result;
		}
	}
}
