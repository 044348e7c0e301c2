using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Groups;

namespace ServerManager.Lib.Cfgs
{
    /// <summary>
    /// The groups an object (host, template, report, action, filter, schedule, auto configurator)
    /// is assigned to, by id. Stored as an FkIdsCfg.
    /// </summary>
    [Serializable]
    public class GroupAssignmentsCfg : FkIdsCfg
    {
        public GroupAssignmentsCfg()
        {
        }

        public GroupAssignmentsCfg(GroupAssignmentsCfg cfg) : base(cfg)
        {
        }

        public GroupAssignmentsCfg(BinaryReader br) : base(br)
        {
        }

        public bool IsLinkedToGroup(uint groupId)
        {
            return ContainsId(groupId);
        }

        /// <summary>
        /// Adds the group; false when the object already was in it.
        /// </summary>
        public bool AddGroup(uint groupId)
        {
            if (ContainsId(groupId))
            {
                return false;
            }
            AddId(groupId);
            return true;
        }

        public void UnAssignGroup(uint groupId)
        {
            RemoveId(groupId);
        }

        /// <summary>
        /// Leaves the object in this group only; false when that was already so.
        /// </summary>
        public bool MoveGroup(uint groupId)
        {
            if (Count == 1 && ContainsId(groupId))
            {
                return false;
            }
            Clear();
            AddId(groupId);
            return true;
        }

        /// <summary>
        /// Takes the object out of one group and puts it in another; false when it already was in
        /// the target.
        /// </summary>
        public bool MoveGroup(uint fromGroupId, uint toGroupId)
        {
            RemoveId(fromGroupId);
            return AddGroup(toGroupId);
        }

        /// <summary>
        /// Leaves the object in exactly the given groups.
        /// </summary>
        public void ReplaceGroups(List<BaseGroupCfg> groupCfgs)
        {
            Clear();
            foreach (BaseGroupCfg groupCfg in groupCfgs)
            {
                AddId(groupCfg.Id);
            }
        }
    }
}
