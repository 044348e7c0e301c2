/*
 * Stores SNMP get results in a history file. Append wraps any result that is not a SnmpGetResult
 * in a new one, so the records written here match what ReadResult decodes.
 */
using System.Linq;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.SnmpGet;

namespace ServerManager.Lib.History.FileSystem {
	public class SnmpGetHistoryFileSystem : HistoryFileSystem, IHistory {
		public SnmpGetHistoryFileSystem(Data.FileSystem.FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, Logging.IStatus observer)
			: base(dataProviderCfg, container, observer) {
		}

		#region HistoryFileSystem Member
		public override void Append(BaseResult result) {
			if (result is SnmpGetResult)
				base.Append(result as SnmpGetResult);
			else
				base.Append(new SnmpGetResult(result));
		}

		public override BaseResult ReadResult(System.IO.BinaryReader br) {
			return new SnmpGetResult(br);
		}
		#endregion
	}
}
