/*
 * Follows the filter groups pattern for report groups. The constructors defer to the base for the
 * IPC, default "reportgroups.dat", copy and reader cases. The overrides make the base produce
 * ReportGroupCfg entries and a root group named "Reports".
 */
using System.IO;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Groups;

namespace ServerManager.Lib.Dat
{
    public class ReportGroupsDat : BaseGroupsDat
    {
        public ReportGroupsDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }
        
        public ReportGroupsDat(Dats dats)
            : base(dats, "reportgroups.dat")
        {
        }

        public ReportGroupsDat(ReportGroupsDat groupsDat)
            : base(groupsDat)
        {
            // Builds a new ReportGroupCfg for each source item, keyed by its Id.
            foreach (ReportGroupCfg cfg in groupsDat.Items)
                items.Add(cfg.Id, new ReportGroupCfg(groupsDat.dats, cfg));
        }
        
        public override DatFileTypes FileType { get { return DatFileTypes.ReportGroupsDat; } }

        protected override BaseGroupCfg CreateGroupCfg(BinaryReader br)
        {
            return new ReportGroupCfg(dats, br);
        }

        public override BaseGroupCfg CreateRootGroupCfg()
        {
            return new ReportGroupCfg(dats, "Reports");
        }
    }
}
