/*
 * Sets up the protocol layer for a connected session. It shares the network layer's Session,
 * builds the encryptor and decryptor from the configured key and the shared IV, then creates the
 * SmpImpl and authenticates the client principal through it.
 */
using System;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using ServerManager.Lib.Ipc.Protocols.Plp;

namespace ServerManager.Service.Ipc
{
    public class PlpImpl : BasePlp
    {
        public Session Session;

        public void Init(WindowsPrincipal principal, NlpImpl nlp)
        {
            Session = nlp.Session;
            this.nlp = nlp;

            encrypt = Config.Encrypt;
            byte[] tmpKey = new UTF8Encoding().GetBytes(Config.Key);
            byte[] bKey = new byte[16];

            // The key is the first 16 UTF-8 bytes of Config.Key, zero-padded when shorter: 'abc'
            // fills three bytes and leaves thirteen zero, which gives a 128-bit key.
            for (int xLoop = 0; xLoop < 16; xLoop++)
            {
                if (tmpKey.Length > xLoop)
                {
                    bKey[xLoop] = tmpKey[xLoop];
                }
            }

            try
            {
                encryptor = new RijndaelManaged().CreateEncryptor(bKey, BasePlp.IV);
                decryptor = new RijndaelManaged().CreateDecryptor(bKey, BasePlp.IV);
            }
            catch (Exception)
            {
            }

            SmpImpl smpImpl = new SmpImpl();
            smp = smpImpl;
            smpImpl.Init(this);
            smpImpl.Authenticate(principal);
        }
    }
}
