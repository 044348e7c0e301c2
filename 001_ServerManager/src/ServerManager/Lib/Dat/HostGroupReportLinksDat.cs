using System.Collections.Generic;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Reports;
namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// Link table between host groups and reports; host group Ids are the keys and report Ids are
    /// the values.
    /// </summary>
    public class HostGroupReportLinksDat : BaseLinksDat
    {
    //- Constructors --------------------------------------------------------
        public HostGroupReportLinksDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }
        //---------------------------------------------------------------------
        public HostGroupReportLinksDat(Dats dats)
            : base(dats, "hostgroupreportlinks.dat")
        {
        }
        //---------------------------------------------------------------------
        public HostGroupReportLinksDat(HostGroupReportLinksDat hostGroupReportLinksDat)
            : base(hostGroupReportLinksDat)
        {
        }
    //- Properties ----------------------------------------------------------
        //---------------------------------------------------------------------
        public override DatFileTypes FileType
        {
            get { return DatFileTypes.HostGroupReportLinksDat; }
        }
    //- Methods -------------------------------------------------------------
        //---------------------------------------------------------------------
        public bool ContainsHostGroups(ReportCfg cfg)
        {
            return ContainsKeys(cfg.Id);
        }
        //---------------------------------------------------------------------
        public void CopyHostGroups(ReportCfg target, ReportCfg source, bool save)
        {
            CopyValues(target.Id, source.Id, save);
        }
        //---------------------------------------------------------------------
        public List<BaseGroupCfg> GetAssignedHostGroups(ReportCfg cfg)
        {
            return dats.HostGroupsDat.GetItems(GetKeys(cfg.Id));
        }
        //---------------------------------------------------------------------
        public List<uint> GetAssignedHostGroupIds(uint reportId)
        {
            return GetKeys(reportId);
        }
        //---------------------------------------------------------------------
        public List<ReportCfg> GetAssignedReports(HostGroupCfg hostGroupCfg)
        {
            return dats.ReportsDat.GetItems(GetValues(hostGroupCfg.Id));
        }
        //---------------------------------------------------------------------
        public bool IsAssigned(HostGroupCfg hostGroupCfg, ReportCfg reportCfg)
        {
            return IsAssigned(hostGroupCfg.Id, reportCfg.Id);
        }
        //---------------------------------------------------------------------
        public void AddItem(HostGroupCfg hostGroupCfg, ReportCfg reportCfg, bool save)
        {
            AddItem(hostGroupCfg.Id, reportCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void MoveHostGroup(ReportCfg srcReportCfg, ReportCfg destReportCfg, HostGroupCfg hostGroupCfg)
        {
            if (srcReportCfg != null)
            {
                RemoveItem(hostGroupCfg, srcReportCfg, false);
            }
            AddItem(hostGroupCfg, destReportCfg, true);
        }
        //---------------------------------------------------------------------
        public void MoveReport(HostGroupCfg srcGroupCfg, HostGroupCfg destGroupCfg, ReportCfg reportCfg)
        {
            if (srcGroupCfg != null)
            {
                RemoveItem(srcGroupCfg, reportCfg, false);
            }
            AddItem(destGroupCfg, reportCfg, true);
        }
        //---------------------------------------------------------------------
        public void RemoveItem(HostGroupCfg hostGroupCfg, ReportCfg reportCfg, bool save)
        {
            RemoveItem(hostGroupCfg.Id, reportCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void RemoveReport(ReportCfg reportCfg, bool save)
        {
            RemoveValueItem(reportCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void ReplaceHostGroups(List<ReportCfg> reportCfgs, bool save)
        {
            // The stored links of each report are rewritten from its AssignedHostGroupIds, and its
            // dirty flag is then cleared; Save runs at most once, after all reports.
            foreach (ReportCfg reportCfg in reportCfgs)
            {
                ReplaceKeys(reportCfg.AssignedHostGroupIds, reportCfg.Id, false);
                reportCfg.AssignedHostGroupsIsDirty = false;
            }
            if (save)
            {
                Save();
            }
        }
    }
}
