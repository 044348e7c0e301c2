using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Groups
{
    /// <summary>
    /// A Template group. Its children come from TemplateGroupsDat by this group's id.
    /// </summary>
    public class TemplateGroupCfg : BaseGroupCfg
    {
        #region CONSTRUCTORS
        public TemplateGroupCfg(Dats dats, String name) : base(dats, name) { }
        public TemplateGroupCfg(Dats dats, String name, TemplateGroupCfg parent) : base(dats, name, parent) { }
        public TemplateGroupCfg(Dats dats, BinaryReader br) : base(dats, br) { }
        public TemplateGroupCfg(Dats dats, TemplateGroupCfg cfg) : base(dats, cfg, false) { }

        /// <summary>
        /// With throwIfDupGuid false this is the same group again (same id), as a copy of the dat
        /// needs; true builds a new group from the source.
        /// </summary>
        public TemplateGroupCfg(Dats dats, TemplateGroupCfg cfg, bool throwIfDupGuid) : base(dats, cfg, throwIfDupGuid) { }
        #endregion CONSTRUCTORS

        public override List<BaseGroupCfg> Children { get { return dats.TemplateGroupsDat.GetChildren(this.id); } }

        /// <summary>
        /// Collects the TemplateCfgs in this group and in its immediate child groups, each once. Groups
        /// deeper than one level are not visited.
        /// </summary>
        public List<TemplateCfg> GetAssignedTemplateTree()
        {
            List<TemplateCfg> results = dats.TemplatesDat.GetItems(this);
            foreach (TemplateGroupCfg groupCfg in this.Children)
            {
                foreach (TemplateCfg cfg in dats.TemplatesDat.GetItems(groupCfg))
                {
                    if (!results.Contains(cfg)) { results.Add(cfg); }
                }
            }
            return results;
        }
    }
}
