/*
 * Saves CPU monitor results to a SQL Server history table and reads them back as CpuResult
 * objects. Append in HistorySqlServer calls GetInsertStatement, which packs all per-device
 * readings of one run into a single row: device ids go into one Unicode byte block and load
 * percentages take one byte each. A result that is not a CpuResult falls back to the generic
 * insert of the base class.
 */
using System.Collections.Generic;
using System.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Cpu;

namespace ServerManager.Lib.History.SqlServer
{
    public class CpuHistorySqlServer : HistorySqlServer, IHistory
    {
        public CpuHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_HISTORY_CPU;
        }

        protected override string GetInsertStatement(BaseResult result)
        {
            CpuResult cpuResult = result as CpuResult;
            if (cpuResult == null)
            {
                return base.GetInsertStatement(result);
            }

            string sIdentity;
            string sLoadPct;

            // Null or empty Items write NULL_VALUE into both packed columns, so the row still
            // records the times, state and message.
            if (cpuResult.Items != null && cpuResult.Items.Count > 0)
            {
                List<byte> identityArr = new List<byte>();
                List<byte> loadPctArr = new List<byte>();
                foreach (CpuItemResult itemResult in cpuResult.Items)
                {
                    // Each id is UTF-16 encoded and followed by two zero bytes. For example, ids
                    // "0" and "1" take 2+2 bytes each, 8 bytes in all, while loads 12 and 80 take
                    // two bytes.
                    byte[] byArr = System.Text.Encoding.Unicode.GetBytes(itemResult.DeviceId);
                    identityArr.AddRange(byArr);
                    identityArr.AddRange(new byte[] { 0, 0 }); // null terminator
                    loadPctArr.Add(itemResult.LoadPercentage);
                }

                // Only the first 1024 id bytes are kept, so with four-byte entries as above at
                // most 256 ids survive; the load bytes instead pass 1024 to ByteArrayAsSqlString.
                if (identityArr.Count > 1024)
                {
                    identityArr.RemoveRange(1024, identityArr.Count - 1024);
                }

                sIdentity = EntryDataAsSqlString(identityArr.ToArray());
                sLoadPct = ByteArrayAsSqlString(loadPctArr.ToArray(), 1024);
            }
            else
            {
                sIdentity = NULL_VALUE;
                sLoadPct = NULL_VALUE;
            }

            return string.Format(SqlServerResources.INSERT_CPU,
                table,
                FormatDateTime(result.StartTime),
                FormatDateTime(result.EndTime),
                (byte)result.MonitorState,
                EscapeString(result.SaveMessage, 1024),
                sIdentity,
                sLoadPct);
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new CpuResult(dr);
        }
    }
}
