namespace ServerManager.Lib.Dat {
	public class HostGroupsDat : BaseGroupsDat {
		public HostGroupsDat(Ipc.Client.IpcClient ipcClient, Dats dats)
			: base(ipcClient, dats) {
		}

		public HostGroupsDat(Dats dats)
			: base(dats, "hostgroups.dat") {
		}

		/// <summary>
		/// Copy constructor: each group is rebuilt against this instance's dats rather than shared.
		/// </summary>
		public HostGroupsDat(HostGroupsDat groupsDat)
			: base(groupsDat) {
			foreach (var item in groupsDat.items)
				items.Add(item.Key, new Groups.HostGroupCfg(dats, (Groups.HostGroupCfg)item.Value, false));
		}

		public override DatFileTypes FileType => DatFileTypes.HostGroupsDat;

		protected override Groups.BaseGroupCfg CreateGroupCfg(System.IO.BinaryReader br) =>
			new Groups.HostGroupCfg(dats, br);

		/// <summary>
		/// The root group is always named "Hosts".
		/// </summary>
		public override Groups.BaseGroupCfg CreateRootGroupCfg() =>
			new Groups.HostGroupCfg(dats, "Hosts");
	}
}
