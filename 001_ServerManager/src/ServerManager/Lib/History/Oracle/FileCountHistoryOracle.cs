/*
 * Stores file-count items in a collection table that adds directory size and counts to the keyed
 * columns, and reads rows back as FileCountResultItem.
 */
namespace ServerManager.Lib.History.Oracle
{
	using System.Data;
	using ServerManager.Lib.Data.Oracle;
	using ServerManager.Lib.Logging;
	using ServerManager.Lib.Monitors;
	using ServerManager.Lib.Monitors.DiskMonitors.FileCount;

	public class FileCountHistoryOracle : BaseCollectionMonitorHistoryOracle, IHistory
	{
		public FileCountHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}

		protected override string GetCreateStatement()
		{
			return OracleResources.CREATE_TABLE_FILE_COUNT;
		}

		/// <summary>
		/// Items that are not FileCountResultItem get the base insert. Otherwise {6} to {8} hold
		/// DirectorySize, FileCount and SubDirectoryCount, after the standard keyed placeholders
		/// {0} to {5}.
		/// </summary>
		protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
		{
			FileCountResultItem item = baseItem as FileCountResultItem;
			if (null == item)
			{
				return base.GetInsertStatement(baseItem);
			}

			return string.Format(OracleResources.INSERT_FILE_COUNT,
				this.table,
				OracleBase.FormatDateTime(item.StartTime),
				OracleBase.FormatDateTime(item.EndTime),
				(byte)item.MonitorState,
				EscapeString(item.SaveMessage, 1024),
				EscapeString(item.Key, 260),
				item.DirectorySize,
				item.FileCount,
				item.SubDirectoryCount);
		}

		protected override BaseResult ReadResult(DataRow dr)
		{
			return new FileCountResultItem(dr);
		}
	}
}
