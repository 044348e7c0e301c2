/*
 * Keeps the file-system history for file size checks. Log wraps a path, monitor state and message
 * in a FileSizeResultItem and passes it to the inherited Append. ReadResult rebuilds the same item
 * type from a BinaryReader.
 */
using System.IO;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Data.FileSystem;

namespace ServerManager.Lib.History.FileSystem
{
    public class FileSizeHistoryFileSystem : BaseCollectionMonitorHistoryFileSystem
    {

        #region CTOR

        public FileSizeHistoryFileSystem( FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer )
            : base( dataProviderCfg, container, observer )
        { }

        #endregion

        /// <summary>
        /// Sends the item to the file append, one record per path and state.
        /// </summary>
        public override void Log( string path, MonitorStates monitorState, string message )
        {
            Append( new FileSizeResultItem( path, monitorState, message ) );
        }

        /// <summary>
        /// Uses the item type that Log writes, built from the reader's current position.
        /// </summary>
        public override BaseResult ReadResult( BinaryReader br )
        {
            return new FileSizeResultItem( br );
        }
    }
}
