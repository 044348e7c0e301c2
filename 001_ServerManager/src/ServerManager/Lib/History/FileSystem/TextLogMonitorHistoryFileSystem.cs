/*
 * Keeps the file-system history for the text log monitor. Log wraps a net name, monitor state and
 * message in a TextLogMonitorResultItem and passes it to the inherited Append. ReadResult rebuilds
 * that item type from a BinaryReader.
 */
using System.IO;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.Monitor;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Data.FileSystem;

namespace ServerManager.Lib.History.FileSystem
{
    public class TextLogMonitorHistoryFileSystem : BaseCollectionMonitorHistoryFileSystem
    {

        #region CTOR

        public TextLogMonitorHistoryFileSystem( FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer )
            : base( dataProviderCfg, container, observer )
        { }

        #endregion

        /// <summary>
        /// Sends the item to the file append, one record per netName and state.
        /// </summary>
        public override void Log( string netName, MonitorStates monitorState, string message )
        {
            Append( new TextLogMonitorResultItem( netName, monitorState, message ) );
        }

        /// <summary>
        /// Uses the item type that Log writes, built from the reader's current position.
        /// </summary>
        public override BaseResult ReadResult( BinaryReader br )
        {
            return new TextLogMonitorResultItem( br );
        }
    }
}
