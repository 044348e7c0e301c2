using System;
using System.IO;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors.LogMonitors.Syslog.Backup {
	/// <summary>
	/// This persists the last syslog backup result for one host and template pair.
	/// </summary>
	public class StateDat : BaseMonitorStateDat {
		private const byte VERSION_1 = 1;

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg) : base(hostCfg, templateCfg) { }

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br) : base(hostCfg, templateCfg, version, br) { }

		protected override void Initialize() {
			result = new SyslogBackupResult();
		}

		protected override byte Version {
			get { return VERSION_1; }
		}

		public override DatFileTypes FileType {
			get { return DatFileTypes.SyslogBackupStateDat; }
		}

		protected override MonitorResult ReadResult(BinaryReader br) { return new SyslogBackupResult(br); }

		protected override MonitorResult CreateClearMonitorResult(DateTime now, string message) {
			SyslogBackupResult result = new SyslogBackupResult(now);
			result.ClearState(message);
			return result;
		}
	}
}
