using System;
using System.IO;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Groups
{
    /// <summary>
    /// A named configuration that sits in one or more groups of its groups store (id 0 is the root
    /// group). Written after the name as a version byte and the group assignments.
    /// </summary>
    [Serializable]
    public abstract class BaseGroupAssignmentCfg : BaseNameCfg
    {
        private const byte VERSION_1 = 1;

        protected GroupAssignmentsCfg groupAssignmentsCfg;

        [NonSerialized]
        protected BaseGroupsDat datInstance;

        protected BaseGroupAssignmentCfg(Dats dats, BaseGroupsDat groupsDat, uint groupId) : base(dats)
        {
            datInstance = groupsDat;
            groupAssignmentsCfg = new GroupAssignmentsCfg();
            groupAssignmentsCfg.AddGroup(groupId);
        }

        protected BaseGroupAssignmentCfg(Dats dats, BaseGroupsDat groupsDat, BaseGroupAssignmentCfg cfg, bool copy)
            : base(dats, cfg, copy)
        {
            datInstance = groupsDat;
            groupAssignmentsCfg = new GroupAssignmentsCfg(cfg.groupAssignmentsCfg);
        }

        protected BaseGroupAssignmentCfg(Dats dats, BaseGroupsDat groupsDat, BinaryReader br) : base(dats, br)
        {
            datInstance = groupsDat;
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("BaseGroupAssignmentCfg: Invalid version");
            }
            groupAssignmentsCfg = new GroupAssignmentsCfg(br);
        }

        public GroupAssignmentsCfg GroupAssignmentsCfg
        {
            get { return groupAssignmentsCfg; }
        }

        /// <summary>
        /// The groups this configuration sits in, as found in its groups store.
        /// </summary>
        public System.Collections.Generic.List<BaseGroupCfg> AssignedGroupCfgs
        {
            get { return datInstance.GetItems(groupAssignmentsCfg.Ids); }
        }

        public override bool IsDirty
        {
            get { return base.IsDirty || groupAssignmentsCfg.IsDirty; }
            set { base.IsDirty = value; }
        }

        /// <summary>
        /// No description; the group assignments stay as they are.
        /// </summary>
        public override void SetDefaultValues()
        {
            description = string.Empty;
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_1);
            groupAssignmentsCfg.SerializeOut(bw);
        }
    }
}
