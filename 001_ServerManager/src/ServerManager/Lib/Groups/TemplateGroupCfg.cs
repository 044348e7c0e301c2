using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Hosts;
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
        /// Collects the TemplateCfgs in this group and in all of its child groups, at any depth, each once.
        /// </summary>
        public List<TemplateCfg> GetAssignedTemplateTree()
        {
            List<TemplateCfg> results = dats.TemplatesDat.GetItems(this);
            foreach (TemplateGroupCfg groupCfg in this.Children)
            {
                foreach (TemplateCfg cfg in groupCfg.GetAssignedTemplateTree())
                {
                    if (!results.Contains(cfg)) { results.Add(cfg); }
                }
            }
            return results;
        }

        public List<HostCfg> GetAssignedHostTree()
        {
            return GetAssignedHostTree(dats.HostsDat, dats.HostGroupsDat, dats.HostTemplateGroupLinksDat,
                dats.HostGroupTemplateGroupLinksDat, dats.TemplateGroupsDat);
        }

        /// <summary>
        /// The hosts this group and its immediate child groups are assigned to, directly or through
        /// a host group (with that group's own host tree), each once; read from the given stores.
        /// </summary>
        public List<HostCfg> GetAssignedHostTree(HostsDat hostsDat, HostGroupsDat hostGroupsDat,
            HostTemplateGroupLinksDat hostTemplateGroupLinksDat, HostGroupTemplateGroupLinksDat hostGroupTemplateGroupLinksDat,
            TemplateGroupsDat templateGroupsDat)
        {
            List<HostCfg> results = new List<HostCfg>();
            AddAssignedHosts(this, results, hostsDat, hostGroupsDat, hostTemplateGroupLinksDat, hostGroupTemplateGroupLinksDat);
            foreach (TemplateGroupCfg child in templateGroupsDat.GetChildren(this.id))
            {
                AddAssignedHosts(child, results, hostsDat, hostGroupsDat, hostTemplateGroupLinksDat, hostGroupTemplateGroupLinksDat);
            }
            return results;
        }

        private static void AddAssignedHosts(TemplateGroupCfg groupCfg, List<HostCfg> results, HostsDat hostsDat,
            HostGroupsDat hostGroupsDat, HostTemplateGroupLinksDat hostTemplateGroupLinksDat,
            HostGroupTemplateGroupLinksDat hostGroupTemplateGroupLinksDat)
        {
            foreach (HostCfg hostCfg in hostTemplateGroupLinksDat.GetAssignedHosts(groupCfg, hostsDat))
            {
                if (!results.Contains(hostCfg)) { results.Add(hostCfg); }
            }
            foreach (HostGroupCfg hostGroupCfg in hostGroupTemplateGroupLinksDat.GetAssignedHostGroups(groupCfg, hostGroupsDat))
            {
                foreach (HostCfg hostCfg in hostGroupCfg.GetAssignedHostTree(hostsDat, hostGroupsDat))
                {
                    if (!results.Contains(hostCfg)) { results.Add(hostCfg); }
                }
            }
        }
    }
}
