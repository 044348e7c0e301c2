using System.Collections.Generic;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib
{
    /// <summary>
    /// Passes a monitor's trigger and recovery on to the monitors of the child groups of the monitor
    /// groups it is directly assigned to, for groups set to suppress child recovery actions
    /// (MonitorGroupCfg.DropRecoveryActions).
    /// </summary>
    public static class HierarchyHelper
    {
        /// <summary>
        /// A directly assigned monitor has triggered: the child monitors that fail with it will
        /// recover with it, so their next recovery action is dropped.
        /// </summary>
        public static void MonitorTriggered(HostTemplateContainer monitor)
        {
            foreach (HostTemplateContainer child in GetChildMonitors(monitor))
            {
                BaseMonitorStateDat state = TemplateFactory.GetState(child.HostCfg, child.TemplateCfg);
                state.DropNextRecoveryAction = true;
            }
        }

        /// <summary>
        /// A directly assigned monitor has recovered: child monitors that are no longer triggered
        /// keep no pending drop, so a later recovery of theirs fires its actions.
        /// </summary>
        public static void MonitorRecovered(HostTemplateContainer monitor)
        {
            foreach (HostTemplateContainer child in GetChildMonitors(monitor))
            {
                BaseMonitorStateDat state = TemplateFactory.GetState(child.HostCfg, child.TemplateCfg);
                if (state.MonitorState < MonitorStates.Warning)
                    state.DropNextRecoveryAction = false;
            }
        }

        /// <summary>The monitors of all child groups (at any depth) of the suppressing groups of monitor.</summary>
        private static List<HostTemplateContainer> GetChildMonitors(HostTemplateContainer monitor)
        {
            List<HostTemplateContainer> list = new List<HostTemplateContainer>();
            foreach (MonitorGroupCfg groupCfg in monitor.Dats.MonitorHierarchyLinksDat.GetAssignedGroups(monitor))
            {
                if (!groupCfg.DropRecoveryActions)
                    continue;
                foreach (MonitorGroupCfg childCfg in groupCfg.MonitorGroupCfgChildren)
                    AddMonitors(childCfg, list);
            }
            return list;
        }

        private static void AddMonitors(MonitorGroupCfg groupCfg, List<HostTemplateContainer> list)
        {
            list.AddRange(groupCfg.GetAssignedMonitors());
            foreach (MonitorGroupCfg childCfg in groupCfg.MonitorGroupCfgChildren)
                AddMonitors(childCfg, list);
        }
    }
}
