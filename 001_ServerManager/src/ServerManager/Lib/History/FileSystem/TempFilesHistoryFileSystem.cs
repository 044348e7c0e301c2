/*
 * Stores temp-file results in a history file. Append wraps any result that is not a
 * TempFilesResult in a new one, so the records written here match what ReadResult decodes.
 */
using System.Linq;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.TempFiles;

namespace ServerManager.Lib.History.FileSystem {
	public class TempFilesHistoryFileSystem : HistoryFileSystem, IHistory {
		public TempFilesHistoryFileSystem(Data.FileSystem.FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, Logging.IStatus observer)
			: base(dataProviderCfg, container, observer) {
		}

		#region HistoryFileSystem Member
		public override void Append(BaseResult result) {
			if (result is TempFilesResult)
				base.Append(result as TempFilesResult);
			else
				base.Append(new TempFilesResult(result));
		}

		public override BaseResult ReadResult(System.IO.BinaryReader br) {
			return new TempFilesResult(br);
		}
		#endregion
	}
}
