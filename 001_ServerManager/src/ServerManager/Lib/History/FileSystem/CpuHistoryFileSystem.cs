/*
 * Stores CPU results in a history file and turns it back into one chart series per CPU device.
 * Append stores a CpuResult as it is and wraps any other result in a new CpuResult.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;

namespace ServerManager.Lib.History.FileSystem {
	public class CpuHistoryFileSystem : HistoryFileSystem, IHistory {
		public CpuHistoryFileSystem(Data.FileSystem.FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, Logging.IStatus observer)
			: base(dataProviderCfg, container, observer) {
		}

		#region HistoryFileSystem Member
		public override void Append(BaseResult result) {
			if (result is CpuResult)
				base.Append(result as CpuResult);
			else
				base.Append(new CpuResult(result));
		}

		public List<Monitors.ServerMonitors.Series> GetCpuHistory() {
			List<Monitors.ServerMonitors.Series> seriesItems = new List<Monitors.ServerMonitors.Series>();
			if (!File.Exists(fileName))
				return seriesItems;
			using (FileStream fs = IO.CBFile.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None)) {
				BinaryReader br = new BinaryReader(fs, dataProviderCfg.Unicode ? Encoding.Unicode : Encoding.UTF8);
				while (fs.Position < fs.Length) {
					CpuResult result = new CpuResult(br);
					// The first record fixes the series, one per item DeviceId. If that record has
					// no items, the next record sets them instead.
					if (seriesItems.Count == 0) {
						foreach (var item in result.Items) {
							seriesItems.Add(new Monitors.ServerMonitors.Series(item.DeviceId));
						}
					}
					// Later records add points by position only. If the first record had 2 items
					// and a later one has 4, items 3 and 4 are dropped.
					for (int i = 0; i < result.Items.Count; i++) {
						if (seriesItems.Count > i) {
							seriesItems[i].DataPoints.Add(new Monitors.ServerMonitors.DataPoint(result.StartTime, result.Items[i].LoadPercentage));
						}
					}
				}
			}
			return seriesItems;
		}

		public override BaseResult ReadResult(System.IO.BinaryReader br) {
			return new CpuResult(br);
		}
		#endregion
	}
}
