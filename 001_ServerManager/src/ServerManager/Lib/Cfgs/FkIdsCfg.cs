using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManager.Lib.Cfgs
{
    /// <summary>
    /// A list of foreign-key ids (actions, templates, groups...) an object refers to. Written as a
    /// version byte, a count and the ids.
    /// </summary>
    [Serializable]
    public class FkIdsCfg : BaseCfg
    {
        private const byte VERSION_1 = 1;

        private List<uint> ids = new List<uint>();

        public FkIdsCfg()
        {
        }

        public FkIdsCfg(FkIdsCfg cfg) : base(cfg)
        {
            ids.AddRange(cfg.ids);
        }

        public FkIdsCfg(BinaryReader br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("FkIdsCfg: Invalid version");
            }

            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                ids.Add(br.ReadUInt32());
            }
        }

        public List<uint> Ids
        {
            get { return ids; }
        }

        public int Count
        {
            get { return ids.Count; }
        }

        /// <summary>
        /// An id already in the list is not added twice.
        /// </summary>
        /// <summary>True when the id was added, false when it was already there.</summary>
        public bool AddId(uint id)
        {
            if (!ids.Contains(id))
            {
                ids.Add(id);
                isDirty = true;
                return true;
            }
            return false;
        }

        public void RemoveId(uint id)
        {
            if (ids.Remove(id))
            {
                isDirty = true;
            }
        }

        public bool ContainsId(uint id)
        {
            return ids.Contains(id);
        }

        public void Clear()
        {
            if (ids.Count > 0)
            {
                ids.Clear();
                isDirty = true;
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(ids.Count);
            foreach (uint id in ids)
            {
                bw.Write(id);
            }
            isDirty = false;
            isNew = false;
        }

        /// <summary>
        /// Equal when both hold the same ids, in any order.
        /// </summary>
        public override bool Equals(object obj)
        {
            FkIdsCfg cfg = obj as FkIdsCfg;
            if (cfg == null || cfg.ids.Count != ids.Count)
            {
                return false;
            }
            foreach (uint id in ids)
            {
                if (!cfg.ids.Contains(id))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
