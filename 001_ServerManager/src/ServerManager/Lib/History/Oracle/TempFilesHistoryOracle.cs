/*
 * Stores each temp-file cleanup result as one row of directory, size and deletion counters, and
 * reads rows back as TempFilesResult.
 */
namespace ServerManager.Lib.History.Oracle
{
	using System.Data;
	using ServerManager.Lib.Data.Oracle;
	using ServerManager.Lib.Logging;
	using ServerManager.Lib.Monitors;
	using ServerManager.Lib.Monitors.TempFiles;

	public class TempFilesHistoryOracle : HistoryOracle, IHistory
	{
		public TempFilesHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}

		protected override string GetCreateStatement()
		{
			return OracleResources.CREATE_TABLE_TEMP_FILES;
		}

		/// <summary>
		/// Non-TempFilesResult results get the base insert. Otherwise {5} to {10} hold
		/// NumberOfTempDirectories, SizeBefore, SizeOfFilesDeleted, FileCountBefore,
		/// NumberOfFilesDeleted and NumberOfSubDirectoriesDeleted.
		/// </summary>
		protected override string GetInsertStatement(BaseResult result)
		{
			TempFilesResult data = result as TempFilesResult;
			if (null == data)
			{
				return base.GetInsertStatement(result);
			}

			return string.Format(OracleResources.INSERT_TEMP_FILES,
				this.table,
				OracleBase.FormatDateTime(result.StartTime),
				OracleBase.FormatDateTime(result.EndTime),
				(byte)result.MonitorState,
				EscapeString(result.SaveMessage, 1024),
				data.NumberOfTempDirectories,
				data.SizeBefore,
				data.SizeOfFilesDeleted,
				data.FileCountBefore,
				data.NumberOfFilesDeleted,
				data.NumberOfSubDirectoriesDeleted);
		}

		protected override BaseResult ReadResult(DataRow dr)
		{
			return new TempFilesResult(dr);
		}
	}
}
