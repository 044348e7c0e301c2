/*
 * Records directory-size messages in a collection history file. Log wraps a path, state and
 * message in a DirectorySizeResultItem and appends it.
 */
using System.IO;
using System.Windows.Forms;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;

namespace ServerManager.Lib.History.FileSystem {
	public class DirectorySizeHistoryFileSystem : BaseCollectionMonitorHistoryFileSystem {
		public DirectorySizeHistoryFileSystem(Data.FileSystem.FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, Logging.IStatus observer)
			: base(dataProviderCfg, container, observer) {
		}

		public override void Log(string path, MonitorStates monitorState, string message) {
			Append(new DirectorySizeResultItem(path, monitorState, message));
		}

		/// <summary>
		/// The inherited queries cast each decoded record to BaseCollectionMonitorResultItem.
		/// </summary>
		public override BaseResult ReadResult(BinaryReader br) {
			return new DirectorySizeResultItem(br);
		}
	}
}
