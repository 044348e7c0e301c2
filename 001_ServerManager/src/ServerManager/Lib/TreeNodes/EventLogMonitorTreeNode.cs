/*
 * Shows an event log monitor on one host, with one child per log named in the template's ILogsCfg.
 * The children come from the configuration, not from the monitor result. RefreshChildren removes
 * children for logs no longer configured and adds sorted nodes for new ones. A Logs.Merge command
 * gathers every child log into repository ids on the primary data provider and opens a merged
 * view.
 */
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Forms;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates.LogMonitors.EventLog;
using ServerManager.Lib.Views.EventLogs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServerManager.Lib.TreeNodes
{
    public class EventLogMonitorTreeNode : BaseCollectionMonitorTreeNode
    {
        public EventLogMonitorTreeNode(IMainForm mainForm, HostTemplateContainer container)
            : base(mainForm, container)
        {
        }

        private ILogsCfg ILogsCfg
        {
            // Throws InvalidCastException if the template's base config does not implement
            // ILogsCfg.
            get { return (ILogsCfg) TemplateCfg.BaseCfg; }
        }

        public override void RefreshChildren()
        {
            // The state is fetched once and used only to build the new item nodes.
            if (state == null)
                state = dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg);

            List<BaseCollectionMonitorItemTreeNode> itemTNs = null;

            List<BaseTreeNode> remTNs = null;
            foreach (BaseTreeNode tn in Nodes)
            {
                BaseCollectionMonitorItemTreeNode bcmTN = tn as BaseCollectionMonitorItemTreeNode;
                if (bcmTN != null)
                {
                    bool found = false;
                    foreach (ILogCfg eventLogCfg in ILogsCfg.ILogCfgs)
                    {
                        // Children are matched by exact, case-sensitive log name against their
                        // Key.
                        if (eventLogCfg.Name == bcmTN.Key)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        if (remTNs == null)
                            remTNs = new List<BaseTreeNode>();
                        remTNs.Add(bcmTN);
                    }
                }
            }

            if (remTNs != null)
                RemoveNodes(remTNs);

            foreach (ILogCfg eventLog in ILogsCfg.ILogCfgs)
            {
                if (!ContainsRepresentative(eventLog.Name))
                {
                    if (itemTNs == null)
                        itemTNs = new List<BaseCollectionMonitorItemTreeNode>();

                    var nodeItem = new EventLogMonitorItemTreeNode(mainForm, container, (BaseCollectionMonitorStateDat)state, eventLog);

                    itemTNs.Add(nodeItem);
                }
            }

            if (itemTNs != null)
            {
                // Only the newly created nodes are sorted by Text before they go to AddNodeRange.
                AddNodeRange(
                    itemTNs.OrderBy(i => i.Text)
                        .Cast<BaseTreeNode>()
                        .ToList());
            }
        }

        public override bool CommandClick(BarCommandLinkEventArgs e)
        {
            if (base.CommandClick(e))
                return true;

            switch (e.Command.FullName)
            {
                case "Logs.Merge":
                    Merge();
                    return true;
                default:
                    return false;
            }
        }

        protected override List<BarCommandLink> GetPopupCommands()
        {
            // Adds Merge to the popup commands the base class builds.
            List<BarCommandLink> builder = base.GetPopupCommands();
            builder.Add(mainForm.GetBeginBarButtonLink("Logs.Merge"));
            return builder;
        }

        private void Merge()
        {
            List<RepositoryEventLogId> list = new List<RepositoryEventLogId>();
            Data.DataProviderCfg dataProviderCfg = dats.DataProvidersDat.PrimaryDataProviderCfg;

            // A lone EmptyTreeNode makes the code call Expand, so that Nodes holds log items
            // before they are collected.
            if (Nodes.Count == 1 && Nodes[0] is EmptyTreeNode)
                Expand();

            foreach (BaseTreeNode tn in Nodes)
            {
                EventLogMonitorItemTreeNode logTn = tn as EventLogMonitorItemTreeNode;
                if (logTn != null)
                {
                    // Each id pairs the primary data provider and host with the item's Text as the
                    // log name.
                    list.Add(new RepositoryEventLogId(dataProviderCfg, container.HostCfg.Host, logTn.Text));
                }
            }

            // With no log items the merge stops with an exception carrying the no-entries resource
            // message.
            if (list.Count == 0)
                throw new Exception(Resources.STR_NO_ENTRIES_FOUND);

            EventLogConsolidationCtrl.Merge(dats, list, TreeView);
        }
    }
}
