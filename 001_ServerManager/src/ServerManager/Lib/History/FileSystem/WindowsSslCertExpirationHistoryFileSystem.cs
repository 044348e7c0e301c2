/*
 * Keeps the file-system history for Windows SSL certificate expiration checks. Log wraps a net
 * name, monitor state and message in a WindowsSslCertExpirationResultItem and hands it to the
 * inherited Append. ReadResult rebuilds that same item type from a BinaryReader.
 */
using System.IO;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.WindowsSslCertExpiration;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Data.FileSystem;

namespace ServerManager.Lib.History.FileSystem
{
    public class WindowsSslCertExpirationHistoryFileSystem : BaseCollectionMonitorHistoryFileSystem
    {

        #region CTOR

        public WindowsSslCertExpirationHistoryFileSystem( FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer )
            : base( dataProviderCfg, container, observer )
        { }

        #endregion

        /// <summary>
        /// Sends the item to the file append, one record per netName and state.
        /// </summary>
        public override void Log( string netName, MonitorStates monitorState, string message )
        {
            Append( new WindowsSslCertExpirationResultItem( netName, monitorState, message ) );
        }

        /// <summary>
        /// Pairs with Log, since both sides use WindowsSslCertExpirationResultItem; here it is
        /// built from the reader's current position.
        /// </summary>
        public override BaseResult ReadResult( BinaryReader br )
        {
            return new WindowsSslCertExpirationResultItem( br );
        }
    }
}
