using System;
using System.IO;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Filters
{
    /// <summary>
    /// One filter a log report applies, by filter id, with its frequency rule. Written as a
    /// version byte, the filter id and the frequency rule. The report run keeps the resolved
    /// filter and the frequency cache in the public fields.
    /// </summary>
    [Serializable]
    public class ReportFilterItemCfg : BaseCfg
    {
        private const byte VERSION_1 = 1;

        [NonSerialized]
        private Dats dats;
        private uint filterCfgId;
        private FrequencyRuleCfg frequencyRuleCfg;

        [NonSerialized]
        public FilterCfg filterCfg;
        [NonSerialized]
        public FrequencyRuleCache cache;

        public ReportFilterItemCfg(Dats dats)
        {
            this.dats = dats;
            frequencyRuleCfg = new FrequencyRuleCfg();
        }

        public ReportFilterItemCfg(Dats dats, ReportFilterItemCfg cfg) : base(cfg)
        {
            this.dats = dats;
            FilterCfgId = cfg.filterCfgId;
            frequencyRuleCfg = new FrequencyRuleCfg(cfg.frequencyRuleCfg);
        }

        public ReportFilterItemCfg(Dats dats, BinaryReader br)
        {
            this.dats = dats;
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("ReportFilterItemCfg: Invalid version");
            }
            FilterCfgId = br.ReadUInt32();
            frequencyRuleCfg = new FrequencyRuleCfg(br);
        }

        public ReportFilterItemCfg(FilterCfg filterCfg)
        {
            dats = filterCfg.Dats;
            filterCfgId = filterCfg.Id;
            this.filterCfg = filterCfg;
            frequencyRuleCfg = new FrequencyRuleCfg();
            isDirty = true;
        }

        /// <summary>
        /// Setting the id also looks the filter up again in the filters store.
        /// </summary>
        public uint FilterCfgId
        {
            get { return filterCfgId; }
            set
            {
                if (filterCfgId != value)
                {
                    isDirty = true;
                }
                filterCfgId = value;
                filterCfg = (dats != null && dats.FiltersDat != null) ? dats.FiltersDat.GetItem(value) : null;
            }
        }

        public FilterCfg FilterCfg
        {
            get { return filterCfg; }
        }

        /// <summary>
        /// The filter's name, or null when the filter no longer exists.
        /// </summary>
        public string FilterName
        {
            get { return filterCfg == null ? null : filterCfg.Name; }
        }

        public FrequencyRuleCfg FrequencyRuleCfg
        {
            get { return frequencyRuleCfg; }
            set { frequencyRuleCfg = value; isDirty = true; }
        }

        public override bool IsDirty
        {
            get { return base.IsDirty || frequencyRuleCfg.IsDirty; }
            set { base.IsDirty = value; }
        }

        /// <summary>
        /// An item equals a filter, or another item, with the same filter id.
        /// </summary>
        public override bool Equals(object obj)
        {
            FilterCfg other = obj as FilterCfg;
            if (other != null)
            {
                return other.Id == filterCfgId;
            }
            ReportFilterItemCfg item = obj as ReportFilterItemCfg;
            return item != null && item.filterCfgId == filterCfgId;
        }

        public override int GetHashCode()
        {
            return filterCfgId.GetHashCode();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(filterCfgId);
            frequencyRuleCfg.SerializeOut(bw);
            isDirty = false;
        }
    }
}
