using System.Windows.Forms;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Views.EventLogs;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
    public enum GlobalStates { 
        OK, 
        Warning, 
        Critical, 
        Error 
    }

    public interface IEventLogReaderObserver : ILogMessageObserver
    {  
        void   OnStatusReceived(EventLogOutputData outputData);
    }
}
