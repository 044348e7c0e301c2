/*
 * Observer for syslog output with a row cap, which also receives log messages.
 */
using System.Windows.Forms;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Views.Syslogs;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
    public interface ISyslogMaxRowReaderObserver : ILogMessageObserver
    {      
        void   OnStatusReceived(SyslogOutputMaxRowData outputData);
    }
}
