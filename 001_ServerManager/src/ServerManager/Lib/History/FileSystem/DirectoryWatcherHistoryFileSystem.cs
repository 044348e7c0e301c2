/*
 * Records directory-watcher messages in a collection history file. Log wraps a path, state and
 * message in a DirectoryWatcherResultItem and appends it.
 */
using System.IO;
using System.Windows.Forms;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher;

namespace ServerManager.Lib.History.FileSystem {
	public class DirectoryWatcherHistoryFileSystem : BaseCollectionMonitorHistoryFileSystem {
		public DirectoryWatcherHistoryFileSystem(Data.FileSystem.FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, Logging.IStatus observer)
			: base(dataProviderCfg, container, observer) {
		}

		public override void Log(string path, MonitorStates monitorState, string message) {
			Append(new DirectoryWatcherResultItem(path, monitorState, message));
		}

		/// <summary>
		/// The inherited queries cast each decoded record to BaseCollectionMonitorResultItem.
		/// </summary>
		public override BaseResult ReadResult(BinaryReader br) {
			return new DirectoryWatcherResultItem(br);
		}
	}
}
