/*
 * Supplies template-group entries to BaseGroupsDat, built over an IPC client, a
 * "templategroups.dat" file, or as a deep copy; the base class calls CreateGroupCfg while reading
 * and CreateRootGroupCfg for the "Templates" root.
 */
namespace ServerManager.Lib.Dat {
	public class TemplateGroupsDat : BaseGroupsDat {
		public TemplateGroupsDat(Ipc.Client.IpcClient ipcClient, Dats dats)
			: base(ipcClient, dats) {
		}

		public TemplateGroupsDat(Dats dats)
			: base(dats, "templategroups.dat") {
		}

		public TemplateGroupsDat(TemplateGroupsDat groupsDat)
			: base(groupsDat) {
			// Each entry is rebuilt as a new TemplateGroupCfg under the same key with
			// throwIfDupGuid off, because the copies keep the source entries' identities.
			foreach (var item in groupsDat.items)
				items.Add(item.Key, new Groups.TemplateGroupCfg(dats, (Groups.TemplateGroupCfg)item.Value, throwIfDupGuid: false));
		}

		public override DatFileTypes FileType => DatFileTypes.TemplateGroupsDat;

		protected override Groups.BaseGroupCfg CreateGroupCfg(System.IO.BinaryReader br) =>
			new Groups.TemplateGroupCfg(dats, br);

		public override Groups.BaseGroupCfg CreateRootGroupCfg() =>
			new Groups.TemplateGroupCfg(dats, "Templates");
	}
}
