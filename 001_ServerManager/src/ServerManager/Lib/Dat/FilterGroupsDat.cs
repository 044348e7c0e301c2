/*
 * Specializes the base groups data file for filter groups. The constructors pass straight to the
 * base class for the IPC-backed, default "filtergroups.dat", copy, explicit-path and binary-reader
 * cases. Two factory overrides make the base create FilterGroupCfg entries when it reads records
 * and when it builds the root "Filters" group.
 */
using System.IO;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Groups;

namespace ServerManager.Lib.Dat
{
    public class FilterGroupsDat : BaseGroupsDat
    {
        public FilterGroupsDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }

        public FilterGroupsDat(Dats dats)
            : base(dats, "filtergroups.dat")
        {
        }

        public FilterGroupsDat(FilterGroupsDat groupsDat)
            : base(groupsDat)
        {
            // Copies by building a new FilterGroupCfg for each source item, keyed by its Id. Each
            // entry is created against the source's dats.
            foreach (FilterGroupCfg cfg in groupsDat.Items)
                items.Add(cfg.Id, new FilterGroupCfg(groupsDat.dats, cfg));
        }

        public FilterGroupsDat(Dats dats, string fullPath)
            : base(dats, fullPath, false, false, true)
        {
        }

        public FilterGroupsDat(Dats dats, BinaryReader br)
            : base(dats, br)
        {
        }

        public override DatFileTypes FileType { get { return DatFileTypes.FilterGroupsDat; } }

        protected override BaseGroupCfg CreateGroupCfg(BinaryReader br)
        {
            return new FilterGroupCfg(dats, br);
        }

        public override BaseGroupCfg CreateRootGroupCfg()
        {
            return new FilterGroupCfg(dats, "Filters");
        }
    }
}
