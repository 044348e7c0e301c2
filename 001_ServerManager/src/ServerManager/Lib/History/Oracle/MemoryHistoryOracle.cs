/*
 * Stores each memory result as one row with a load figure beside the standard columns, and reads
 * rows back as MemoryResult.
 */
namespace ServerManager.Lib.History.Oracle
{
	using System.Data;
	using ServerManager.Lib.Data.Oracle;
	using ServerManager.Lib.Logging;
	using ServerManager.Lib.Monitors;
	using ServerManager.Lib.Monitors.ServerMonitors.Memory;

	public class MemoryHistoryOracle : HistoryOracle, IHistory
	{
		public MemoryHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}

		protected override string GetCreateStatement()
		{
			return OracleResources.CREATE_TABLE_MEMORY;
		}

		/// <summary>
		/// A result that is not a MemoryResult gets the base insert. Otherwise data.Load fills {5},
		/// after table, start, end, state byte and message with 1024.
		/// </summary>
		protected override string GetInsertStatement(BaseResult result)
		{
			MemoryResult data = result as MemoryResult;
			if (null == data)
			{
				return base.GetInsertStatement(result);
			}
			return string.Format(OracleResources.INSERT_MEMORY,
				this.table,
				OracleBase.FormatDateTime(result.StartTime),
				OracleBase.FormatDateTime(result.EndTime),
				(byte)result.MonitorState,
				EscapeString(result.SaveMessage, 1024),
				data.Load);
		}

		protected override BaseResult ReadResult(DataRow dr)
		{
			return new MemoryResult(dr);
		}
	}
}
