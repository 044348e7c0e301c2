/*
 * Stores the schedule group tree in schedulegroups.dat. It plugs ScheduleGroupCfg into the base
 * groups dat as the type built when reading groups and when creating the root, which is named
 * "Schedules".
 */
using System.IO;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Ipc.Client;

namespace ServerManager.Lib.Dat
{
    public class ScheduleGroupsDat : BaseGroupsDat
    {
		public ScheduleGroupsDat(IpcClient ipcClient, Dats dats) : base(ipcClient, dats)
		{
		}
		
		public ScheduleGroupsDat(Dats dats) : base(dats, "schedulegroups.dat")
		{
		}

        /// <summary>
        /// Rebuilds each source group as a new ScheduleGroupCfg keyed by its Id, so the copy's map
        /// holds its own group objects.
        /// </summary>
        public ScheduleGroupsDat(ScheduleGroupsDat groupsDat)
            : base(groupsDat)
        {
            foreach (ScheduleGroupCfg groupCfg in groupsDat.Items)
            {
                items.Add(groupCfg.Id, new ScheduleGroupCfg(groupsDat.dats, groupCfg));
            }
        }        
  
		public override DatFileTypes FileType
		{
			get { return DatFileTypes.ScheduleGroupsDat; }
		}

        protected override BaseGroupCfg CreateGroupCfg(BinaryReader br)
        {
            return new ScheduleGroupCfg(dats, br);
        }

        public override BaseGroupCfg CreateRootGroupCfg()
        {
            return new ScheduleGroupCfg(dats, "Schedules");
        }  
    }
}
