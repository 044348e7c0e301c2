/*
 * Stores directory-cleaner items in their own collection table, which adds before-and-after size
 * and file-count figures, and reads rows back as DirectoryCleanerResultItem.
 */
namespace ServerManager.Lib.History.Oracle
{
	using System.Data;
	using ServerManager.Lib.Data.Oracle;
	using ServerManager.Lib.Logging;
	using ServerManager.Lib.Monitors;
	using ServerManager.Lib.Monitors.DiskMonitors.DirectoryCleaner;

	public class DirectoryCleanerHistoryOracle : BaseCollectionMonitorHistoryOracle, IHistory
	{
		public DirectoryCleanerHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}

		protected override string GetCreateStatement()
		{
			return OracleResources.CREATE_TABLE_DIRECTORY_CLEANER;
		}

		/// <summary>
		/// Items that are not DirectoryCleanerResultItem get only the base columns. Otherwise {6}
		/// to {9} hold SizeBefore, SizeOfFilesDeleted, FileCountBefore and NumberOfFilesDeleted,
		/// after the standard {0} to {5}.
		/// </summary>
		protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
		{
			DirectoryCleanerResultItem item = baseItem as DirectoryCleanerResultItem;
			if (null == item)
			{
				return base.GetInsertStatement(baseItem);
			}

			return string.Format(OracleResources.INSERT_DIRECTORY_CLEANER,
				this.table,
				OracleBase.FormatDateTime(item.StartTime),
				OracleBase.FormatDateTime(item.EndTime),
				(byte)item.MonitorState,
				EscapeString(item.SaveMessage, 1024),
				EscapeString(item.Key, 260),
				item.SizeBefore,
				item.SizeOfFilesDeleted,
				item.FileCountBefore,
				item.NumberOfFilesDeleted);
		}

		protected override BaseResult ReadResult(DataRow dr)
		{
			return new DirectoryCleanerResultItem(dr);
		}
	}
}
