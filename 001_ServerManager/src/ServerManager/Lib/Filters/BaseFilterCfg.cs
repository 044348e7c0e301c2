using System;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;

namespace ServerManager.Lib.Filters
{
    /// <summary>
    /// The settings of one kind of filter, held by a FilterCfg. Each kind matches the entries it is
    /// made for; an entry of another kind never matches.
    /// </summary>
    [Serializable]
    public abstract class BaseFilterCfg : BaseCfg
    {
        [NonSerialized]
        protected FilterCfg filterCfg;

        protected BaseFilterCfg(FilterCfg filterCfg)
        {
            this.filterCfg = filterCfg;
        }

        protected BaseFilterCfg(FilterCfg filterCfg, BaseFilterCfg cfg)
            : base(cfg)
        {
            this.filterCfg = filterCfg;
        }

        public FilterCfg FilterCfg
        {
            get { return filterCfg; }
        }

        public abstract FilterTypes Type { get; }

        public virtual void SetDefaultValues()
        {
        }

        /// <summary>
        /// Adds the criteria of another filter of the same kind to this one.
        /// </summary>
        public virtual void AppendCriteria(BaseFilterCfg baseFilterCfg)
        {
            throw new NotSupportedException(String.Format("Criteria cannot be appended to a {0} filter.", Type));
        }

        public virtual bool IsMatch(CBEventLogEntry entry)
        {
            return false;
        }

        /// <summary>
        /// The match on the entry's own fields only, without looking anything up.
        /// </summary>
        public virtual bool IsShallowMatch(CBEventLogEntry entry)
        {
            return IsMatch(entry);
        }

        public virtual bool IsMatch(SyslogEntry entry)
        {
            return false;
        }

        public virtual bool IsMatch(TextLogEntry entry)
        {
            return false;
        }
    }
}
