using System;
using System.IO;
using System.Management;
using ServerManager.Lib.Ipc.Client;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// WMI connection settings, kept in "wmi.dat": the authentication level of the connections and
    /// how many objects a query returns per block.
    /// </summary>
    public class WmiDat : BaseDat
    {
        private const byte VERSION_1 = 1;

        private AuthenticationLevel authenticationLevel = AuthenticationLevel.Packet;
        private int blockSize = 100;

        public WmiDat(IpcClient ipcClient, Dats dats) : base(ipcClient, dats) { }

        public WmiDat(Dats dats) : base(dats, "wmi.dat") { }

        protected override byte Version
        {
            get { return VERSION_1; }
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.WmiDat; }
        }

        public AuthenticationLevel AuthenticationLevel
        {
            get { return authenticationLevel; }
            set { if (authenticationLevel != value) { authenticationLevel = value; isDirty = true; } }
        }

        public int BlockSize
        {
            get { return blockSize; }
            set { if (blockSize != value) { blockSize = value; isDirty = true; } }
        }

        protected override void SerializeIn(BinaryReader br)
        {
            lock (synchObject)
            {
                authenticationLevel = (AuthenticationLevel)br.ReadInt32();
                blockSize = br.ReadInt32();
            }
        }

        protected override void SerializeOut(BinaryWriter bw)
        {
            lock (synchObject)
            {
                bw.Write((int)authenticationLevel);
                bw.Write(blockSize);
            }
        }
    }
}
