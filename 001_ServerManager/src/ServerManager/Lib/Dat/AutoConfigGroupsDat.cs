/*
 * Stores auto configurator groups, built from an IPC client, from autoconfiggroups.dat or as a
 * copy of another instance, and gives the base class AutoConfigGroupCfg objects read from a stream
 * or made as a root named Auto Configurators.
 */
using System.IO;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Groups;

namespace ServerManager.Lib.Dat
{
	public class AutoConfigGroupsDat : BaseGroupsDat
	{
		public AutoConfigGroupsDat(IpcClient ipcClient, Dats dats) : base(ipcClient, dats) { }

		public AutoConfigGroupsDat(Dats dats) : base(dats, "autoconfiggroups.dat") { }

		public AutoConfigGroupsDat(AutoConfigGroupsDat groupsDat) : base(groupsDat)
		{
			foreach (AutoConfigGroupCfg groupItem in groupsDat.Items) {
				// Each group gets a new object built from the source's group and keyed by its Id.
				items.Add(groupItem.Id, new AutoConfigGroupCfg(groupsDat.dats, groupItem));
			}
		}

		public override DatFileTypes FileType { get { return DatFileTypes.AutoConfigGroupsDat; } }

		protected override BaseGroupCfg CreateGroupCfg(BinaryReader br)
		{
			return new AutoConfigGroupCfg(this.dats, br);
		}

		public override BaseGroupCfg CreateRootGroupCfg()
		{
			return new AutoConfigGroupCfg(this.dats, "Auto Configurators");
		}
	}
}
