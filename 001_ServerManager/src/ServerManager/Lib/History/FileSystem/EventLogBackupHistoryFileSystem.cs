/*
 * Records event log backup messages in a collection history file. Log wraps a log name, state and
 * message in an EventLogBackupResultItem and appends it.
 */
using System.IO;
using System.Windows.Forms;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup;

namespace ServerManager.Lib.History.FileSystem {
	public class EventLogBackupHistoryFileSystem : BaseCollectionMonitorHistoryFileSystem {
		public EventLogBackupHistoryFileSystem(Data.FileSystem.FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, Logging.IStatus observer)
			: base(dataProviderCfg, container, observer) {
		}

		public override void Log(string logName, MonitorStates monitorState, string message) {
			Append(new EventLogBackupResultItem(logName, monitorState, message));
		}

		/// <summary>
		/// The inherited queries cast each decoded record to BaseCollectionMonitorResultItem.
		/// </summary>
		public override BaseResult ReadResult(BinaryReader br) {
			return new EventLogBackupResultItem(br);
		}
	}
}
