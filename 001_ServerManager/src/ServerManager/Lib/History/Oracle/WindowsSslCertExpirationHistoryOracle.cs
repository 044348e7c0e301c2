/*
 * Reads Windows SSL certificate expiration history from Oracle into result items. The collection
 * monitor base class supplies table creation and inserts.
 */
using System.Data;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.WindowsSslCertExpiration;

namespace ServerManager.Lib.History.Oracle
{
    public class WindowsSslCertExpirationHistoryOracle : BaseCollectionMonitorHistoryOracle, IHistory
    {
        public WindowsSslCertExpirationHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        /// <summary>
        /// One WindowsSslCertExpirationResultItem is built for each fetched row.
        /// </summary>
        protected override BaseResult ReadResult(DataRow dr)
        {
            return new WindowsSslCertExpirationResultItem(dr);
        }
    }
}
