using System;
using System.IO;

using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Templates.DiskMonitors.Defrag
{
    /// <summary>
    /// A share the defrag template runs on; it adds only its own version byte around the base
    /// fields.
    /// </summary>
    [Serializable]
    public class NetNameCfg : BaseNetNameCfg
    {
        private const byte VERSION_1 = 1;

        public NetNameCfg(Dats dats, string netName) : base(dats, netName) { }

        public NetNameCfg(NetNameCfg cfg) : base(cfg) { }

        public NetNameCfg(Dats dats, BinaryReader br) : base(dats, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
                throw new Exception("NetNameCfg: Invalid version");
            SerializeIn(br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            base.SerializeOut(bw);
            isNew = false;
            isDirty = false;
        }
    }
}
