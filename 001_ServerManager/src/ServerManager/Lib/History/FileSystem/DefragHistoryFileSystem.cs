/*
 * Records defragmentation messages in a collection history file. Log wraps one message in a
 * DefragResultItem and appends it.
 */
using System.IO;
using System.Windows.Forms;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.Defrag;

namespace ServerManager.Lib.History.FileSystem {
	public class DefragHistoryFileSystem : BaseCollectionMonitorHistoryFileSystem {
		public DefragHistoryFileSystem(Data.FileSystem.FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, Logging.IStatus observer)
			: base(dataProviderCfg, container, observer) {
		}

		public override void Log(string netName, MonitorStates monitorState, string message) {
			Append(new DefragResultItem(netName, monitorState, message));
		}

		/// <summary>
		/// The inherited queries cast each decoded record to BaseCollectionMonitorResultItem.
		/// </summary>
		public override BaseResult ReadResult(BinaryReader br) {
			return new DefragResultItem(br);
		}
	}
}
