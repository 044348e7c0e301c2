/*
 * Binds this layer to an NlpImpl's session, copies the client's encryption settings, and creates
 * an SmpImpl bound to itself.
 */
using ServerManager.Lib.Ipc.Protocols.Plp;

namespace ServerManager.Lib.Ipc.Client
{
    public class PlpImpl : BasePlp
    {
        public Session Session;

        public void Init(NlpImpl nlp)
        {
            this.Session = nlp.Session;
            this.nlp = nlp;
            this.encrypt = nlp.Session.IpcClient.Encrypt;

            SmpImpl smp = new SmpImpl();
            this.smp = smp;
            // Session and nlp are assigned before this call.
            smp.init(this);

            encryptor = nlp.Session.IpcClient.Encryptor;
            decryptor = nlp.Session.IpcClient.Decryptor;
        }

        public SmpImpl Smp
        {
            get
            {
                // Init stores an SmpImpl in smp, so this cast holds after Init.
                return ((SmpImpl)smp);
            }
        }
    }
}
