/*
 * Reads event log backup history by turning each row into a backup result item. Table creation and
 * inserts keep the collection defaults of the base class. The base queries cast whatever
 * ReadResult returns to a collection item.
 */
using System.Data;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup;

namespace ServerManager.Lib.History.SqlServer
{
	public class EventLogBackupHistorySqlServer : BaseCollectionMonitorHistorySqlServer
	{
        #region Constructors

        public EventLogBackupHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
		{
        }

        #endregion

        #region Overrides

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new EventLogBackupResultItem(dr);
        }

        #endregion
    }
}
