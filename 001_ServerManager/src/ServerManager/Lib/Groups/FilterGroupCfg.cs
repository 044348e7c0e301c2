using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Groups
{
    /// <summary>
    /// A Filter group. Its children come from FilterGroupsDat by this group's id.
    /// </summary>
    public class FilterGroupCfg : BaseGroupCfg
    {
        #region CONSTRUCTORS
        public FilterGroupCfg(Dats dats, String name) : base(dats, name) { }
        public FilterGroupCfg(Dats dats, String name, FilterGroupCfg parent) : base(dats, name, parent) { }
        public FilterGroupCfg(Dats dats, BinaryReader br) : base(dats, br) { }
        public FilterGroupCfg(Dats dats, FilterGroupCfg cfg) : base(dats, cfg, false) { }
        #endregion CONSTRUCTORS

        public override List<BaseGroupCfg> Children { get { return dats.FilterGroupsDat.GetChildren(this.id); } }

        /// <summary>
        /// Collects the FilterCfgs in this group and in all of its child groups, at any depth, each once.
        /// </summary>
        public List<FilterCfg> GetAssignedFilterTree()
        {
            List<FilterCfg> results = dats.FiltersDat.GetItems(this);
            foreach (FilterGroupCfg groupCfg in this.Children)
            {
                foreach (FilterCfg cfg in groupCfg.GetAssignedFilterTree())
                {
                    if (!results.Contains(cfg)) { results.Add(cfg); }
                }
            }
            return results;
        }

        /// <summary>
        /// Saves the filters of this group and of all its child groups to an export file the user
        /// picks.
        /// </summary>
        public void Export()
        {
            FilterExportDat.Export(dats, GetAssignedFilterTree(), Name);
        }
    }
}
