/*
 * Declares reads, assignment and group edits for monitor hierarchies. Assign places a host and
 * template pair into a group using three uint ids.
 */
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public interface IMonitorHierarchysObject
    {
        MonitorHierarchyModel[] Read(object sender);
        void Assign(object sender, uint hostId, uint templateId, uint groupId);
        /// <summary>
        /// Identifies the entry by a single ulong key rather than by the host and template ids that
        /// Assign takes.
        /// </summary>
        void Unassign(object sender, ulong key, uint groupId);
        MonitorHierarchyGroupModel ReadGroup(object sender, uint groupId);
        void SetGroup(object sender, GroupModel model, MonitorHierarchyGroupModel typeModel);
        void Delete(object sender, uint id);
        void DeleteGroup(object sender, GroupModel groupModel);
    }
}
