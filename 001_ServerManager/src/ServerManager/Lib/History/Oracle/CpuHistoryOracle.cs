/*
 * Stores each CPU result as one row, packing the per-processor device ids and load percentages
 * into two byte columns; rows are read back as CpuResult.
 */
namespace ServerManager.Lib.History.Oracle
{
	using System.Collections.Generic;
	using System.Data;
	using System.Text;
	using ServerManager.Lib.Data.Oracle;
	using ServerManager.Lib.Logging;
	using ServerManager.Lib.Monitors;
	using ServerManager.Lib.Monitors.ServerMonitors.Cpu;

	public class CpuHistoryOracle : HistoryOracle, IHistory
	{
		public CpuHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}

		protected override string GetCreateStatement()
		{
			return OracleResources.CREATE_TABLE_CPU;
		}

		protected override string GetInsertStatement(BaseResult result)
		{
			CpuResult data = result as CpuResult;
			if (null == data)
			{
				return base.GetInsertStatement(result);
			}

			string devices;
			string loadPcts;
			// When there are no items, the text null is formatted into both packed column
			// placeholders.
			if (data.Items != null && data.Items.Count > 0)
			{
				List<byte> deviceBytes = new List<byte>();
				List<byte> loadPcBytes = new List<byte>();

				foreach (CpuItemResult item in data.Items)
				{
					// Each id is encoded as UTF-16 and followed by two zero bytes as a separator;
					// "CPU0" takes 8 + 2 bytes, so two such ids take 20.
					byte[] bytes = System.Text.Encoding.Unicode.GetBytes(item.DeviceId);

					deviceBytes.AddRange(bytes);
					deviceBytes.AddRange(new byte[] { 0x0, 0x0 });

					// One byte per processor, in the same order as the ids.
					loadPcBytes.Add(item.LoadPercentage);
				}

				// The id block is cut to 1024 bytes: eight-character ids take 18 bytes each, so 57
				// of them make 1026 bytes and the last 2 are removed.
				if (deviceBytes.Count > 1024)
				{
					deviceBytes.RemoveRange(1024, deviceBytes.Count - 1024);
				}

				devices = EntryDataAsSqlString(deviceBytes.ToArray());
				loadPcts = ByteArrayAsSqlString(loadPcBytes.ToArray(), 1024);
			}
			else
			{
				devices = "null";
				loadPcts = "null";
			}

			return string.Format(OracleResources.INSERT_CPU,
				this.table,
				OracleBase.FormatDateTime(result.StartTime),
				OracleBase.FormatDateTime(result.EndTime),
				(byte)result.MonitorState,
				EscapeString(result.SaveMessage, 1024),
				devices,
				loadPcts);
		}

		protected override BaseResult ReadResult(DataRow dr)
		{
			return new CpuResult(dr);
		}
	}
}
