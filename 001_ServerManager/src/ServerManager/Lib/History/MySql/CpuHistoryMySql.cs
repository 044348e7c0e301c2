/*
 * Saves CPU results to their own table, packing per-device identifiers and load percentages into
 * byte sequences, and rebuilds CpuResult objects from stored rows. Results that are not a
 * CpuResult use the base class's insert statement.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;

using MySql.Data.MySqlClient;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.History.MySql
{
	public class CpuHistoryMySql : HistoryMySql, IHistory
	{
		#region Constructors

        public CpuHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

        protected override string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_CPU;
        }

        protected override string GetInsertStatement(BaseResult result)
        {
            CpuResult item = result as CpuResult;
            if (item == null)
                return base.GetInsertStatement(result);

            string deviceIdAsSql;
            string loadAsSql;

            // With null or no items, both the identifier and load columns are written as SQL null.
            if (item.Items != null && item.Items.Count > 0)
            {
                List<byte> deviceIdArray = new List<byte>();
                List<byte> loadArray = new List<byte>();

                foreach (CpuItemResult resultItem in item.Items)
                {
                    // Each identifier is stored as UTF-16LE bytes followed by two zero bytes as a
                    // separator. For example, "CPU0" takes 8 + 2 = 10 bytes, so two such devices
                    // take 20.
                    byte[] deviceIdBytes = System.Text.Encoding.Unicode.GetBytes(resultItem.DeviceId);
                    deviceIdArray.AddRange(deviceIdBytes);
                    deviceIdArray.AddRange(new byte[2]);

                    // Loads are stored one byte per device, in the same order as the identifiers.
                    loadArray.Add(resultItem.LoadPercentage);
                }

                // The identifier buffer is cut to 1024 bytes, which can end partway through an
                // identifier. For example, 103 ten-byte identifiers make 1030 bytes, and the last
                // 6 are dropped.
                if (deviceIdArray.Count > 1024)
                    deviceIdArray.RemoveRange(1024, deviceIdArray.Count - 1024);

                deviceIdAsSql = EntryDataAsSqlString(deviceIdArray.ToArray());

                // The load bytes go through ByteArrayAsSqlString with a limit argument of 1024.
                loadAsSql = ByteArrayAsSqlString(loadArray.ToArray(), 1024);
            }
            else
            {
                deviceIdAsSql = "null";
                loadAsSql = "null";
            }

            return string.Format(
                MySqlResources.INSERT_CPU,
               table,
                MySQLBase.FormatDateTime(result.StartTime),
                MySQLBase.FormatDateTime(result.EndTime),
                (byte)result.MonitorState,
                EscapeString(result.SaveMessage, 1024),
                deviceIdAsSql,
                loadAsSql);
        }

        protected override BaseResult ReadResult(DataRow dr)
		{
			return new CpuResult(dr);
		}
	}
}
