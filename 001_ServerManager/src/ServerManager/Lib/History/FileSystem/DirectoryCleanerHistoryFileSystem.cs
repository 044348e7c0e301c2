/*
 * Records directory-cleaner messages in a collection history file. Log wraps a path, state and
 * message in a DirectoryCleanerResultItem and appends it.
 */
using System.IO;
using System.Windows.Forms;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner;

namespace ServerManager.Lib.History.FileSystem {
	public class DirectoryCleanerHistoryFileSystem : BaseCollectionMonitorHistoryFileSystem {
		public DirectoryCleanerHistoryFileSystem(Data.FileSystem.FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, Logging.IStatus observer)
			: base(dataProviderCfg, container, observer) {
		}

		public override void Log(string path, MonitorStates monitorState, string message) {
			Append(new DirectoryCleanerResultItem(path, monitorState, message));
		}

		/// <summary>
		/// The inherited queries cast each decoded record to BaseCollectionMonitorResultItem.
		/// </summary>
		public override BaseResult ReadResult(BinaryReader br) {
			return new DirectoryCleanerResultItem(br);
		}
	}
}
