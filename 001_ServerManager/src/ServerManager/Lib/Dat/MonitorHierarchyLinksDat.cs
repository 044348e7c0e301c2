using System;
using System.Collections.Generic;
using System.Linq;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Dat
{
    /// <summary>
    /// Links monitor groups (keys, group Id) to monitors (values, the 64-bit monitor hash code).
    /// </summary>
    public class MonitorHierarchyLinksDat : BaseLinks64Dat
    {
        #region Constructors

        #region MonitorHierarchyLinksDat

        /// <summary>
        /// Constructs a new monitor hierarchy LINK instance.
        /// </summary>
        /// <param name="dats">The dats instance for this link.</param>
        public MonitorHierarchyLinksDat(IpcClient ipcClient, Dats dats)
            : base(ipcClient, dats)
        {
        }

        /// <summary>
        /// Constructs a new monitor hierarchy LINK instance.
        /// </summary>
        /// <param name="dats">The dats instance for this link.</param>
        public MonitorHierarchyLinksDat(Dats dats)
            : base(dats, "monitorhierarchylinks.dat")
        {
        }

        /// <summary>
        /// Constructs a copy of a monitor hierarchy LINK instance.
        /// </summary>
        /// <param name="hostTemplateLinksDat">The link to copy.</param>
        public MonitorHierarchyLinksDat(MonitorHierarchyLinksDat hostTemplateLinksDat)
            : base(hostTemplateLinksDat)
        {
        }
        #endregion

        #endregion

        #region Public properties

        /// <summary>
        /// Returns the file type.
        /// </summary>
        public override DatFileTypes FileType
        {
            get
            {
                return DatFileTypes.MonitorHierarchyLinksDat;
            }
        }

        #endregion

        #region private/protected properties

        #region GetAssignedMonitors

        /// <summary>
        /// Gets a list of assigned monitors for the specified group.
        /// </summary>
        /// <param name="groupCfg">The group to get assigned monitors for.</param>
        public List<HostTemplateContainer> GetAssignedMonitors(MonitorGroupCfg groupCfg)
        {
            List<HostTemplateContainer> hostTemplateContainerList = new List<HostTemplateContainer>();

            List<ulong> hostTemplateIds = GetValues(groupCfg.Id);

            foreach (ulong hostTemplateId in hostTemplateIds)
            {
                // The value packs the host Id in the high 32 bits and the template Id in the low
                // 32; for example 0x0000000500000007 gives host 5 and template 7.
                uint hostId = (uint)(hostTemplateId >> 32);
                uint templateId = (uint)hostTemplateId;

                HostCfg hostCfg = dats.HostsDat.GetItem(hostId);

                // Links whose host or template no longer resolves are skipped, so the result can
                // be shorter than the stored list.
                if (hostCfg != null)
                {
                    TemplateCfg templateCfg = dats.TemplatesDat.GetItem(templateId);

                    if (templateCfg != null)
                    {
                        HostTemplateContainer hostTemplateContainer = new HostTemplateContainer(hostCfg, templateCfg);
                        hostTemplateContainerList.Add(hostTemplateContainer);
                    }
                }
            }

            return hostTemplateContainerList;
        }

        /// <summary>
        /// Returns a list of groups that have been assigned the monitor.
        /// </summary>
        /// <param name="m">The monitor.</param>
        /// <returns>A list of groups.</returns>
        public List<MonitorGroupCfg> GetAssignedGroups(HostTemplateContainer m)
        {
            List<MonitorGroupCfg> monitorGroups = new List<MonitorGroupCfg>();

            List<ulong> groupIds = GetKeys(m.HashCode);

            foreach (ulong assignment in groupIds)
            {
                // Only the low 32 bits are used because group Ids are 32-bit; groups that no longer
                // resolve are skipped.
                uint groupId = (uint)assignment;
                MonitorGroupCfg groupCfg = (MonitorGroupCfg)dats.MonitorGroupsDat.GetItem(groupId);
                if (groupCfg != null)
                {
                    monitorGroups.Add(groupCfg);
                }
            }

            return monitorGroups;
        }

        #endregion

        #region IsAssigned

        /// <summary>
        /// Returns true if a monitor is assigned to the specified group.
        /// </summary>
        /// <param name="parent">The parent group to check for assignment.</param>
        /// <param name="child">Monitor that has been assigned.</param>
        /// <returns>True if monitor has been assigned.</returns>
        public bool IsAssigned(MonitorGroupCfg parent, HostTemplateContainer child)
        {
            return IsAssigned(parent.Id, child.HashCode);
        }

        #endregion

        #region Assign

        /// <summary>
        /// Assigns a monitor to a group.
        /// </summary>
        /// <param name="parent">The group to assign to.</param>
        /// <param name="child">The monitor to assign.</param>
        /// <returns>True if successfully assigned.</returns>
        public bool Assign(MonitorGroupCfg parent, HostTemplateContainer child, bool save)
        {
            return AddItem(parent.Id, child.HashCode, save);
        }

        #endregion

        #region Move

        /// <summary>
        /// Moves a monitor to a new group.
        /// </summary>
        /// <param name="parent">The group to move to.</param>
        /// <param name="child">The host and template to move.</param>
        /// <returns>True if fully moved.</returns>
        public bool Move(MonitorGroupCfg parent, HostTemplateContainer child, bool save)
        {
            // remove the existing hashcode.
            RemoveValueItem(child.HashCode, false);
            // add the link back. 
            return AddItem(parent.Id, child.HashCode, save);
        }

        #endregion

        #region RemoveItem

        /// <summary>
        /// Deletes the specified link item.
        /// </summary>
        /// <param name="monitorGroupCfg">Parent group to unlink from.</param>
        /// <param name="container">Monitor to unlink.</param>
        /// <returns>True if monitor was successfully unlinked.</returns>
        public bool RemoveItem(MonitorGroupCfg monitorGroupCfg, HostTemplateContainer container)
        {
            // Always saves immediately.
            return RemoveItem(monitorGroupCfg.Id, container.HashCode, true);
        }

        /// <summary>
        /// Removes the links of a group and of its child groups.
        /// </summary>
        /// <param name="monitorGroupCfg">The group whose links are removed.</param>
        public void RemoveMonitorGroup(MonitorGroupCfg monitorGroupCfg, bool save)
        {
            foreach (MonitorGroupCfg child in monitorGroupCfg.Children)
            {
                RemoveMonitorGroup(child, false);
            }
            RemoveKeyItem(monitorGroupCfg.Id, save);
        }

        #endregion

        #region ReplaceHostTemplateContainer

        public void ReplaceHostTemplateContainer(HostTemplateContainer prev, HostTemplateContainer next)
        {
            // Groups are captured before removal; once prev is unlinked it can no longer be found
            // by its hash code.
            List<MonitorGroupCfg> groupCfgs = GetAssignedGroups(prev);

            foreach (MonitorGroupCfg groupCfg in groupCfgs)
            {
                // Each removal saves to disk, while the new assignments below are not saved here.
                RemoveItem(groupCfg, prev);
            }

            foreach (MonitorGroupCfg groupCfg in groupCfgs)
            {
                Assign(groupCfg, next, false);
            }
        }

        #endregion

        #endregion
    }
}
