using System;
using System.IO;
using System.Text.RegularExpressions;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Cfgs
{
    /// <summary>
    /// A configuration stored under an id that also has a name and a description. Written after
    /// the id as a version byte, the name and the description.
    /// </summary>
    [Serializable]
    public abstract class BaseNameCfg : BasePkIdCfg
    {
        private const byte VERSION_1 = 1;

        protected string name = string.Empty;
        protected string description = string.Empty;

        protected BaseNameCfg(Dats dats) : base(dats)
        {
        }

        protected BaseNameCfg(Dats dats, BinaryReader br) : base(dats, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("BaseNameCfg: Invalid version");
            }

            name = br.ReadString();
            description = br.ReadString();
        }

        protected BaseNameCfg(Dats dats, BaseNameCfg cfg, bool copy) : base(dats, cfg, copy)
        {
            name = cfg.name;
            description = cfg.description;
        }

        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    isDirty = true;
                }
            }
        }

        public string Description
        {
            get { return description; }
            set
            {
                if (description != value)
                {
                    description = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Puts every setting back to its default.
        /// </summary>
        public abstract void SetDefaultValues();

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_1);
            bw.Write(name ?? string.Empty);
            bw.Write(description ?? string.Empty);
        }

        public override void ValidateConfiguration()
        {
            base.ValidateConfiguration();

            if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
            {
                throw new Exception("Please enter a name.");
            }
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// The name itself when no item has it (ignoring case), else the first free "name (n)"
        /// from 2 on; a name that already ends in " (n)" is counted on from its stem.
        /// </summary>
        public static string GetNextAvailableName(BaseNameCfg[] items, string name)
        {
            if (!IsNameUsed(items, name))
            {
                return name;
            }

            string stem = Regex.Replace(name, @" \(\d+\)$", string.Empty);
            for (int i = 2; ; i++)
            {
                string candidate = string.Format("{0} ({1})", stem, i);
                if (!IsNameUsed(items, candidate))
                {
                    return candidate;
                }
            }
        }

        private static bool IsNameUsed(BaseNameCfg[] items, string name)
        {
            foreach (BaseNameCfg item in items)
            {
                if (string.Compare(item.Name, name, true) == 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
