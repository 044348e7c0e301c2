/*
 * Stores disk-space items in a collection table that adds three space figures to the keyed
 * columns, and reads rows back as DiskSpaceResultItem.
 */
namespace ServerManager.Lib.History.Oracle
{
	using System.Data;
	using ServerManager.Lib.Data.Oracle;
	using ServerManager.Lib.Logging;
	using ServerManager.Lib.Monitors;
	using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;

	public class DiskSpaceHistoryOracle : BaseCollectionMonitorHistoryOracle, IHistory
	{
		public DiskSpaceHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}

		protected override string GetCreateStatement()
		{
			return OracleResources.CREATE_TABLE_DISK_SPACE;
		}

		/// <summary>
		/// Items that are not DiskSpaceResultItem get the base insert. Otherwise {6} to {8} hold
		/// Size, UsedSpace and FreeSpace, after table, times, state byte, message with 1024 and key
		/// with 260.
		/// </summary>
		protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
		{
			DiskSpaceResultItem item = baseItem as DiskSpaceResultItem;
			if (null == item)
			{
				return base.GetInsertStatement(baseItem);
			}

			return string.Format(OracleResources.INSERT_DISK_SPACE,
				this.table,
				OracleBase.FormatDateTime(item.StartTime),
				OracleBase.FormatDateTime(item.EndTime),
				(byte)item.MonitorState,
				EscapeString(item.SaveMessage, 1024),
				EscapeString(item.Key, 260),
				item.Size,
				item.UsedSpace,
				item.FreeSpace);
		}

		protected override BaseResult ReadResult(DataRow dr)
		{
			return new DiskSpaceResultItem(dr);
		}
	}
}
