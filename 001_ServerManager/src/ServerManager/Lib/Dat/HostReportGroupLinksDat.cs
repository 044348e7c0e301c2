using System.Collections.Generic;
using ServerManager.Lib;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Client;
namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// Link table between hosts and report groups; host Ids are the keys and report group Ids
    /// are the values.
    /// </summary>
    public class HostReportGroupLinksDat : BaseLinksDat
    {
    //- Constructors --------------------------------------------------------
        public HostReportGroupLinksDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }
        //---------------------------------------------------------------------
        public HostReportGroupLinksDat(Dats dats)
            : base(dats, "hostreportgrouplinks.dat")
        {
        }
        //---------------------------------------------------------------------
        public HostReportGroupLinksDat(HostReportGroupLinksDat hostReportGroupLinksDat)
            : base(hostReportGroupLinksDat)
        {
        }
    //- Properties ----------------------------------------------------------
        //---------------------------------------------------------------------
        public override DatFileTypes FileType
        {
            get { return DatFileTypes.HostReportGroupLinksDat; }
        }
    //- Methods -------------------------------------------------------------
        //---------------------------------------------------------------------
        public void CopyGroups(HostCfg target, HostCfg source, bool save)
        {
            // The names of the key-side and value-side helpers here match the roles they play in
            // the other link tables.
            CopyKeys(target.Id, source.Id, save);
        }
        //---------------------------------------------------------------------
        public List<HostCfg> GetAssignedHosts(ReportGroupCfg reportGroupCfg)
        {
            // The keys linked to the report group are the Ids of the hosts assigned to it.
            return dats.HostsDat.GetItems(GetKeys(reportGroupCfg.Id));
        }
        //---------------------------------------------------------------------
        public List<HostCfg> GetAssignedHosts(ReportGroupCfg reportGroupCfg, HostsDat hostsDat)
        {
            return hostsDat.GetItems(GetKeys(reportGroupCfg.Id));
        }
        //---------------------------------------------------------------------
        public List<BaseGroupCfg> GetAssignedReportGroups(HostCfg cfg)
        {
            // The values linked to the host are the Ids of the report groups assigned to it.
            return dats.ReportGroupsDat.GetItems(GetValues(cfg.Id));
        }
        //---------------------------------------------------------------------
        public bool IsAssigned(HostCfg hostCfg, ReportGroupCfg reportGroupCfg)
        {
            return IsAssigned(hostCfg.Id, reportGroupCfg.Id);
        }
        //---------------------------------------------------------------------
        public bool AddItem(HostCfg hostCfg, ReportGroupCfg reportGroupCfg, bool save)
        {
            return AddItem(hostCfg.Id, reportGroupCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void MoveHost(ReportGroupCfg srcGroupCfg, ReportGroupCfg destGroupCfg, HostCfg hostCfg, bool save)
        {
            if (srcGroupCfg != null)
            {
                // The removal is not saved by itself; the save flag is applied by the add that
                // follows, so both changes land in one save.
                RemoveItem(hostCfg, srcGroupCfg, false);
            }
            AddItem(hostCfg, destGroupCfg, save);
        }
        //---------------------------------------------------------------------
        public void MoveReportGroup(HostCfg srcHostCfg, HostCfg destHostCfg, ReportGroupCfg reportGroupCfg)
        {
            if (srcHostCfg != null)
            {
                // The removal is not saved by itself; the add that follows always saves, so both
                // changes are written together.
                RemoveItem(srcHostCfg, reportGroupCfg, false);
            }
            AddItem(destHostCfg, reportGroupCfg, true);
        }
        //---------------------------------------------------------------------
        public void RemoveHost(HostCfg hostCfg, bool save)
        {
            RemoveKeyItem(hostCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void RemoveItem(HostCfg hostCfg, ReportGroupCfg reportGroupCfg, bool save)
        {
            RemoveItem(hostCfg.Id, reportGroupCfg.Id, save);
        }
        //---------------------------------------------------------------------
        public void RemoveReportGroup(ReportGroupCfg reportGroupCfg, bool save)
        {
            // Child groups are cleared first, with no save for each one, so a whole subtree needs
            // only one save at the end.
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
    }
}
