/*
 * Stores monitor groups in monitorgroups.dat through BaseGroupsDat. It supplies the
 * monitor-specific parts: the file type, how each group is read from a binary stream, and a root
 * group named "Monitor Hierarchy". The copy constructor fills items with new MonitorGroupCfg
 * objects built against this instance's dats.
 */
using System.Collections.Generic;
using ServerManager.Lib.Groups;
using System.IO;
using ServerManager.Lib.Ipc.Client;

namespace ServerManager.Lib.Dat
{
    public class MonitorGroupsDat : BaseGroupsDat
    {
        #region Constructor

        public MonitorGroupsDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }

        public MonitorGroupsDat(Dats dats)
            : base(dats, "monitorgroups.dat")
        {
        }

        public MonitorGroupsDat(MonitorGroupsDat groupsDat)
            : base(groupsDat)
        {
            foreach (KeyValuePair<uint, BaseGroupCfg> nVP in groupsDat.items)
            {
                // A new MonitorGroupCfg is built for each entry, so the copy and the source hold
                // separate group objects. The cast requires every stored group to be a
                // MonitorGroupCfg.
                items.Add(nVP.Key, new MonitorGroupCfg(dats, (MonitorGroupCfg)nVP.Value, false));
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// Returns the file type.
        /// </summary>
        public override DatFileTypes FileType
        {
            get
            {
                return DatFileTypes.MonitorGroupsDat;
            }
        }
        #endregion

        #region Protected Methods

        protected override BaseGroupCfg CreateGroupCfg(BinaryReader br)
        {
            return new MonitorGroupCfg(dats, br);
        }

        public override BaseGroupCfg CreateRootGroupCfg()
        {
            return new MonitorGroupCfg(dats, "Monitor Hierarchy");
        }
        #endregion
    }
}
