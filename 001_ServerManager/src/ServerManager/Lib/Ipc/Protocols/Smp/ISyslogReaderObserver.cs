/*
 * Observer for syslog output data, which also receives log messages.
 */
using System.Windows.Forms;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Views.Syslogs;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
    public interface ISyslogReaderObserver : ILogMessageObserver
    {      
        void   OnStatusReceived(SyslogOutputData outputData);
    }
}
