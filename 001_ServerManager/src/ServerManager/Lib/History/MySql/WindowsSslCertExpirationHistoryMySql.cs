/*
 * Reloads Windows SSL certificate expiration results from a MySQL history table, one row per
 * collection item. The class overrides only ReadResult, so the table definition and insert
 * statements come unchanged from BaseCollectionMonitorHistoryMySql. Each loaded row is turned into
 * a WindowsSslCertExpirationResultItem.
 */
using System.Data;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Data;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Monitors.WindowsSslCertExpiration;

namespace ServerManager.Lib.History.MySql
{
    /// <summary>
    /// Class WindowsSslCertExpirationHistoryMySql.
    /// </summary>
    public class WindowsSslCertExpirationHistoryMySql : BaseCollectionMonitorHistoryMySql
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsSslCertExpirationHistoryMySql" /> class.
        /// </summary>
        /// <param name="dataProviderCfg">The data provider config.</param>
        /// <param name="container">The container.</param>
        /// <param name="observer">The observer.</param>
        public WindowsSslCertExpirationHistoryMySql(MySQLDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }

        /// <summary>
        /// Reads the result.
        /// </summary>
        /// <param name="dr">The dr.</param>
        /// <returns></returns>
        protected override BaseResult ReadResult(DataRow dr)
        {
            // Column reading is done by the WindowsSslCertExpirationResultItem DataRow
            // constructor; this override only picks the type.
            return new WindowsSslCertExpirationResultItem(dr);
        }
    }
}
