using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Groups
{
    /// <summary>
    /// A Report group. Its children come from ReportGroupsDat by this group's id.
    /// </summary>
    public class ReportGroupCfg : BaseGroupCfg
    {
        #region CONSTRUCTORS
        public ReportGroupCfg(Dats dats, String name) : base(dats, name) { }
        public ReportGroupCfg(Dats dats, String name, ReportGroupCfg parent) : base(dats, name, parent) { }
        public ReportGroupCfg(Dats dats, BinaryReader br) : base(dats, br) { }
        public ReportGroupCfg(Dats dats, ReportGroupCfg cfg) : base(dats, cfg, false) { }
        #endregion CONSTRUCTORS

        public override List<BaseGroupCfg> Children { get { return dats.ReportGroupsDat.GetChildren(this.id); } }

        /// <summary>
        /// Collects the ReportCfgs in this group and in all of its child groups, at any depth, each once.
        /// </summary>
        public List<ReportCfg> GetAssignedReportTree()
        {
            List<ReportCfg> results = dats.ReportsDat.GetItems(this);
            foreach (ReportGroupCfg groupCfg in this.Children)
            {
                foreach (ReportCfg cfg in groupCfg.GetAssignedReportTree())
                {
                    if (!results.Contains(cfg)) { results.Add(cfg); }
                }
            }
            return results;
        }

        /// <summary>
        /// The hosts this report group is assigned to, directly or through a host group (with that
        /// group's own host tree), each once.
        /// </summary>
        public List<HostCfg> GetAssignedHostTree()
        {
            List<HostCfg> results = new List<HostCfg>();
            foreach (HostCfg hostCfg in dats.HostReportGroupLinksDat.GetAssignedHosts(this))
            {
                if (!results.Contains(hostCfg)) { results.Add(hostCfg); }
            }
            foreach (HostGroupCfg hostGroupCfg in dats.HostGroupReportGroupLinksDat.GetAssignedHostGroups(this))
            {
                foreach (HostCfg hostCfg in hostGroupCfg.GetAssignedHostTree())
                {
                    if (!results.Contains(hostCfg)) { results.Add(hostCfg); }
                }
            }
            return results;
        }
    }
}
