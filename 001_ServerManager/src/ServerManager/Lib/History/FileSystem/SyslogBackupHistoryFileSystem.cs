/*
 * Stores syslog backup results in a history file. Append wraps any result that is not a
 * SyslogBackupResult in a new one, so the records written here match what ReadResult decodes.
 */
using System.Windows.Forms;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.Syslog.Backup;

namespace ServerManager.Lib.History.FileSystem {
	public class SyslogBackupHistoryFileSystem : HistoryFileSystem, IHistory {
		public SyslogBackupHistoryFileSystem(Data.FileSystem.FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, Logging.IStatus observer)
			: base(dataProviderCfg, container, observer) {
		}

		public override void Append(BaseResult result) {
			if (result is SyslogBackupResult)
				base.Append(result as SyslogBackupResult);
			else
				base.Append(new SyslogBackupResult(result));
		}

		public override BaseResult ReadResult(System.IO.BinaryReader br) {
			return new SyslogBackupResult(br);
		}
	}
}
