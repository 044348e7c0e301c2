/*
 * Observer for event log output with a row cap, which also receives log messages through
 * ILogMessageObserver.
 */
using System.Windows.Forms;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Views.EventLogs;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
    public interface IEventLogMaxRowReaderObserver : ILogMessageObserver
    {      
        void   OnStatusReceived(EventLogOutputMaxRowData outputData);
    }
}
