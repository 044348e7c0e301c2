using System;
using System.Collections.Generic;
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
        /// The groups this configuration is assigned to, in assignment order; the root group (id 0)
        /// and ids its groups store no longer holds are left out.
        /// </summary>
        public List<BaseGroupCfg> AssignedGroupCfgs
        {
            get
            {
                List<BaseGroupCfg> list = new List<BaseGroupCfg>();
                if (datInstance == null)
                    return list;
                foreach (uint groupId in groupAssignmentsCfg.Ids)
                {
                    BaseGroupCfg groupCfg = groupId == 0 ? null : datInstance.GetItem(groupId);
                    if (groupCfg != null)
                        list.Add(groupCfg);
                }
                return list;
            }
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
