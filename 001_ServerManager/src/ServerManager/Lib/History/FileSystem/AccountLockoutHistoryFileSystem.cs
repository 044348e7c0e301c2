/*
 * Records account lockout results in the file-system history. Log wraps a user, monitor state and
 * message in an AccountLockoutResultItem and passes it to the inherited Append. ReadResult builds
 * that same item type back from a BinaryReader.
 */
using System.IO;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.AccountLockout;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Data.FileSystem;

namespace ServerManager.Lib.History.FileSystem
{
    public class AccountLockoutHistoryFileSystem : BaseCollectionMonitorHistoryFileSystem
    {

        #region CTOR

        public AccountLockoutHistoryFileSystem( FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer )
            : base( dataProviderCfg, container, observer )
        { }

        #endregion

        /// <summary>
        /// One item is written per user and state.
        /// </summary>
        public override void Log( string user, MonitorStates monitorState, string message )
        {
            Append( new AccountLockoutResultItem( user, monitorState, message ) );
        }

        /// <summary>
        /// Uses the item type that Log writes, built from the reader's current position.
        /// </summary>
        public override BaseResult ReadResult( BinaryReader br )
        {
            return new AccountLockoutResultItem( br );
        }
    }
}
