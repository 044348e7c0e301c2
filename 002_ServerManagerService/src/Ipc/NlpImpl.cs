/*
 * Binds the network layer of the IPC protocol to a Session, so outgoing frames are built with
 * GetHeader and written through that session. Init must run first: it links the PlpImpl, lets it
 * initialise with the client's principal, and then sends the first heartbeat.
 */
using System.IO;
using System.Security.Principal;
using ServerManager.Lib.Ipc.Protocols.Nlp;
using ServerManager.Lib.Ipc.Protocols.Plp;

namespace ServerManager.Service.Ipc
{
    public class NlpImpl : BaseNlp
    {
        public Session Session;
        public PlpImpl Plp;

        public void Init(Session session, WindowsPrincipal principal, PlpImpl plp)
        {
            base.Init(plp);
            this.Session = session;
            this.Plp = plp;

            plp.Init(principal, this);

            SendHeartbeat();
        }

        public override void CloseConnection()
        {
            Session.CloseSocket();
        }

        public override string IpAddress
        {
            get
            {
                return Session.IpAddress;
            }
        }

        public override void Send(byte[] plpHdr, MemoryStream ms)
        {
            Session.Send(GetHeader(plpHdr, ms), plpHdr, ms);
        }

        public override void Send(byte[] plpHdr, byte[] payload)
        {
            Session.Send(GetHeader(plpHdr, payload), plpHdr, payload);
        }
   }
}
