/*
 * Reads Windows SSL certificate expiration history by turning each row into a certificate
 * expiration item. Table creation and inserts stay on the collection defaults of the base class,
 * which also casts what ReadResult returns to a collection item.
 */
using System.Data;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.WindowsSslCertExpiration;

namespace ServerManager.Lib.History.SqlServer
{
	public class WindowsSslCertExpirationHistorySqlServer : BaseCollectionMonitorHistorySqlServer
	{
        #region Constructors

        public WindowsSslCertExpirationHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
		{
        }

        #endregion

        #region Overrides

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new WindowsSslCertExpirationResultItem(dr);
        }

        #endregion
    }
}
