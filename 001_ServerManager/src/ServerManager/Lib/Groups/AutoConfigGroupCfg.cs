using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Groups
{
    /// <summary>
    /// An auto-config group. Its children come from AutoConfigGroupsDat by this group's id.
    /// </summary>
    public class AutoConfigGroupCfg : BaseGroupCfg
    {
        #region CONSTRUCTORS
        public AutoConfigGroupCfg(Dats dats, String name) : base(dats, name) { }
        public AutoConfigGroupCfg(Dats dats, String name, AutoConfigGroupCfg parent) : base(dats, name, parent) { }
        public AutoConfigGroupCfg(Dats dats, BinaryReader br) : base(dats, br) { }
        public AutoConfigGroupCfg(Dats dats, AutoConfigGroupCfg cfg) : base(dats, cfg, false) { }
        #endregion CONSTRUCTORS

        public override List<BaseGroupCfg> Children { get { return dats.AutoConfigGroupsDat.GetChildren(this.id); } }

        /// <summary>
        /// Collects the AutoConfigCfgs in this group and in all of its child groups, at any depth, each once.
        /// </summary>
        public List<AutoConfigCfg> GetAssignedAutoConfigTree()
        {
            List<AutoConfigCfg> results = dats.AutoConfigsDat.GetItems(this);
            foreach (AutoConfigGroupCfg groupCfg in this.Children)
            {
                foreach (AutoConfigCfg cfg in groupCfg.GetAssignedAutoConfigTree())
                {
                    if (!results.Contains(cfg)) { results.Add(cfg); }
                }
            }
            return results;
        }
    }
}
