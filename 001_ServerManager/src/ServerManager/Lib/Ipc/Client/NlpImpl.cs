using System.IO;
using ServerManager.Lib.Ipc.Protocols.Nlp;

namespace ServerManager.Lib.Ipc.Client
{
    /// <summary>
    /// Client framing layer bound to one session.
    /// </summary>
    public class NlpImpl : BaseNlp
    {
        public Session Session;
        public PlpImpl Plp;

        public void Init(Session session, PlpImpl plp)
        {
            base.Init(plp);
            this.Session = session;
            this.Plp = plp;

            plp.Init(this);
        }

        public override void CloseConnection()
        {
            Session.CloseSocket();
        }

        public override string IpAddress
        {
            get { return Session.IpAddress; }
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
