/*
 * Serializable mask configuration for the digital signature expiration template. When reading, the
 * base constructor runs first, then a version byte is checked, then SerializeIn runs. When
 * writing, the version byte goes out ahead of the base data.
 */
using System;
using System.IO;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Templates.DigitalSignatureExpiration
{
    [Serializable]
    public class MaskCfg : BaseMaskCfg
    {
        private const byte VERSION_1 = 1;

        public MaskCfg(Dats dats, string mask)
            : base(dats, mask)
        {
        }

        public MaskCfg(MaskCfg cfg) :
            base(cfg)
        {
        }

        public MaskCfg(Dats dats, BinaryReader br)
            : base(dats, br)
        {
            byte version = br.ReadByte();
            // Only version 1 is accepted, so both 0 and any later number throw.
            if (version > VERSION_1 || version == 0) throw new Exception("MaskCfg: Invalid version");

            SerializeIn(br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);

            base.SerializeOut(bw);

            // A successful write marks the cfg as saved by clearing its new and dirty flags.
            isNew = false;
            isDirty = false;
        }
    }
}
