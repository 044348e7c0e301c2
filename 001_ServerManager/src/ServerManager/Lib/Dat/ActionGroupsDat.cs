/*
 * Stores action groups for the BaseGroupsDat machinery, passing actiongroups.dat to the base. It
 * supplies only the type-specific parts: the file type tag, how one group record is read from a
 * BinaryReader, and a root group named Actions.
 */
namespace ServerManager.Lib.Dat
{
    using ServerManager.Lib.Groups;
    using ServerManager.Lib.Ipc.Client;
    using System.IO;

    public class ActionGroupsDat : BaseGroupsDat
    {
        #region "Constructors"

        public ActionGroupsDat(IpcClient ipcClient, Dats dats) : base(ipcClient, dats) { }

        public ActionGroupsDat(Dats dats) : base(dats, "actiongroups.dat") { }

        /// <summary>
        /// Deep copy: each source group becomes a new ActionGroupCfg built from the source's dats,
        /// so the two containers share no group objects.
        /// </summary>
        public ActionGroupsDat(ActionGroupsDat groupsDat) : base(groupsDat)
        {
            foreach (ActionGroupCfg actionGroupCfg in groupsDat.Items)
            {
                // Dictionary.Add throws if two source groups share an Id.
                items.Add(actionGroupCfg.Id, new ActionGroupCfg(groupsDat.dats, actionGroupCfg));
            }
        }

        #endregion

        #region "Properties"

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.ActionGroupsDat; }
        }

        #endregion

        #region "Methods"

        protected override BaseGroupCfg CreateGroupCfg(BinaryReader br)
        {
            return new ActionGroupCfg(dats, br);
        }

        public override BaseGroupCfg CreateRootGroupCfg()
        {
            return new ActionGroupCfg(dats, "Actions");
        }

        #endregion
    }
}
