/*
 * Two client observer contracts. IClientObserver extends IStatus and tags each request, response
 * and status message with a ushort command id; IClientObserverEx has the same three calls without
 * ids.
 */
namespace ServerManager.Lib.Logging
{
    public interface IClientObserver: IStatus
    {
        void ResponseReceived(ushort commandId, string response);
        void RequestSent(ushort commandId, string request);
        void ClientStatus(Priority pri, string msg, ushort commandId);
    }

    public interface IClientObserverEx {
        void ResponseReceived(string response);
        void RequestSent(string request);
        void ClientStatus(Priority pri, string msg);
    }
}
