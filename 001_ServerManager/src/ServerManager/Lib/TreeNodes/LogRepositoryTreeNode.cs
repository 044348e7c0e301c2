/*
 * Builds the tree nodes that show a log repository (a data provider) and the log and monitor items
 * under it. LogRepositoryTreeNode asks the IPC client for per-host event log and text log indexes
 * and a syslog host list, and caches them in its fields. It then rebuilds its top-level group
 * children and its host children from those caches and from the group and host config stores. The
 * collection monitor base classes keep a host/template container and a monitor state. Their nodes
 * pick an image and tooltip from the last stored item result, and they route popup commands to
 * detail views, alert clearing and the log consolidation controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using Delimon.Win32.IO;
using ServerManager.Lib.Ipc;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Data;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors;
using ServerManager.Lib.Drawing;
using ServerManager.Lib.Views;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.EventLog;
using ServerManager.Lib.Views.EventLogs;
using ServerManager.Lib.Views.TextLogs;
using ServerManager.Lib.Views.Syslogs;
using ServerManager.Lib.Logs;
using ServerManager.Lib.Ipc.Protocols.Smp;

namespace ServerManager.Lib.TreeNodes
{
    /// <summary>
    /// Tree node for one DataProviderCfg whose children are top-level host groups and the hosts
    /// that have event logs, text logs or syslogs in this repository.
    /// </summary>
    public class LogRepositoryTreeNode : BaseTreeNode
    {
        /// <summary>
        /// The provider config this node represents; SynchronizePointerObject can replace it with a
        /// fresh copy looked up by Id.
        /// </summary>
        private DataProviderCfg cfg;
        /// <summary>
        /// Event log names per host, keyed by host name; GetEventLogNames upper-cases the host
        /// before lookup. It is replaced as a whole by RefreshHostLogs and per host by
        /// GetEventLogNames with refresh set.
        /// </summary>
        private Dictionary<string, List<string>> eventLogs;
        /// <summary>
        /// Text log names per host, kept the same way as eventLogs but filled from the text log
        /// index and by GetTextLogNames.
        /// </summary>
        private Dictionary<string, List<string>> textLogs;
        /// <summary>
        /// Host names that have syslogs here; ContainsSyslog matches them without regard to case.
        /// The three caches are assigned by RefreshHostLogs, and the lookups below expect that to
        /// have run first.
        /// </summary>
        private List<string> syslogs;

        public LogRepositoryTreeNode(IMainForm mainForm, DataProviderCfg cfg)
            : base(cfg.Dats, mainForm)
        {
            this.cfg = cfg;
            SetImage();
            Text = cfg.Name;

            // The placeholder child is added only when a main form is supplied, so a node built
            // without one starts with no children.
            if (mainForm != null)
            {
                Nodes.Add(new EmptyTreeNode(mainForm));
            }
        }

        public DataProviderCfg Cfg
        {
            get { return this.cfg; }
        }

        /// <summary>
        /// Shows the fixed two-entry menu from GetPopupCommands; the entries are matched by name in
        /// CommandClick or by the base class.
        /// </summary>
        public override void ShowPopupMenu()
        {
            this.mainForm.ShowPopup(GetPopupCommands());
        }

        List<BarCommandLink> GetPopupCommands()
        {
            return new List<BarCommandLink>(
                new BarCommandLink[] {
					this.mainForm.GetBarButtonLink("Logs.Merge"),
					this.mainForm.GetBarButtonLink("Edit.Properties")
				}
            );
        }

        /// <summary>
        /// The base class gets the first chance at every command; only commands it does not consume
        /// reach the switch, and false tells the caller the command was not handled here.
        /// </summary>
        public override bool CommandClick(BarCommandLinkEventArgs e)
        {
            if (base.CommandClick(e))
            {
                return true;
            }
            switch (e.Command.FullName)
            {
                case "Logs.Merge":
                    Merge();
                    return true;
                case "View.Refresh":
                    RefreshState();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True if the host has event logs, text logs or syslogs in the cached data. The two
        /// dictionaries are checked with the upper-cased name, and the syslog list is checked
        /// case-insensitively without refetching.
        /// </summary>
        public bool ContainsHost(string host)
        {
            if (eventLogs.ContainsKey(host.ToUpper()))
            {
                return true;
            }
            if (textLogs.ContainsKey(host.ToUpper()))
            {
                return true;
            }
            if (ContainsSyslog(host, false))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// With refresh set, fetches this host's event log names over IPC and stores them,
        /// overwriting any earlier entry. Without it, returns the cached list, or a new empty list
        /// that is not stored. The host name is upper-cased first, so "web01" and "WEB01" share one
        /// entry.
        /// </summary>
        public List<string> GetEventLogNames(string host, bool refresh)
        {
            host = host.ToUpper();
            List<string> list;
            if (refresh)
            {
                list = dats.IpcClient.GetComputerEventLogList(this.cfg, host);
                if (eventLogs.ContainsKey(host))
                {
                    eventLogs[host] = list;
                }
                else
                {
                    eventLogs.Add(host, list);
                }
            }
            else
            {
                list = eventLogs.ContainsKey(host) ? eventLogs[host] : new List<string>();
            }
            return list;
        }

        /// <summary>
        /// Same pattern as GetEventLogNames, backed by textLogs and the text log list from the IPC
        /// client.
        /// </summary>
        public List<string> GetTextLogNames(string host, bool refresh)
        {
            host = host.ToUpper();
            List<string> list;
            if (refresh)
            {
                list = dats.IpcClient.GetComputerTextLogList(this.cfg, host);
                if (textLogs.ContainsKey(host))
                {
                    textLogs[host] = list;
                }
                else
                {
                    textLogs.Add(host, list);
                }
            }
            else
            {
                list = textLogs.ContainsKey(host) ? textLogs[host] : new List<string>();
            }
            return list;
        }

        /// <summary>
        /// With refresh set, replaces the whole syslog list before searching. The match is a
        /// case-insensitive String.Compare, so "Web01" matches a listed "WEB01".
        /// </summary>
        public bool ContainsSyslog(string host, bool refresh)
        {
            if (refresh)
            {
                syslogs = dats.IpcClient.GetSyslogList(this.cfg);
            }
            foreach (string listedHost in syslogs)
            {
                if (String.Compare(listedHost, host, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only a DataProviderCfg can match; equivalence is decided by the config's own
        /// IsEquivelent, not by reference.
        /// </summary>
        public override bool IsRepresentativeOf(object obj)
        {
            DataProviderCfg tmp = obj as DataProviderCfg;
            if (tmp == null)
            {
                return false;
            }
            return this.cfg.IsEquivelent(tmp);
        }

        /// <summary>
        /// Replaces all three caches in one pass; RefreshGroups and RefreshHostLinks read them
        /// right after, so it must run before them.
        /// </summary>
        public void RefreshHostLogs()
        {
            this.eventLogs = dats.IpcClient.GetEventLogIndex(cfg);
            this.syslogs = dats.IpcClient.GetSyslogList(cfg);
            this.textLogs = dats.IpcClient.GetTextLogIndex(cfg);
        }

        /// <summary>
        /// The order matters: the log caches are reloaded first because RefreshHostLinks decides
        /// which host nodes stay or get added from them.
        /// </summary>
        public override void RefreshChildren()
        {
            RefreshHostLogs();
            RefreshGroups();
            RefreshHostLinks();
        }

        public override void RefreshState()
        {
            RefreshChildren();
        }

        /// <summary>
        /// Reloads the config by Id from the data providers store. If the Id is no longer there,
        /// the node keeps its old config and changes nothing. Otherwise it updates the caption and
        /// image and passes the new config to each EventLogsTreeNode child; other child types are
        /// left as they are.
        /// </summary>
        public override void SynchronizePointerObject()
        {
            DataProviderCfg tmp = cfg.Dats.DataProvidersDat.GetItem(cfg.Id);
            if (tmp != null)
            {
                cfg = tmp;
                if (Text != cfg.Name)
                {
                    Text = cfg.Name;
                }
                SetImage();
                foreach (object obj in Nodes)
                {
                    EventLogsTreeNode eventLogNode = obj as EventLogsTreeNode;
                    if (eventLogNode != null)
                    {
                        eventLogNode.SynchronizePointerObject(cfg);
                    }
                }
            }
        }

        public override bool ViewProperties()
        {
            IpcServerTreeNode.ViewServerManagerProperties().SelectDataProvider(cfg);
            return true;
        }

        /// <summary>
        /// Keeps only top-level groups under this node. Group nodes whose config has a non-zero
        /// ParentId are removed, then each group returned for parent 0 that has no representative
        /// child yet gets a new node.
        /// </summary>
        void RefreshGroups()
        {
            List<BaseTreeNode> toDel = null;
            foreach (object obj in Nodes)
            {
                HostGroupTreeNode node = obj as HostGroupTreeNode;
                if (node != null)
                {
                    if (node.Cfg.ParentId != 0)
                    {
                        if (toDel == null)
                        {
                            toDel = new List<BaseTreeNode>();
                        }
                        toDel.Add(node);
                    }
                }
            }
            RemoveNodes(toDel);

            List<BaseGroupCfg> cfgList = this.cfg.Dats.HostGroupsDat.GetChildren(0);
            List<BaseTreeNode> nodes = null;
            // The loop variable is typed HostGroupCfg, so every item GetChildren(0) returns is
            // cast to it; an item of another BaseGroupCfg type would throw InvalidCastException.
            foreach (HostGroupCfg groupCfg in cfgList)
            {
                if (!ContainsRepresentative(groupCfg))
                {
                    if (nodes == null)
                    {
                        nodes = new List<BaseTreeNode>();
                    }
                    nodes.Add(new HostGroupTreeNode(this.mainForm, groupCfg, this.cfg));
                }
            }
            if (nodes != null)
            {
                // New nodes are added in caption order, but the pending list passed to
                // OnTreeNodeRangeAdded keeps its unsorted order.
                IOrderedEnumerable<BaseTreeNode> sortedNodes = from i in nodes orderby i.Text select i;
                AddNodeRange(sortedNodes.ToList<BaseTreeNode>());
                if (mainForm != null)
                {
                    IpcServerTreeNode.OnTreeNodeRangeAdded(nodes);
                }
            }
        }

        /// <summary>
        /// Rebuilds the host children in three steps: prune stale hosts, add missing ones, then
        /// push the current root host states to every host node.
        /// </summary>
        void RefreshHostLinks()
        {
            List<BaseTreeNode> toDel = null;
            foreach (object obj in Nodes)
            {
                HostTreeNode node = obj as HostTreeNode;
                if (node != null)
                {
                    // A host node is dropped when its host is no longer linked to the root group
                    // (id 0). The continue skips the log check for a node already queued for
                    // removal.
                    if (!node.Cfg.GroupAssignmentsCfg.IsLinkedToGroup(0))
                    {
                        if (toDel == null)
                        {
                            toDel = new List<BaseTreeNode>();
                        }
                        toDel.Add(node);
                        continue;
                    }

                    string key = node.Cfg.Key;
                    // A host still linked to the root is dropped when none of the three caches
                    // mention its key. If it survives and is expanded, its own children are
                    // refreshed in place.
                    if (!eventLogs.ContainsKey(key) && !textLogs.ContainsKey(key) && !ContainsSyslog(key, false))
                    {
                        if (toDel == null)
                        {
                            toDel = new List<BaseTreeNode>();
                        }
                        toDel.Add(node);
                    }
                    else if (node.Expanded)
                    {
                        node.RefreshChildren();
                    }
                }
            }
            RemoveNodes(toDel);

            // First source of new nodes: hosts assigned to the root group that have logs here and
            // are not yet represented. The pending list is passed to ContainsRepresentative too.
            List<HostCfg> hostCfgs = cfg.Dats.HostsDat.GetHostGroupItems(0);
            List<BaseTreeNode> nodes = null;
            foreach (HostCfg hostCfg in hostCfgs)
            {
                string key = hostCfg.Key;
                if (eventLogs.ContainsKey(key) || textLogs.ContainsKey(key) || ContainsSyslog(key, false))
                {
                    if (!ContainsRepresentative(hostCfg, nodes))
                    {
                        if (nodes == null)
                        {
                            nodes = new List<BaseTreeNode>();
                        }
                        nodes.Add(new HostTreeNode(this.mainForm, hostCfg, this));
                    }
                }
            }

            // Next, hosts that appear in the event log index but have no stored HostCfg get a
            // HostCfg built from the index key, so repository-only hosts still get a node.
            foreach (KeyValuePair<string, List<string>> pair in eventLogs)
            {
                HostCfg hostCfg = dats.HostsDat.GetItem(pair.Key);
                if (hostCfg == null)
                {
                    hostCfg = new HostCfg(dats, pair.Key);
                    if (!ContainsRepresentative(hostCfg, nodes))
                    {
                        if (nodes == null)
                        {
                            nodes = new List<BaseTreeNode>();
                        }
                        nodes.Add(new HostTreeNode(this.mainForm, hostCfg, this));
                    }
                }
            }

            // Same for hosts known only from the text log index; ContainsRepresentative gets the
            // pending list, so a host found in both indexes is not queued twice.
            foreach (KeyValuePair<string, List<string>> pair in textLogs)
            {
                HostCfg hostCfg = dats.HostsDat.GetItem(pair.Key);
                if (hostCfg == null)
                {
                    hostCfg = new HostCfg(dats, pair.Key);
                    if (!ContainsRepresentative(hostCfg, nodes))
                    {
                        if (nodes == null)
                        {
                            nodes = new List<BaseTreeNode>();
                        }
                        nodes.Add(new HostTreeNode(this.mainForm, hostCfg, this));
                    }
                }
            }

            // Same for hosts known only from the syslog list.
            foreach (string host in syslogs)
            {
                HostCfg hostCfg = dats.HostsDat.GetItem(host);
                if (hostCfg == null)
                {
                    hostCfg = new HostCfg(dats, host);
                    if (!ContainsRepresentative(hostCfg, nodes))
                    {
                        if (nodes == null)
                        {
                            nodes = new List<BaseTreeNode>();
                        }
                        nodes.Add(new HostTreeNode(this.mainForm, hostCfg, this));
                    }
                }
            }

            if (nodes != null)
            {
                IOrderedEnumerable<BaseTreeNode> sortedNodes = from i in nodes orderby i.Text select i;
                AddNodeRange(sortedNodes.ToList<BaseTreeNode>());
                if (mainForm != null)
                {
                    IpcServerTreeNode.OnTreeNodeRangeAdded(nodes);
                }
                // The list is cleared only after OnTreeNodeRangeAdded has been given it.
                nodes.Clear();
            }

            // Every host node, old or new, gets the first root host state whose HostId equals its
            // config Id; nodes with no matching state are not updated.
            List<HostState> stateList = dats.IpcClient.GetRootHostStates();
            foreach (object obj in Nodes)
            {
                HostTreeNode node = obj as HostTreeNode;
                if (node != null)
                {
                    foreach (HostState state in stateList)
                    {
                        if (state.HostId == node.Cfg.Id)
                        {
                            node.OnStateReceived(state);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the icon from the provider role: LogRepository 94, ArchiveLogRepository 95, and
        /// AuxilaryLogRepository and any other role 96.
        /// </summary>
        void SetImage()
        {
            int index = 29;
            switch (cfg.Role)
            {
                case DataProviderRoles.LogRepository:
                    index = 94;
                    break;
                case DataProviderRoles.ArchiveLogRepository:
                    index = 95;
                    break;
                case DataProviderRoles.AuxilaryLogRepository:
                    index = 96;
                    break;
                default:
                    index = 96;
                    break;
            }
            // ImageIndex and SelectedImageIndex are assigned only when the image actually changes,
            // and both get the same value so selection does not change the icon.
            if (ImageIndex != index)
            {
                ImageIndex = SelectedImageIndex = index;
            }
        }

        /// <summary>
        /// Asks which log type to merge and passes this provider and its data to the matching
        /// consolidation control. Cancelling the dialog or getting any other LogType does nothing.
        /// </summary>
        void Merge()
        {
            SelectMergeTypeForm form = new SelectMergeTypeForm();
            if (DialogResult.OK == form.ShowDialog(this.TreeView))
            {
                switch (form.Value)
                {
                    case LogType.EventLog:
                        EventLogConsolidationCtrl.Merge(dats, cfg, TreeView);
                        break;
                    case LogType.TextLog:
                        TextLogConsolidationCtrl.Merge(dats, cfg, TreeView);
                        break;
                    case LogType.Syslog:
                        SyslogConsolidationCtrl.Merge(dats, cfg, TreeView);
                        break;
                    default:
                        return;
                }
            }
        }
    }

    /// <summary>
    /// Minimal IKeyCaptionPair whose caption is the key itself; used when a monitor item has only a
    /// key string.
    /// </summary>
    public class KeyCaptionPair : IKeyCaptionPair
    {
        string key;
        public KeyCaptionPair(string key)
        {
            this.key = key;
        }

        public string Key
        {
            get { return this.key; }
        }
        public string Caption
        {
            get { return key; }
        }
    }

    /// <summary>
    /// Base for nodes that stand for one item inside a collection monitor. It holds the
    /// host/template container, the last monitor state worked out by SetImage, and a key/caption
    /// pair that identifies the item.
    /// </summary>
    public abstract class BaseCollectionMonitorItemTreeNode : BaseTreeNode
    {
        /// <summary>
        /// Host and template pair this item belongs to; SynchronizePointerObject can swap it for a
        /// newer instance.
        /// </summary>
        protected HostTemplateContainer container;
        /// <summary>
        /// Set by the subclass SetImage and read by ShowClearAlertCommand; it keeps its default
        /// value until SetImage assigns it.
        /// </summary>
        protected MonitorStates monitorState;
        protected IKeyCaptionPair userData;

        /// <summary>
        /// Builds a KeyCaptionPair from a bare key, so the caption equals the key. The container is
        /// stored before SetImage runs, because subclass SetImage reads it.
        /// </summary>
        protected BaseCollectionMonitorItemTreeNode(IMainForm mainForm, HostTemplateContainer container, BaseCollectionMonitorStateDat state, string key)
            : base(container.Dats, mainForm)
        {
            userData = new KeyCaptionPair(key);
            Text = userData.Caption;
            this.container = container;
            SetImage(state);
        }
        /// <summary>
        /// Unlike the other constructors, this one sets neither Text nor the image, so monitorState
        /// stays at its default until a later RefreshState or SynchronizePointerObject call.
        /// </summary>
        protected BaseCollectionMonitorItemTreeNode(IMainForm mainForm, HostTemplateContainer container, IKeyCaptionPair userData)
            : base(container.Dats, mainForm)
        {
            this.userData = userData;
            this.container = container;
        }
        protected BaseCollectionMonitorItemTreeNode(IMainForm mainForm, HostTemplateContainer container, BaseCollectionMonitorStateDat state, IKeyCaptionPair userData)
            : base(container.Dats, mainForm)
        {
            this.userData = userData;
            Text = userData.Caption;
            this.container = container;
            SetImage(state);
        }

        /// <summary>
        /// Takes the new container first so that the following SetImage reads the updated template
        /// and host.
        /// </summary>
        public void SynchronizePointerObject(HostTemplateContainer container, BaseCollectionMonitorStateDat state)
        {
            this.container = container;
            SetImage(state);
        }

        protected abstract void SetImage(BaseCollectionMonitorStateDat state);

        public string Key
        {
            get { return userData.Key; }
        }

        /// <summary>
        /// Caption for a document view, such as "Disk (C:)" for template "Disk" and item text "C:".
        /// </summary>
        protected string DocumentViewText
        {
            get { return string.Format("{0} ({1})", container.TemplateCfg.Name, Text); }
        }

        /// <summary>
        /// Only a string can match, and it is compared with == against Key, which is ordinal and
        /// case-sensitive.
        /// </summary>
        public override bool IsRepresentativeOf(object obj)
        {
            string key = obj as string;
            if (key == null)
            {
                return false;
            }
            if (Key == key)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The container's view key with the item caption added directly, with no separator between
        /// them.
        /// </summary>
        protected string ExplorerDocumentViewKey
        {
            get { return container.DocumentViewKey + Text; }
        }

        protected HostCfg HostCfg
        {
            get { return container.HostCfg; }
        }

        /// <summary>
        /// Asks the IPC client to clear the alert for this item, identified by host Id, template Id
        /// and item key.
        /// </summary>
        protected virtual void ClearAlert()
        {
            dats.IpcClient.ClearMonitorItemAlert(
                container.HostCfg.Id,
                container.TemplateCfg.Id,
                Key);
        }

        /// <summary>
        /// Closes the document view opened under ExplorerDocumentViewKey; since the key uses Text,
        /// a renamed caption would produce a different key.
        /// </summary>
        public override void CloseReferences()
        {
            mainForm.CloseDocumentView(ExplorerDocumentViewKey);
        }


        /// <summary>
        /// No stored result means Initialized. The tooltip is overwritten only for states ordered
        /// above OK; otherwise the caller's value is left as is.
        /// </summary>
        protected virtual MonitorStates GetSavedMonitorState(BaseCollectionMonitorStateDat state, ref string tooltip)
        {
            MonitorResult result = state.GetLastItemResult(Key);
            if (result == null)
            {
                return MonitorStates.Initialized;
            }
            if (result.MonitorState > MonitorStates.OK)
            {
                tooltip = result.Message;
            }
            return result.MonitorState;
        }

        /// <summary>
        /// Empty by default; subclasses that have child nodes override it.
        /// </summary>
        public virtual void RefreshChildren(BaseCollectionMonitorStateDat state)
        {
        }

        /// <summary>
        /// Fetches the current state dat for this host and template over IPC. The cast throws
        /// InvalidCastException if the returned dat is not a BaseCollectionMonitorStateDat.
        /// </summary>
        public override void RefreshState()
        {
            RefreshState((BaseCollectionMonitorStateDat)dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg));
        }

        public void RefreshState(BaseCollectionMonitorStateDat state)
        {
            SetImage(state);
        }

        /// <summary>
        /// Runs the temp-files scan for the container's host in a background status form. The
        /// report form is shown only when that form returns DialogResult.Yes.
        /// </summary>
        void TemporaryFilesReport()
        {
            ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion.TempFiles.TempFilesImpl tf = 
                new ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion.TempFiles.TempFilesImpl(container.HostCfg);
            BackgroundStatusForm statusForm = new BackgroundStatusForm(tf);
            if (DialogResult.Yes == statusForm.ShowDialog(TreeView))
            {
                ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion.TempFiles.TempFilesReportForm form =
                    new ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion.TempFiles.TempFilesReportForm(container.HostCfg, tf);
                form.ShowDialog(TreeView);
            }
        }

        /// <summary>
        /// The base class is tried first; the names below are the commands this item handles
        /// itself, and anything else returns false.
        /// </summary>
        public override bool CommandClick(BarCommandLinkEventArgs e)
        {
            if (base.CommandClick(e))
            {
                return true;
            }

            switch (e.Command.FullName)
            {
                case "View.MonitorDetail":
                    TemplateFactory.ViewMonitorDetail(container);
                    return true;
                case "Edit.ClearAlert":
                    ClearAlert();
                    return true;
                case "Edit.TemplateProperties":
                    ViewTemplateProperties();
                    return true;
                case "View.Refresh":
                    RefreshState();
                    return true;
                case "Explorer.TemporaryFilesReport":
                    TemporaryFilesReport();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The detail entry is always present, and Clear Alert is added only for alerting states.
        /// The menu therefore has at least one entry.
        /// </summary>
        public override void ShowPopupMenu()
        {
            List<BarCommandLink> popup = new List<BarCommandLink>();
            popup.Add(this.mainForm.GetBarButtonLink("View.MonitorDetail"));
            if (ShowClearAlertCommand())
            {
                popup.Add(this.mainForm.GetBarButtonLink("Edit.ClearAlert"));
            }
            if (popup.Count > 0)
            {
                this.mainForm.ShowPopup(popup);
            }
        }

        /// <summary>
        /// Clear Alert is offered only for Unavailable, Warning and Critical. This depends on
        /// monitorState having been set by SetImage.
        /// </summary>
        protected bool ShowClearAlertCommand()
        {
            switch (monitorState)
            {
                case MonitorStates.Unavailable:
                case MonitorStates.Warning:
                case MonitorStates.Critical:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Same action as ViewProperties, used for the Edit.TemplateProperties command.
        /// </summary>
        void ViewTemplateProperties()
        {
            container.TemplateCfg.ViewProperties();
        }

        public override bool ViewProperties()
        {
            container.TemplateCfg.ViewProperties();
            return true;
        }
    }

    /// <summary>
    /// Base for a monitor node whose children are collection items. Once expanded, it passes each
    /// new state dat to all of its item children.
    /// </summary>
    public abstract class BaseCollectionMonitorTreeNode : MonitorTreeNode
    {
        protected BaseCollectionMonitorTreeNode(IMainForm mainForm, HostTemplateContainer container)
            : base(mainForm, container)
        {
            // Adds a placeholder child only when a main form exists, as LogRepositoryTreeNode
            // does.
            if (mainForm != null)
            {
                Nodes.Add(new EmptyTreeNode(mainForm));
            }
        }

        /// <summary>
        /// After the base handling, refetches the state dat. Items are refreshed only when the node
        /// is expanded, and each child gets the new state before RefreshChildren runs. The foreach
        /// casts every child to BaseCollectionMonitorItemTreeNode, so any other child type throws
        /// InvalidCastException.
        /// </summary>
        public override void OnStateUpdated(MonitorStateUpdateData e)
        {
            base.OnStateUpdated(e);
            state = dats.IpcClient.GetMonitorStateDat(container.HostCfg, container.TemplateCfg);

            if (Expanded)
            {
                foreach (BaseCollectionMonitorItemTreeNode node in Nodes)
                {
                    node.RefreshState((BaseCollectionMonitorStateDat)state);
                }
                RefreshChildren();
            }
        }

        /// <summary>
        /// The reverse order from OnStateUpdated: children are rebuilt first, then every child item
        /// gets the current container and state.
        /// </summary>
        public override void SynchronizePointerObject()
        {
            base.SynchronizePointerObject();

            if (Expanded)
            {
                RefreshChildren();
                foreach (BaseCollectionMonitorItemTreeNode node in Nodes)
                {
                    node.SynchronizePointerObject(container, (BaseCollectionMonitorStateDat)state);
                }
            }
        }

        /// <summary>
        /// Does nothing while isRunning is set. Otherwise it refreshes its own image, and if
        /// expanded pushes the stored state to each child and then rebuilds the children.
        /// </summary>
        public override void RefreshState()
        {
            if (isRunning)
            {
                return;
            }
            SetImage(true);

            if (Expanded)
            {
                foreach (BaseCollectionMonitorItemTreeNode node in Nodes)
                {
                    node.RefreshState((BaseCollectionMonitorStateDat)state);
                }
                RefreshChildren();
            }
        }

        /// <summary>
        /// Only the temporary files report is added on top of the base commands.
        /// </summary>
        public override bool CommandClick(BarCommandLinkEventArgs e)
        {
            if (base.CommandClick(e))
            {
                return true;
            }

            string name = e.Command.FullName;
            if (name == "Explorer.TemporaryFilesReport")
            {
                TemporaryFilesReport();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same flow as the item-level report: scan in a status form, then open the report only on
        /// DialogResult.Yes.
        /// </summary>
        void TemporaryFilesReport()
        {
            ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion.TempFiles.TempFilesImpl tf =
                new ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion.TempFiles.TempFilesImpl(container.HostCfg);
            BackgroundStatusForm statusForm = new BackgroundStatusForm(tf);
            if (DialogResult.Yes == statusForm.ShowDialog(TreeView))
            {
                ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion.TempFiles.TempFilesReportForm form =
                    new ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion.TempFiles.TempFilesReportForm(container.HostCfg, tf);
                form.ShowDialog(TreeView);
            }
        }
    }

    /// <summary>
    /// Adds handling for an access failure to the collection item base; the constructors pass
    /// straight through.
    /// </summary>
    public abstract class BaseCollectionMonitorItemTreeNodeEx : BaseCollectionMonitorItemTreeNode
    {
        protected BaseCollectionMonitorItemTreeNodeEx(IMainForm mainForm, HostTemplateContainer container, BaseCollectionMonitorStateDat state, string key)
            : base(mainForm, container, state, key)
        {
        }
        protected BaseCollectionMonitorItemTreeNodeEx(IMainForm mainForm, HostTemplateContainer container, BaseCollectionMonitorStateDat state, IKeyCaptionPair userData)
            : base(mainForm, container, state, userData)
        {
        }

        /// <summary>
        /// Opens the host configuration form for this node's host. Only if the user confirms with
        /// OK are the children rebuilt under a wait cursor, and the finally block restores the
        /// default cursor even when RefreshChildren throws.
        /// </summary>
        protected void HandleAccessViolation(Exception ex)
        {
            HostsCfgForm hostsCfgForm = new HostsCfgForm(dats, container.HostCfg, 1);
            if (DialogResult.OK == hostsCfgForm.ShowDialog())
            {
                MainFormHelper.IMainForm.SetWaitCursor();
                try
                {
                    RefreshChildren();
                }
                finally
                {
                    MainFormHelper.IMainForm.SetDefaultCursor();
                }
            }
        }
    }

    /// <summary>
    /// Monitor node for a host's syslog; it adds watch, view and merge commands to the base menu.
    /// </summary>
    public class SyslogMonitorTreeNode : MonitorTreeNode
    {
        public SyslogMonitorTreeNode(IMainForm mainForm, HostTemplateContainer container)
            : base(mainForm, container)
        {
        }

        /// <summary>
        /// The base class handles a command first; the four log commands are handled here and
        /// anything else returns false.
        /// </summary>
        public override bool CommandClick(BarCommandLinkEventArgs e)
        {
            if (base.CommandClick(e))
            {
                return true;
            }
            switch (e.Command.FullName)
            {
                case "Logs.Watch":
                    WatchLog();
                    return true;
                case "Logs.ViewTop":
                    ViewTop();
                    return true;
                case "Logs.View":
                    View();
                    return true;
                case "Logs.Merge":
                    Merge();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Appends the four log commands after whatever the base class supplies, so the base
        /// entries come first.
        /// </summary>
        protected override List<BarCommandLink> GetPopupCommands()
        {
            List<BarCommandLink> popup = base.GetPopupCommands();
            popup.Add(this.mainForm.GetBeginBarButtonLink("Logs.Watch"));
            popup.Add(this.mainForm.GetBarButtonLink("Logs.ViewTop"));
            popup.Add(this.mainForm.GetBarButtonLink("Logs.View"));
            popup.Add(this.mainForm.GetBarButtonLink("Logs.Merge"));
            return popup;
        }

        void WatchLog()
        {
            SyslogCtrl.Watch(dats, container.HostCfg, TreeView);
        }

        /// <summary>
        /// Names this host's syslog within the primary data provider, not the provider the node was
        /// reached from.
        /// </summary>
        RepositorySyslogId GetRepositorySyslog()
        {
            return new RepositorySyslogId(this.dats.DataProvidersDat.PrimaryDataProviderCfg, this.container.HostCfg.Host);
        }

        void ViewTop()
        {
            RepositorySyslogId id = GetRepositorySyslog();
            SyslogConsolidationMaxRowsCtrl.Open(this.dats, id, TreeView);
        }

        void View()
        {
            RepositorySyslogId id = GetRepositorySyslog();
            SyslogConsolidationCtrl.Open(this.dats, id, TreeView);
        }

        /// <summary>
        /// Calls the merge overload that takes only the data and the tree view, with no provider
        /// config or host passed in.
        /// </summary>
        void Merge()
        {
            SyslogConsolidationCtrl.Merge(this.dats, TreeView);
        }
    }

    /// <summary>
    /// Tree node for one event log monitored on a host; userData must also be an ILogCfg, because
    /// SetImage casts it.
    /// </summary>
    public class EventLogMonitorItemTreeNode : BaseCollectionMonitorItemTreeNode
    {
        public EventLogMonitorItemTreeNode(IMainForm mainForm, HostTemplateContainer container, BaseCollectionMonitorStateDat state, IKeyCaptionPair userData)
            : base(mainForm, container, state, userData)
        { }

        /// <summary>
        /// A disabled template gets image 98 and the enabled-state string as tooltip. In that
        /// branch monitorState is not updated, so ShowClearAlertCommand still sees the earlier
        /// value.
        /// </summary>
        protected override void SetImage(BaseCollectionMonitorStateDat state)
        {
            int imageIndex = this.ImageIndex;
            string tooltip = null;

            BaseTemplateTypeCfg cfg = container.TemplateCfg.BaseCfg;
            if (!cfg.TemplateCfg.EnableDisableCfg.Enabled || cfg.TemplateCfg.EnableDisableCfg.Disabled)
            {
                imageIndex = 98;
                tooltip = cfg.TemplateCfg.EnableDisableCfg.EnabledStateString;
            }
            else
            {
                // Otherwise the saved state sets monitorState, and the image comes from that state
                // plus whether the log is a Microsoft application log. The tooltip stays null
                // unless the state ranks above OK.
                this.monitorState = GetSavedMonitorState(state, ref tooltip);
                imageIndex = ImageIndexHelper.GetLogImageIndex(
                    monitorState,
                    ((ILogCfg)userData).IsMsAppLog);
            }

            SetImageAndToolTip(imageIndex, tooltip);
        }

        /// <summary>
        /// The base item handles its commands first (detail, clear alert, template properties,
        /// refresh, temp files); the log commands come after.
        /// </summary>
        public override bool CommandClick(BarCommandLinkEventArgs e)
        {
            if (base.CommandClick(e))
            {
                return true;
            }

            switch (e.Command.FullName)
            {
                case "Logs.Watch":
                    WatchLog();
                    return true;
                case "Logs.ViewTop":
                    ViewTop();
                    return true;
                case "Logs.View":
                    View();
                    return true;
                case "Logs.Merge":
                    Merge();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Builds the full menu: monitor detail, Clear Alert when alerting, the four log commands,
        /// then both property commands.
        /// </summary>
        public override void ShowPopupMenu()
        {
            List<BarCommandLink> popup = new List<BarCommandLink>();
            popup.Add(this.mainForm.GetBarButtonLink("View.MonitorDetail"));
            if (ShowClearAlertCommand())
            {
                popup.Add(this.mainForm.GetBarButtonLink("Edit.ClearAlert"));
            }

            popup.Add(this.mainForm.GetBeginBarButtonLink("Logs.Watch"));
            popup.Add(this.mainForm.GetBarButtonLink("Logs.ViewTop"));
            popup.Add(this.mainForm.GetBarButtonLink("Logs.View"));
            popup.Add(this.mainForm.GetBarButtonLink("Logs.Merge"));
            popup.Add(this.mainForm.GetBeginBarButtonLink("Edit.Properties"));
            popup.Add(this.mainForm.GetBarButtonLink("Edit.TemplateProperties"));
            if (popup.Count > 0)
            {
                this.mainForm.ShowPopup(popup);
            }
        }

        /// <summary>
        /// Watches the live event log named by this node's caption on the container's host.
        /// </summary>
        void WatchLog()
        {
            EventLogCtrl.Watch(dats, container.HostCfg, this.Text, TreeView);
        }

        /// <summary>
        /// Identifies this log in the repository by the primary data provider, the host name and
        /// the node caption as log name.
        /// </summary>
        public RepositoryEventLogId GetRepositoryEventLog()
        {
            return new RepositoryEventLogId(this.dats.DataProvidersDat.PrimaryDataProviderCfg, this.container.HostCfg.Host, this.Text);
        }

        void ViewTop()
        {
            EventLogConsolidationMaxRowsCtrl.Open(dats, GetRepositoryEventLog(), TreeView);
        }

        void View()
        {
            EventLogConsolidationCtrl.Open(dats, GetRepositoryEventLog(), TreeView);
        }

        void Merge()
        {
            EventLogConsolidationCtrl.Merge(dats, TreeView);
        }

        /// <summary>
        /// Builds the same repository id as GetRepositoryEventLog and shows its properties, so
        /// Edit.Properties shows the repository log and not the template.
        /// </summary>
        public override bool ViewProperties()
        {
            RepositoryEventLogId tn = new RepositoryEventLogId(this.dats.DataProvidersDat.PrimaryDataProviderCfg, this.container.HostCfg.Host, Text);
            tn.ViewProperties();
            return true;
        }
    }
}
