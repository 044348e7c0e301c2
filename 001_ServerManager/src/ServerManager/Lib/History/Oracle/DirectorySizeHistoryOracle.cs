/*
 * Stores directory-size items in a collection table with extra space and directory columns, and
 * reads rows back as DirectorySizeResultItem.
 */
namespace ServerManager.Lib.History.Oracle
{
	using System.Data;
	using ServerManager.Lib.Data.Oracle;
	using ServerManager.Lib.Logging;
	using ServerManager.Lib.Monitors;
	using ServerManager.Lib.Monitors.DiskMonitors.DirectorySize;

	public class DirectorySizeHistoryOracle : BaseCollectionMonitorHistoryOracle, IHistory
	{
		public DirectorySizeHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}

		protected override string GetCreateStatement()
		{
			return OracleResources.CREATE_TABLE_DIRECTORY_SIZE;
		}

		/// <summary>
		/// Other item types get only the base columns. A DirectorySizeResultItem fills {6} to {11}
		/// with Size, UsedSpace, FreeSpace, DirectorySize, FileCount and SubDirectoryCount, after
		/// the standard {0} to {5}.
		/// </summary>
		protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
		{
			DirectorySizeResultItem item = baseItem as DirectorySizeResultItem;
			if (null == item)
			{
				return base.GetInsertStatement(baseItem);
			}

			return string.Format(OracleResources.INSERT_DIRECTORY_SIZE,
				this.table,
				OracleBase.FormatDateTime(item.StartTime),
				OracleBase.FormatDateTime(item.EndTime),
				(byte)item.MonitorState,
				EscapeString(item.SaveMessage, 1024),
				EscapeString(item.Key, 260),
				item.Size,
				item.UsedSpace,
				item.FreeSpace,
				item.DirectorySize,
				item.FileCount,
				item.SubDirectoryCount);
		}

		protected override BaseResult ReadResult(DataRow dr)
		{
			return new DirectorySizeResultItem(dr);
		}
	}
}
