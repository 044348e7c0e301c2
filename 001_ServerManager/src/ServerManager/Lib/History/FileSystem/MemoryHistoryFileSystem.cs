/*
 * Stores memory results in a history file. Append keeps a MemoryResult as it is and wraps any
 * other result in a new MemoryResult, so each record written here has the type ReadResult decodes.
 */
using System.Linq;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Memory;
using ServerManager.Lib.Monitors.DiskMonitors.FileCount;

namespace ServerManager.Lib.History.FileSystem {
	public class MemoryHistoryFileSystem : HistoryFileSystem, IHistory {
		public MemoryHistoryFileSystem(Data.FileSystem.FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, Logging.IStatus observer)
			: base(dataProviderCfg, container, observer) {
		}

		#region HistoryFileSystem Member
		public override void Append(BaseResult result) {
			if (result is MemoryResult)
				base.Append(result as MemoryResult);
			else
				base.Append(new MemoryResult(result));
		}

		public override BaseResult ReadResult(System.IO.BinaryReader br) {
			return new MemoryResult(br);
		}
		#endregion
	}
}
