/*
 * Stores temp-file cleanup results in SQL Server with six counters beyond the generic history
 * columns, and reads each row back as a TempFilesResult.
 */
using System.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.TempFiles;

namespace ServerManager.Lib.History.SqlServer
{
    public class TempFilesHistorySqlServer : HistorySqlServer, IHistory
    {
        public TempFilesHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_TEMP_FILES;
        }

        /// <summary>
        /// Fills INSERT_TEMP_FILES in this order: table, times, state byte, message with a 1024
        /// limit, then directory count, size before, size deleted, file count before, files deleted
        /// and subdirectories deleted. The order must match the statement. Other result types get
        /// the generic insert.
        /// </summary>
        protected override string GetInsertStatement(BaseResult result)
        {
            TempFilesResult cpuResult = result as TempFilesResult;
            if (cpuResult == null)
            {
                return base.GetInsertStatement(result);
            }

            return string.Format(SqlServerResources.INSERT_TEMP_FILES,
                table,
                FormatDateTime(result.StartTime),
                FormatDateTime(result.EndTime),
                (byte)result.MonitorState,
                EscapeString(result.SaveMessage, 1024),
                cpuResult.NumberOfTempDirectories,
                cpuResult.SizeBefore,
                cpuResult.SizeOfFilesDeleted,
                cpuResult.FileCountBefore,
                cpuResult.NumberOfFilesDeleted,
                cpuResult.NumberOfSubDirectoriesDeleted);

        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new TempFilesResult(dr);
        }
    }
}
