/*
 * Stores throughput results in a history file. Append wraps any result that is not a
 * ThroughputResult in a new one, so each record written here has the type ReadResult decodes.
 */
using System.Linq;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Throughput;

namespace ServerManager.Lib.History.FileSystem {
	public class ThroughputHistoryFileSystem : HistoryFileSystem, IHistory {
		public ThroughputHistoryFileSystem(Data.FileSystem.FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, Logging.IStatus observer)
			: base(dataProviderCfg, container, observer) {
		}

		#region HistoryFileSystem Member
		public override void Append(BaseResult result) {
			if (result is ThroughputResult)
				base.Append(result as ThroughputResult);
			else
				base.Append(new ThroughputResult(result));
		}

		public override BaseResult ReadResult(System.IO.BinaryReader br) {
			return new ThroughputResult(br);
		}
		#endregion
	}
}
