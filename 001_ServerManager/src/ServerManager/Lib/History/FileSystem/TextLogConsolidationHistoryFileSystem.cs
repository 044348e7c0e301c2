/*
 * Keeps the file-system history for text log consolidation. Log wraps a log name, monitor state
 * and message in a TextLogConsolidationResultItem and passes it to the inherited Append.
 * ReadResult rebuilds the same item type from a BinaryReader.
 */
using System.IO;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.Consolidation;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Data.FileSystem;

namespace ServerManager.Lib.History.FileSystem
{
    public class TextLogConsolidationHistoryFileSystem : BaseCollectionMonitorHistoryFileSystem
    {

        #region CTOR

        public TextLogConsolidationHistoryFileSystem( FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer )
            : base( dataProviderCfg, container, observer )
        { }

        #endregion

        /// <summary>
        /// Sends the item to the file append, one record per logName and state.
        /// </summary>
        public override void Log( string logName, MonitorStates monitorState, string message )
        {
            Append( new TextLogConsolidationResultItem( logName, monitorState, message ) );
        }

        /// <summary>
        /// Pairs with Log, since both sides use TextLogConsolidationResultItem; here it is built
        /// from the reader's current position.
        /// </summary>
        public override BaseResult ReadResult( BinaryReader br )
        {
            return new TextLogConsolidationResultItem( br );
        }
    }
}
