/*
 * Records event log monitor messages in a collection history file. Log wraps a name, state and
 * message in an EventLogMonitorResultItem and appends it.
 */
using System.IO;
using System.Windows.Forms;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor;

namespace ServerManager.Lib.History.FileSystem {
	public class EventLogMonitorHistoryFileSystem : BaseCollectionMonitorHistoryFileSystem {
		public EventLogMonitorHistoryFileSystem(Data.FileSystem.FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, Logging.IStatus observer)
			: base(dataProviderCfg, container, observer) {
		}

		public override void Log(string netName, MonitorStates monitorState, string message) {
			Append(new EventLogMonitorResultItem(netName, monitorState, message));
		}

		/// <summary>
		/// The inherited queries cast each decoded record to BaseCollectionMonitorResultItem.
		/// </summary>
		public override BaseResult ReadResult(BinaryReader br) {
			return new EventLogMonitorResultItem(br);
		}
	}
}
