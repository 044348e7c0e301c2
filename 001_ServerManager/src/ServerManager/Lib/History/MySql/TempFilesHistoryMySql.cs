/*
 * Saves temporary-file cleanup results as rows without a key in their own table, with six
 * counters, and reads rows back as TempFilesResult objects. Any other result type uses the base
 * class's insert statement.
 */
using System.Data;

using MySql.Data.MySqlClient;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.TempFiles;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.History.MySql
{
	public class TempFilesHistoryMySql : HistoryMySql, IHistory
	{
		#region Constructors

        public TempFilesHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

        protected override string GetCreateStatement()
        {
            return MySqlResources.CREATE_TABLE_TEMP_FILES;
        }

        /// <summary>
        /// Format arguments {5} to {10} hold the temp directory count, size before, size deleted,
        /// file count before, files deleted and subdirectories deleted, in that order.
        /// </summary>
        protected override string GetInsertStatement(BaseResult result)
        {
            TempFilesResult item = result as TempFilesResult;
            if (item == null)
                return base.GetInsertStatement(result);

            return string.Format(
                MySqlResources.INSERT_TEMP_FILES,
                table,
                MySQLBase.FormatDateTime(result.StartTime),
                MySQLBase.FormatDateTime(result.EndTime),
                (byte)result.MonitorState,
                EscapeString(result.SaveMessage, 1024),
                item.NumberOfTempDirectories,
                item.SizeBefore,
                item.SizeOfFilesDeleted,
                item.FileCountBefore,
                item.NumberOfFilesDeleted,
                item.NumberOfSubDirectoriesDeleted);
        }

        /// <summary>
        /// Each stored row is rebuilt as a TempFilesResult.
        /// </summary>
        protected override BaseResult ReadResult(DataRow dr)
		{
			return new TempFilesResult(dr);
		}
	}
}
