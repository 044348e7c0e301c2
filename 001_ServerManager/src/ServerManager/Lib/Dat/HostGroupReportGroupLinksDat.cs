using System.Collections.Generic;
using ServerManager.Lib;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Client;
namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// Link table between host groups and report groups; host group Ids are the keys and report
    /// group Ids are the values.
    /// </summary>
    public class HostGroupReportGroupLinksDat : BaseLinksDat
    {
    //- Constructors --------------------------------------------------------
        public HostGroupReportGroupLinksDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }
        //---------------------------------------------------------------------
        public HostGroupReportGroupLinksDat(Dats dats)
            : base(dats, "hostgroupreportgrouplinks.dat")
        {
        }
        //---------------------------------------------------------------------
        public HostGroupReportGroupLinksDat(HostGroupReportGroupLinksDat hostGroupReportGroupLinksDat)
            : base(hostGroupReportGroupLinksDat)
        {
        }
    //- Properties ----------------------------------------------------------
        //---------------------------------------------------------------------
        public override DatFileTypes FileType
        {
            get { return DatFileTypes.HostGroupReportGroupLinksDat; }
        }
    //- Methods -------------------------------------------------------------
        //---------------------------------------------------------------------
        public List<BaseGroupCfg> GetAssignedHostGroups(ReportGroupCfg reportGroupCfg)
        {
            return dats.HostGroupsDat.GetItems(GetKeys(reportGroupCfg.Id));
        }
        //---------------------------------------------------------------------
        public List<BaseGroupCfg> GetAssignedHostGroups(ReportGroupCfg reportGroupCfg, HostGroupsDat hostGroupsDat)
        {
            return hostGroupsDat.GetItems(GetKeys(reportGroupCfg.Id));
        }
        //---------------------------------------------------------------------
        public List<BaseGroupCfg> GetAssignedReportGroups(HostGroupCfg hostGroupCfg)
        {
            return dats.ReportGroupsDat.GetItems(GetValues(hostGroupCfg.Id));
        }
        //---------------------------------------------------------------------
        public bool IsAssigned(HostGroupCfg hostGroupCfg, ReportGroupCfg reportGroupCfg)
        {
            return IsAssigned(hostGroupCfg.Id, reportGroupCfg.Id);
        }
        //---------------------------------------------------------------------
        public void AddItem(HostGroupCfg hostGroupCfg, ReportGroupCfg reportGroupCfg, bool save)
        {
            AddItem(hostGroupCfg.Id, reportGroupCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void MoveHostGroup(ReportGroupCfg srcReportGroupCfg, ReportGroupCfg destReportGroupCfg, HostGroupCfg hostGroupCfg)
        {
            if (srcReportGroupCfg != null)
            {
                RemoveItem(hostGroupCfg, srcReportGroupCfg, false);
            }
            else
            {
                // With no source group, every report group link of the host group and its
                // children is cleared first, so the host group ends up under the destination
                // alone.
                RemoveHostGroup(hostGroupCfg, false);
            }
            AddItem(hostGroupCfg, destReportGroupCfg, true);
        }
        //---------------------------------------------------------------------
        public void MoveHostGroup(ReportGroupCfg destGroupCfg, HostGroupCfg hostGroupCfg)
        {
            // All of the host group's own links are dropped, children not included, before the
            // single new link is added and saved.
            RemoveKeyItem(hostGroupCfg.Id, false);
            AddItem(hostGroupCfg, destGroupCfg, true);
        }
        //---------------------------------------------------------------------
        public void MoveReportGroup(HostGroupCfg srcGroupCfg, HostGroupCfg destGroupCfg, ReportGroupCfg reportGroupCfg)
        {
            if (srcGroupCfg != null)
            {
                RemoveItem(srcGroupCfg, reportGroupCfg, false);
            }
            else
            {
                // With no source group, every host group link of the report group and its child
                // groups is removed first.
                RemoveReportGroup(reportGroupCfg, false);
            }
            AddItem(destGroupCfg, reportGroupCfg, true);
        }
        //---------------------------------------------------------------------
        public void MoveReportGroup(HostGroupCfg destGroupCfg, ReportGroupCfg reportGroupCfg)
        {
            // Only this report group's links are dropped, not its children's, before the new
            // link is saved.
            RemoveValueItem(reportGroupCfg.Id, false);
            AddItem(destGroupCfg, reportGroupCfg, true);
        }
        //---------------------------------------------------------------------
        public void RemoveHostGroup(HostGroupCfg hostGroupCfg, bool save)
        {
            // Recursion goes down the whole child tree, and Save runs once at the end, only when
            // asked.
            foreach (HostGroupCfg child in hostGroupCfg.Children)
            {
                RemoveHostGroup(child, false);
            }
            RemoveKeyItem(hostGroupCfg.Id, false);
            if (save)
            {
                Save();
            }
        }
        //---------------------------------------------------------------------
        public void RemoveReportGroup(ReportGroupCfg reportGroupCfg, bool save)
        {
            // Children are removed with no save; the single save at the end writes the whole
            // change.
            foreach (ReportGroupCfg child in reportGroupCfg.Children)
            {
                RemoveReportGroup(child, false);
            }
            RemoveValueItem(reportGroupCfg.Id, false);
            if (save)
            {
                Save();
            }
        }
        //---------------------------------------------------------------------
        public void RemoveItem(HostGroupCfg hostGroupCfg, ReportGroupCfg reportGroupCfg, bool save)
        {
            RemoveItem(hostGroupCfg.Id, reportGroupCfg.Id, save);
        }
    }
}
