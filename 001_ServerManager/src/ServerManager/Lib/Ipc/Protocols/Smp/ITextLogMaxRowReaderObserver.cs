/*
 * Observer for text log output with a row cap, which also receives log messages.
 */
using System.Windows.Forms;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Views.TextLogs;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
    public interface ITextLogMaxRowReaderObserver : ILogMessageObserver
    {      
        void   OnStatusReceived(TextLogOutputMaxRowData outputData);
    }
}
