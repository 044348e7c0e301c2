/*
 * Reads SMART history rows back as SmartResultItem objects, and uses the collection table, insert
 * statement and queries of BaseCollectionMonitorHistoryMySql without change.
 */
using System.Data;

using MySql.Data.MySqlClient;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.Smart;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.History.MySql
{
	public class SmartHistoryMySql : BaseCollectionMonitorHistoryMySql
	{
		#region Constructors

        public SmartHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
			: base(dataProviderCfg, container, observer)
		{
		}
		#endregion

		/// <summary>
		/// Called once for each row returned by the inherited queries.
		/// </summary>
		protected override BaseResult ReadResult(DataRow dr)
		{
			return new SmartResultItem(dr);
		}
	}
}
