using System;
using System.IO;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Ipc.Client;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// The web proxy the HTTP checks go through, kept in "webproxy.dat". User and password are
    /// stored encrypted.
    /// </summary>
    public class WebProxyDat : BaseDat
    {
        private const byte VERSION_1 = 1;

        private string host = String.Empty;
        private ushort port = 80;
        private string user = String.Empty;
        private string password = String.Empty;
        private string domain = String.Empty;

        public WebProxyDat(IpcClient ipcClient, Dats dats) : base(ipcClient, dats) { }

        public WebProxyDat(Dats dats) : base(dats, "webproxy.dat") { }

        protected override byte Version
        {
            get { return VERSION_1; }
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.WebProxyDat; }
        }

        public string Host
        {
            get { return host; }
            set { if (host != value) { host = value; isDirty = true; } }
        }

        public ushort Port
        {
            get { return port; }
            set { if (port != value) { port = value; isDirty = true; } }
        }

        public string User
        {
            get { return user; }
            set { if (user != value) { user = value; isDirty = true; } }
        }

        public string Password
        {
            get { return password; }
            set { if (password != value) { password = value; isDirty = true; } }
        }

        public string Domain
        {
            get { return domain; }
            set { if (domain != value) { domain = value; isDirty = true; } }
        }

        protected override void SerializeIn(BinaryReader br)
        {
            lock (synchObject)
            {
                host = br.ReadString();
                port = br.ReadUInt16();
                user = CryptographyHelper.Decrypt(br.ReadString());
                password = CryptographyHelper.Decrypt(br.ReadString());
                domain = br.ReadString();
            }
        }

        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                bw.Write(host ?? String.Empty);
                bw.Write(port);
                bw.Write(CryptographyHelper.Encrypt(user));
                bw.Write(CryptographyHelper.Encrypt(password));
                bw.Write(domain ?? String.Empty);
            }
        }
    }
}
