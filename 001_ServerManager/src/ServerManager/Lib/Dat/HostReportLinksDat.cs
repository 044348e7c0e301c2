using System.Collections.Generic;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Reports;
namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// Link table between hosts and reports; host Ids are the keys and report Ids are the values.
    /// </summary>
    public class HostReportLinksDat : BaseLinksDat
    {
    //- Constructors --------------------------------------------------------
        public HostReportLinksDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }
        //---------------------------------------------------------------------
        public HostReportLinksDat(Dats dats)
            : base(dats, "hostreportlinks.dat")
        {
        }
        //---------------------------------------------------------------------
        public HostReportLinksDat(HostReportLinksDat hostReportLinksDat)
            : base(hostReportLinksDat)
        {
        }
    //- Properties ----------------------------------------------------------
        //---------------------------------------------------------------------
        public override DatFileTypes FileType
        {
            get { return DatFileTypes.HostReportLinksDat; }
        }
    //- Methods -------------------------------------------------------------
        //---------------------------------------------------------------------
        public bool ContainsHosts(ReportCfg reportCfg)
        {
            return ContainsKeys(reportCfg.Id);
        }
        //---------------------------------------------------------------------
        public List<HostCfg> GetAssignedHosts(ReportCfg reportCfg)
        {
            return dats.HostsDat.GetItems(GetKeys(reportCfg.Id));
        }
        //---------------------------------------------------------------------
        public List<uint> GetAssignedHostIds(ReportCfg reportCfg)
        {
            return GetKeys(reportCfg.Id);
        }
        //---------------------------------------------------------------------
        public List<uint> GetAssignedReportIds(HostCfg hostCfg)
        {
            return GetValues(hostCfg.Id);
        }
        //---------------------------------------------------------------------
        public bool IsAssigned(HostCfg hostCfg, ReportCfg reportCfg)
        {
            return IsAssigned(hostCfg.Id, reportCfg.Id);
        }
        //---------------------------------------------------------------------
        public bool AddItem(HostCfg hostCfg, ReportCfg reportCfg, bool save)
        {
            return AddItem(hostCfg.Id, reportCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void CopyHosts(ReportCfg target, ReportCfg source, bool save)
        {
            CopyValues(target.Id, source.Id, save);
        }
        //---------------------------------------------------------------------
        public void CopyReports(HostCfg target, HostCfg source, bool save)
        {
            CopyKeys(target.Id, source.Id, save);
        }
        //---------------------------------------------------------------------
        public void MoveReport(HostCfg srcHostCfg, HostCfg destHostCfg, ReportCfg reportCfg)
        {
            // A null source host means the report was not linked to a host before: only an add.
            if (srcHostCfg != null)
            {
                RemoveItem(srcHostCfg, reportCfg, false);
            }
            AddItem(destHostCfg, reportCfg, true);
        }
        //---------------------------------------------------------------------
        public void MoveHost(ReportCfg srcReportCfg, ReportCfg destReportCfg, HostCfg hostCfg)
        {
            if (srcReportCfg != null)
            {
                RemoveItem(hostCfg, srcReportCfg, false);
            }
            AddItem(hostCfg, destReportCfg, true);
        }
        //---------------------------------------------------------------------
        public void ReplaceHosts(List<ReportCfg> reportCfgs, bool save)
        {
            // The host links of each report are replaced from AssignedHostIds and its dirty flag
            // is reset; Save runs once, after all reports, if asked.
            foreach (ReportCfg reportCfg in reportCfgs)
            {
                ReplaceKeys(reportCfg.AssignedHostIds, reportCfg.Id, false);
                reportCfg.AssignedHostsIsDirty = false;
            }
            if (save)
            {
                Save();
            }
        }
        //---------------------------------------------------------------------
        public void RemoveHost(HostCfg hostCfg, bool save)
        {
            RemoveKeyItem(hostCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public bool RemoveItem(HostCfg hostCfg, ReportCfg reportCfg, bool save)
        {
            return RemoveItem(hostCfg.Id, reportCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void RemoveReport(ReportCfg reportCfg, bool save)
        {
            RemoveValueItem(reportCfg.Id, save);
        }
    }
}
