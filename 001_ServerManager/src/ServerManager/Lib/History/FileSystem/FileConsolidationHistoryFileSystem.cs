/*
 * Records file consolidation messages in a collection history file. Log wraps a path, state and
 * message in a FileConsolidationResultItem and appends it.
 */
using System.IO;
using System.Windows.Forms;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;

namespace ServerManager.Lib.History.FileSystem {
	public class FileConsolidationHistoryFileSystem : BaseCollectionMonitorHistoryFileSystem {
		public FileConsolidationHistoryFileSystem(Data.FileSystem.FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, Logging.IStatus observer)
			: base(dataProviderCfg, container, observer) {
		}

		public override void Log(string path, MonitorStates monitorState, string message) {
			Append(new FileConsolidationResultItem(path, monitorState, message));
		}

		/// <summary>
		/// The inherited queries cast each decoded record to BaseCollectionMonitorResultItem.
		/// </summary>
		public override BaseResult ReadResult(BinaryReader br) {
			return new FileConsolidationResultItem(br);
		}
	}
}
