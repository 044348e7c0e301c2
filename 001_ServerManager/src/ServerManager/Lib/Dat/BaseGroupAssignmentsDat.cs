/*
 * Serves as the abstract base for PkIdDat collections whose items can be assigned to groups. Each
 * constructor only forwards its arguments to the PkIdDat constructor with the same parameters, so
 * creating one from a file, through an IpcClient, from a BinaryReader or as a copy behaves exactly
 * as in PkIdDat. Subclasses add GetGroupItems, which returns the configuration items assigned to a
 * given group id.
 */
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Ipc.Client;

namespace ServerManager.Lib.Dat
{
    public abstract class BaseGroupAssignmentsDat : PkIdDat
    {
        protected BaseGroupAssignmentsDat(Dats dats)
            : base(dats)
        {
        }
        protected BaseGroupAssignmentsDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }
        protected BaseGroupAssignmentsDat(Dats dats, string fileName)
            : base(dats, fileName)
        {
        }
        protected BaseGroupAssignmentsDat(Dats dats, string fileName, bool isCommon)
            : base(dats, fileName, isCommon)
        {
        }
        protected BaseGroupAssignmentsDat(Dats dats, string fileName, bool isCommon, bool watch)
            : base(dats, fileName, isCommon, watch)
        {
        }
        protected BaseGroupAssignmentsDat(Dats dats, string fileName, bool isCommon, bool watch, bool isFullPath)
            : base(dats, fileName, isCommon, watch, isFullPath)
        {
        }
        protected BaseGroupAssignmentsDat(Dats dat, BinaryReader br)
            : base(dat, br)
        {
        }
        protected BaseGroupAssignmentsDat(BaseGroupAssignmentsDat dat)
            : base(dat)
        {
        }
        public abstract List<BasePkIdCfg> GetGroupItems(uint groupId);
    }
}
