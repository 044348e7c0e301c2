/*
 * Represents one host configuration as a WinForms tree node whose children, icon and menu depend
 * on the branch it sits under. Under a host group, RefreshChildren compares the child nodes with
 * the host's assigned templates, reports, template groups and report groups, then adds sorted new
 * nodes and notifies IpcServerTreeNode. Under log repositories it fills event-log, syslog and
 * text-log nodes from the ancestor LogRepositoryTreeNode. The icon comes from lastKnownState,
 * which SetImage polls through dats.IpcClient or OnStateReceived takes from a pushed state, and it
 * is shifted by 99 when the host belongs to more than one group. Drag, drop, paste and menu
 * commands write links through the Dats link objects. A null mainForm marks a node without UI,
 * which skips the icon poll, the placeholder child and the service notifications.
 */
namespace ServerManager.Lib.TreeNodes {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using ActiproSoftware.UIStudio.Bar;
    using ServerManager.Lib.Cfgs;
    using ServerManager.Lib.Dat;
    using ServerManager.Lib.Forms;
    using ServerManager.Lib.Groups;
    using ServerManager.Lib.Hosts;
    using ServerManager.Lib.LogRepository;
    using ServerManager.Lib.Monitors;
    using ServerManager.Lib.Monitors.DiskMonitors.Explorer.Recursion.TempFiles;
    using ServerManager.Lib.Registry.Explorer;
    using ServerManager.Lib.Reports;
    using ServerManager.Lib.Reports.Summary;
    using ServerManager.Lib.Schedules;
    using ServerManager.Lib.Templates;
    using ServerManager.Lib.Templates.ServerMonitors.Http;

    /// <summary>
    /// The cfg field links the node to its host, and every refresh, command and link operation
    /// reads it. SynchronizePointerObject may swap it for a newer object, so callers should read
    /// Cfg again after a refresh rather than keep an earlier HostCfg.
    /// </summary>
    public class HostTreeNode : BaseGroupAssignmentTreeNode, INameTreeNode, Forms.IDropDownTreeViewCtrlItem {
        #region Fields
        /// <summary>
        /// Apart from the constructors, only SynchronizePointerObject reassigns this field. It does
        /// so when HostsDat holds a newer object for the same Id or name, or when a licensed host
        /// has vanished from it.
        /// </summary>
        HostCfg cfg;

        /// <summary>
        /// Starts as OK until a poll or a push arrives. SetImage forces it to Disabled for a
        /// disabled host and back to OK once the host is enabled again. ShowClearAlertCommand reads
        /// it to decide whether Clear Alert is offered.
        /// </summary>
        MonitorStates lastKnownState = MonitorStates.OK;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds a node with no main form. The host is looked up by its name in HostsDat, and when
        /// none is found a new HostCfg is made from the name so the node still has a configuration.
        /// With null for the main form and the parent, Initialize neither polls state nor adds a
        /// placeholder child.
        /// </summary>
        public HostTreeNode(Dats dats, string host) : base(dats, null) {
            cfg = dats.HostsDat.GetItem(host);
            if (cfg == null) {
                cfg = new HostCfg(dats, host);
            }

            Initialize(null);
        }

        /// <summary>
        /// Builds a UI node from a known HostCfg. The base receives cfg.Dats rather than a separate
        /// set, and Link and Move later compare that set's Id with a dragged node's.
        /// </summary>
        public HostTreeNode(IMainForm mainForm, HostCfg cfg, BaseTreeNode parentTN) : base(cfg.Dats, mainForm) {
            this.cfg = cfg;

            Initialize(parentTN);
        }

        /// <summary>
        /// Shared by both constructors. SetImage(false) draws the icon without asking the service,
        /// and the label takes the host's short display text.
        /// </summary>
        private void Initialize(BaseTreeNode parentTN) {
            SetImage(false);
            Text = cfg.ShortDisplay;

            // If we are adding an IPMM host to the app we also must add an empty node
            // so the user will have a '+' sign next to the host.
            if ((mainForm != null) && (parentTN != null)) {
                // The placeholder is added only when the parent's Branch is a host group or a log
                // repository. These are the two branches where RefreshChildren fills real
                // children.
                if ((parentTN.Branch is HostGroupTreeNode) || (parentTN.Branch is LogRepositoriesTreeNode)) {
                    Nodes.Add(new EmptyTreeNode(mainForm));
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Exposes the host to the group-assignment base class through the shared
        /// BaseGroupAssignmentCfg type.
        /// </summary>
        public override BaseGroupAssignmentCfg BaseGroupAssignmentCfg {
            get { return (cfg); }
        }

        public HostCfg Cfg {
            get { return (cfg); }
        }

        public override bool IsRepresentativeOf(object obj) {
            // A host is known by its Id: the client's thread may load the service's next hosts
            // while the tree refreshes, so a child can still hold an older object of its host. An
            // unlicensed host (Id 0, built again from its name on each refresh, as the log
            // repository's hosts without a configuration are) is known by its name.
            HostCfg other = obj as HostCfg;
            // Worked cases: a cfg with Id 5 and another HostCfg with Id 5 match whatever their
            // keys are. Two objects with Id 0 match only when their Key values are equal. An
            // argument that is not a HostCfg matches only through Equals.
            return cfg.Equals(obj) || (other != null && cfg.Id == other.Id && (cfg.Id != 0 || cfg.Key == other.Key));
        }

        /// <summary>
        /// The item value for the drop-down tree view control is the current cfg, which can be a
        /// different object after SynchronizePointerObject.
        /// </summary>
        public object Value {
            get { return (cfg); }
        }

        /// <summary>
        /// The last state seen by SetImage or OnStateReceived. Reading it makes no service query.
        /// </summary>
        public MonitorStates LastKnownState {
            get { return (lastKnownState); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Renaming the node stores the label as the host's alias and saves the whole HostsDat. A
        /// host with Id 0 throws before anything is changed.
        /// </summary>
        public void AfterLabelEdit(NodeLabelEditEventArgs e) {
            if (cfg.Id == 0) { throw new Exception("Unable to apply an alias to a host that is not licensed."); }
            cfg.Alias = e.Label;
            cfg.Dats.HostsDat.Save();
        }

        /// <summary>
        /// Handles a node dropped here to be linked onto this host. A node from another Dats set,
        /// compared by Id, goes to the parent's Move instead. From the same set, a template,
        /// template group, report or report group gets a link to this host and the node is
        /// expanded. Any other node type is passed up to the parent's Link.
        /// </summary>
        public override void Link(BaseTreeNode srcTN) {
            if (srcTN.Dats.Id != dats.Id) {
                ((BaseTreeNode)Parent).Move(srcTN);
            }
            else {
                TemplateTreeNode templateTN = srcTN as TemplateTreeNode;
                if (templateTN != null) {
                    // The link is added through a HostTemplateLinksDat built from the shared one
                    // and is called with true. AssignTemplate makes the same call with false for
                    // each item and then calls Save once after its loop.
                    HostTemplateLinksDat dat = new HostTemplateLinksDat(cfg.Dats.HostTemplateLinksDat);
                    dat.AddItem(cfg, templateTN.Cfg, true);
                    Expand();
                    return;
                }

                TemplateGroupTreeNode templateGroupTN = srcTN as TemplateGroupTreeNode;
                if (templateGroupTN != null) {
                    HostTemplateGroupLinksDat dat = new HostTemplateGroupLinksDat(cfg.Dats.HostTemplateGroupLinksDat);
                    dat.AddItem(cfg, templateGroupTN.TemplateGroupCfg, true);
                    Expand();
                    return;
                }

                ReportTreeNode reportTN = srcTN as ReportTreeNode;
                if (reportTN != null) {
                    cfg.Dats.HostReportLinksDat.AddItem(cfg, reportTN.Cfg, true);
                    Expand();
                    return;
                }

                ReportGroupTreeNode reportGroupTN = srcTN as ReportGroupTreeNode;
                if (reportGroupTN != null) {
                    cfg.Dats.HostReportGroupLinksDat.AddItem(cfg, reportGroupTN.ReportGroupCfg, true);
                    Expand();
                    return;
                }

                ((BaseTreeNode)Parent).Link(srcTN);
            }
        }

        /// <summary>
        /// Mirrors Link, but moves an assignment instead of adding one. The dragged node's old
        /// owner is its parent host, if it has one, and the link is moved from that host to this
        /// one. Drags across Dats sets and unhandled node types go to the parent's Move.
        /// </summary>
        public override void Move(BaseTreeNode srcTN) {
            if (srcTN.Dats.Id != dats.Id) {
                ((BaseTreeNode)Parent).Move(srcTN);
            }
            else {
                HostTreeNode sourceParentTN = srcTN.Parent as HostTreeNode;
                // Null when the dragged node's direct parent is not a host, for example when it
                // comes from a template group. The Move methods then receive null as the source
                // host.
                HostCfg sourceParentHostCfg = (sourceParentTN != null) ? sourceParentTN.Cfg : null;

                TemplateTreeNode templateTN = srcTN as TemplateTreeNode;
                if (templateTN != null) {
                    HostTemplateLinksDat dat = new HostTemplateLinksDat(cfg.Dats.HostTemplateLinksDat);
                    dat.MoveTemplate(sourceParentHostCfg, cfg, templateTN.Cfg);
                    Expand();
                    return;
                }

                TemplateGroupTreeNode templateGroupTN = srcTN as TemplateGroupTreeNode;
                if (templateGroupTN != null) {
                    HostTemplateGroupLinksDat dat = new HostTemplateGroupLinksDat(cfg.Dats.HostTemplateGroupLinksDat);
                    dat.MoveTemplateGroup(sourceParentHostCfg, cfg, templateGroupTN.TemplateGroupCfg);
                    Expand();
                    return;
                }

                ReportTreeNode reportTN = srcTN as ReportTreeNode;
                if (reportTN != null) {
                    cfg.Dats.HostReportLinksDat.MoveReport(sourceParentHostCfg, cfg, reportTN.Cfg);
                    Expand();
                    return;
                }

                ReportGroupTreeNode reportGroupTN = srcTN as ReportGroupTreeNode;
                if (reportGroupTN != null) {
                    cfg.Dats.HostReportGroupLinksDat.MoveReportGroup(sourceParentHostCfg, cfg, reportGroupTN.ReportGroupCfg);
                    Expand();
                    return;
                }

                ((BaseTreeNode)Parent).Move(srcTN);
            }
        }

        /// <summary>
        /// Refreshes cfg from HostsDat: a host with Id 0 is looked up by its Host name, any other
        /// host by Id. A found object replaces cfg. When nothing is found and the Id is positive,
        /// cfg becomes a new HostCfg built from the host name, while a missing Id 0 host keeps its
        /// current object. Example: if Id 7 has left HostsDat, cfg is rebuilt for the same name,
        /// and if that object's Id is 0, later calls look it up by name.
        /// </summary>
        public override void SynchronizePointerObject() {
            HostCfg newCfg;
            if (cfg.Id == 0) {
                newCfg = cfg.Dats.HostsDat.GetItem(cfg.Host);
            }
            else {
                newCfg = cfg.Dats.HostsDat.GetItem(cfg.Id);
            }

            if (newCfg != null) {
                cfg = newCfg;
            } else {
                if (cfg.Id > 0) {
                    cfg = new HostCfg(dats, cfg.Host);
                }
            }

            // The icon is redrawn with getState false, so no service call is made during
            // synchronization.
            SetImage(false);
            if (Text != cfg.ShortDisplay) {
                Text = cfg.ShortDisplay;
            }
        }

        /// <summary>
        /// SynchronizeChildren runs first, and the branch decides the rest. Under a host group,
        /// four refreshes run in order: monitors, reports, template group links, report group
        /// links. Under log repositories the log lists are read without reloading. Under any other
        /// branch only SynchronizeChildren runs.
        /// </summary>
        public override void RefreshChildren() {
            SynchronizeChildren();
            if (Branch is HostGroupTreeNode) {
                RefreshMonitors();
                RefreshReports();
                // TemplateGroup links may be assigned for a Template Group or a Host
                RefreshTemplateGroupLinks();
                // ReportGroup links may be assigned for a Report Group or a Host
                RefreshReportGroupLinks();
            }
            else {
                if (Branch is LogRepositoriesTreeNode) {
                    RefreshLogs(false);
                }
            }
        }

        /// <summary>
        /// Polls the host state for the icon first. A host under log repositories then reloads its
        /// log lists instead of running the base refresh; anywhere else the base RefreshState runs.
        /// </summary>
        public override void RefreshState() {
            SetImage(true);

            if (Branch is LogRepositoriesTreeNode) {
                RefreshLogs(true);
            }
            else {
                base.RefreshState();
            }
        }

        /// <summary>
        /// Fills the children of a host under a log repository. The ancestor LogRepositoryTreeNode
        /// supplies the event-log names, the syslog presence and the text-log names for cfg.Host;
        /// without that ancestor nothing happens. The reload flag is false when called from
        /// RefreshChildren and true from RefreshState. A missing container node is created and then
        /// given its name list. Nothing is removed here when a list comes back null or empty.
        /// </summary>
        private void RefreshLogs(bool reload) {
            LogRepositoryTreeNode logRepositoryNode = GetParent(typeof(LogRepositoryTreeNode)) as LogRepositoryTreeNode;
            if (logRepositoryNode == null) {
                return;
            }

            List<string> eventLogNames = logRepositoryNode.GetEventLogNames(cfg.Host, reload);
            if ((eventLogNames != null) && (eventLogNames.Count > 0)) {
                // Add a child EventLogsTreeNode if we don't have one
                if (!ContainsRepresentative(typeof(EventLogsTreeNode))) {
                    Nodes.Add(new EventLogsTreeNode(dats, mainForm, logRepositoryNode.Cfg, cfg.Host));
                }

                EventLogsTreeNode eventLogsTN = GetRepresentative(typeof(EventLogsTreeNode)) as EventLogsTreeNode;
                if (eventLogsTN == null) {
                    eventLogsTN = new EventLogsTreeNode(dats, mainForm, logRepositoryNode.Cfg, cfg.Host);
                    Nodes.Add(eventLogsTN);
                }

                eventLogsTN.RefreshChildren(eventLogNames);
            }

            // Syslog is a single node without a name list, found through the representative key
            // "Syslog". It is added when the repository reports syslog data for this host and no
            // such child exists yet.
            if (logRepositoryNode.ContainsSyslog(cfg.Host, reload) && !ContainsRepresentative("Syslog")) {
                Nodes.Add(new SyslogTreeNode(dats, mainForm, logRepositoryNode.Cfg, cfg.Host));
            }

            List<string> textLogNames = logRepositoryNode.GetTextLogNames(cfg.Host, reload);
            if ((textLogNames != null) && (textLogNames.Count > 0)) {
                // Add a child TextLogsTreeNode if we don't have one
                if (!ContainsRepresentative(typeof(TextLogsTreeNode))) {
                    Nodes.Add(new TextLogsTreeNode(dats, mainForm, logRepositoryNode.Cfg, cfg.Host));
                }

                TextLogsTreeNode textLogsTN = GetRepresentative(typeof(TextLogsTreeNode)) as TextLogsTreeNode;
                if (textLogsTN == null) {
                    textLogsTN = new TextLogsTreeNode(dats, mainForm, logRepositoryNode.Cfg, cfg.Host);
                    Nodes.Add(textLogsTN);
                }

                textLogsTN.RefreshChildren(textLogNames);
            }
        }

        /// <summary>
        /// Brings the monitor children in line with the templates that GetAssignedTemplateTree
        /// returns for this host. Children whose template is no longer listed are removed first.
        /// Then a node is created for each template that has no child with the same Id, and finally
        /// the states are applied. Example: with assigned template Ids 1 and 2 and monitor children
        /// for 2 and 3, the node for 3 is removed, a node for 1 is added and the node for 2 is
        /// kept.
        /// </summary>
        private void RefreshMonitors() {
            List<TemplateCfg> templateCfgs = cfg.GetAssignedTemplateTree();

            // Determine which children need to be removed
            List<BaseTreeNode> removedNodes = null;
            foreach (BaseTreeNode tn in Nodes) {
                MonitorTreeNode monitorTN = tn as MonitorTreeNode;
                // Removal checks use TemplateCfg.ListContains, while additions below match on Id.
                // When nothing is to be removed, removedNodes stays null and is passed to
                // RemoveNodes as it is.
                if (monitorTN != null && !TemplateCfg.ListContains(templateCfgs, monitorTN.TemplateCfg)) {
                    if (removedNodes == null) { removedNodes = new List<BaseTreeNode>(); }
                    removedNodes.Add(monitorTN);
                }
            }
            // Remove the children
            RemoveNodes(removedNodes);

            // Determine which children need to be added
            List<BaseTreeNode> newNodes = null;
            foreach (TemplateCfg templateCfg in templateCfgs) {
                // Known by template id, as above: the client's thread may load the service's next
                // templates while the children take theirs, so a child can still hold an older object.
                if (!Nodes.OfType<MonitorTreeNode>().Any(i => i.TemplateCfg.Id == templateCfg.Id)) {
                    if (newNodes == null) { newNodes = new List<BaseTreeNode>(); }
                    // The template's BaseCfg builds the monitor node, so the node class follows
                    // the template's type. The host cfg is passed along with the main form.
                    newNodes.Add(templateCfg.BaseCfg.CreateTreeNode(mainForm, cfg));
                }
            }

            if (newNodes != null) {
                // Only the new nodes are sorted by Text before being added as one range; existing
                // children keep their places.
                IOrderedEnumerable<BaseTreeNode> e = newNodes.OrderBy(i => i.Text);
                AddNodeRange(e.ToList<BaseTreeNode>());

                // Notify the service of changes to the MonitorAssignmentsDat
                if (mainForm != null) {
                    IpcServerTreeNode.OnTreeNodeRangeAdded(newNodes);
                }
            }

            // Get the current state of all the monitors
            if (mainForm != null) {
                // Get all the monitor states for this host at once
                List<MonitorStateAndMessage> monitorStateAndMessageList = dats.IpcClient.GetMonitorStates(cfg);
                // Each monitor child takes the first entry whose TemplateId equals its template's
                // Id. A child with no matching entry gets no OnStateReceived call. The matching is
                // a nested loop over children and entries.
                foreach (BaseTreeNode tn in Nodes) {
                    MonitorTreeNode monitorTN = tn as MonitorTreeNode;
                    if (monitorTN != null) {
                        foreach (MonitorStateAndMessage msam in monitorStateAndMessageList) {
                            if (msam.TemplateId == monitorTN.TemplateCfg.Id) {
                                monitorTN.OnStateReceived(msam);
                                break;
                            }
                        }
                    }
                }

                // Repaint if new monitors were added or a monitor gone
                if ((newNodes != null) || (removedNodes != null)) {
                    // SetImage(true) polls the host state, so this extra service call is made only
                    // when the set of monitor children has changed.
                    SetImage(true);
                }
            }
        }

        /// <summary>
        /// Follows the same remove-then-add pattern as RefreshMonitors for the reports from
        /// GetAssignedReportTree, but it looks for new reports with
        /// ContainsRepresentative(reportCfg) rather than by Id. Afterwards every report child
        /// synchronizes its pointer object, including the ones just added.
        /// </summary>
        private void RefreshReports() {
            // Obtain a list of all Reports assigned recursively to this host
            List<ReportCfg> reportCfgs = cfg.GetAssignedReportTree();

            // We can only be a HostGroup in which case we can only have a Report
            // but not the other way around
            if (!(Branch is HostGroupTreeNode)) { return; }

            // Determine which children need to be removed
            List<BaseTreeNode> removedNodes = null;
            foreach (BaseTreeNode tn in Nodes) {
                ReportTreeNode reportTN = tn as ReportTreeNode;
                // A report child is dropped when ReportCfg.ListContains does not find its cfg in
                // the assigned list.
                if (reportTN != null && !ReportCfg.ListContains(reportCfgs, reportTN.Cfg)) {
                    if (removedNodes == null) { removedNodes = new List<BaseTreeNode>(); }
                    removedNodes.Add(reportTN);
                }
            }
            // Remove the children
            RemoveNodes(removedNodes);

            // Determine which children need to be added
            List<BaseTreeNode> newNodes = null;
            foreach (ReportCfg reportCfg in reportCfgs) {
                if (!ContainsRepresentative(reportCfg)) {
                    if (newNodes == null) { newNodes = new List<BaseTreeNode>(); }
                    // Each new ReportTreeNode receives this host node as its third argument.
                    newNodes.Add(new ReportTreeNode(mainForm, reportCfg, this));
                }
            }

            if (newNodes != null) {
                IOrderedEnumerable<BaseTreeNode> e = newNodes.OrderBy(i => i.Text);
                AddNodeRange(e.ToList<BaseTreeNode>());

                // Notify the service of changes to the ReportAssignmentsDat
                if (mainForm != null) {
                    IpcServerTreeNode.OnTreeNodeRangeAdded(newNodes);
                }
            }

            // Recursively synchronize pointer objects so that we are up to date with respect
            // to reflecting things like Report Group name changes
            foreach (BaseTreeNode tn in Nodes) {
                ReportTreeNode reportTN = tn as ReportTreeNode;
                if (reportTN != null) {
                    reportTN.SynchronizePointerObject();
                }
            }
        }

        /// <summary>
        /// Keeps the template-group children in step with HostTemplateGroupLinksDat. Each existing
        /// child is checked with IsAssigned for this host and removed when it is not assigned.
        /// GetAssignedTemplateGroups then supplies the groups that need a new node. Unlike reports,
        /// no pointer synchronization follows.
        /// </summary>
        private void RefreshTemplateGroupLinks() {
            // Determine which children need to be removed
            List<BaseTreeNode> removedNodes = null;
            foreach (BaseTreeNode tn in Nodes) {
                TemplateGroupTreeNode templateGroupTN = tn as TemplateGroupTreeNode;
                if (templateGroupTN != null) {
                    bool isAssigned = cfg.Dats.HostTemplateGroupLinksDat.IsAssigned(cfg, templateGroupTN.TemplateGroupCfg);
                    if (!isAssigned) {
                        if (removedNodes == null) { removedNodes = new List<BaseTreeNode>(); }
                        removedNodes.Add(templateGroupTN);
                    }
                }
            }
            RemoveNodes(removedNodes);

            // The list must hold only TemplateGroupCfg elements, because the foreach below casts
            // each one and any other type throws InvalidCastException.
            List<BaseGroupCfg> templateGroupCfgs = cfg.Dats.HostTemplateGroupLinksDat.GetAssignedTemplateGroups(cfg);

            // Determine which children need to be added
            List<BaseTreeNode> newNodes = null;
            foreach (TemplateGroupCfg templateGroupCfg in templateGroupCfgs) {
                if (!ContainsRepresentative(templateGroupCfg)) {
                    if (newNodes == null) { newNodes = new List<BaseTreeNode>(); }
                    newNodes.Add(new TemplateGroupTreeNode(mainForm, templateGroupCfg));
                }
            }

            if (newNodes != null) {
                IOrderedEnumerable<BaseTreeNode> e = newNodes.OrderBy(i => i.Text);
                AddNodeRange(e.ToList<BaseTreeNode>());

                // Notify the service of changes to the TemplateGroupLinksDat
                if (mainForm != null) {
                    IpcServerTreeNode.OnTreeNodeRangeAdded(newNodes);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as RefreshTemplateGroupLinks, checked against
        /// HostReportGroupLinksDat for report groups.
        /// </summary>
        private void RefreshReportGroupLinks() {
            // Determine which children need to be removed
            List<BaseTreeNode> removedNodes = null;
            foreach (BaseTreeNode tn in Nodes) {
                ReportGroupTreeNode reportGroupTN = tn as ReportGroupTreeNode;
                if (reportGroupTN != null) {
                    bool isAssigned = cfg.Dats.HostReportGroupLinksDat.IsAssigned(cfg, reportGroupTN.ReportGroupCfg);
                    if (!isAssigned) {
                        if (removedNodes == null) { removedNodes = new List<BaseTreeNode>(); }
                        removedNodes.Add(reportGroupTN);
                    }
                }
            }
            RemoveNodes(removedNodes);

            // The list must hold only ReportGroupCfg elements, for the same cast reason as the
            // template-group list.
            List<BaseGroupCfg> reportGroupCfgs = cfg.Dats.HostReportGroupLinksDat.GetAssignedReportGroups(cfg);

            // Determine which children need to be added
            List<BaseTreeNode> newNodes = null;
            foreach (ReportGroupCfg reportGroupCfg in reportGroupCfgs) {
                if (!ContainsRepresentative(reportGroupCfg)) {
                    if (newNodes == null) { newNodes = new List<BaseTreeNode>(); }
                    newNodes.Add(new ReportGroupTreeNode(mainForm, reportGroupCfg));
                }
            }

            if (newNodes != null) {
                IOrderedEnumerable<BaseTreeNode> e = newNodes.OrderBy(i => i.Text);
                AddNodeRange(e.ToList<BaseTreeNode>());

                // Notify the service of changes to the ReportGroupLinksDat
                if (mainForm != null) {
                    IpcServerTreeNode.OnTreeNodeRangeAdded(newNodes);
                }
            }
        }

        /// <summary>
        /// True only when the host is in two or more groups; zero or one group keeps the plain icon
        /// range.
        /// </summary>
        private bool IsLinked {
            get {
                return cfg.AssignedGroupCfgs.Count > 1;
            }
        }

        /// <summary>
        /// Sets the icon and tooltip from the host's enabled flags and lastKnownState. Without a
        /// main form, index 10 is set and nothing else happens. A disabled host shows index 8 with
        /// the enabled-state text. Otherwise the state is polled through IpcClient only when
        /// getState is true and the Id is positive, and it is then mapped to indices 8 to 14.
        /// Example: a polled Warning on a host in two groups gives 12 + 99 = 111.
        /// </summary>
        private void SetImage(bool getState) {
            // No UI
            if (mainForm == null) {
                SelectedImageIndex = ImageIndex = 10;
                return;
            }

            // Starts from the current index, which is kept when lastKnownState matches none of the
            // switch cases.
            int imageIndex = ImageIndex;

            string toolTipText = string.Empty;
            // A host counts as disabled when Enabled is false or Disabled is true; either flag
            // alone is enough.
            if (!cfg.EnableDisableCfg.Enabled || cfg.EnableDisableCfg.Disabled) {
                lastKnownState = MonitorStates.Disabled;
                imageIndex = 8;
                toolTipText = cfg.EnableDisableCfg.EnabledStateString;
            }
            else {
                // Clears a Disabled state left by an earlier call. A re-enabled host that is not
                // polled then shows OK rather than the disabled icon.
                if (lastKnownState == MonitorStates.Disabled) { lastKnownState = MonitorStates.OK; }
                // Hosts with Id 0 are not polled here. Without a poll the tooltip stays empty.
                if (getState && cfg.Id > 0) {
                    lastKnownState = dats.IpcClient.GetHostState(cfg, out toolTipText);
                }

                switch (lastKnownState) {
                    case MonitorStates.Disabled: imageIndex = 8; break;
                    case MonitorStates.Initialized: imageIndex = 9; break;
                    case MonitorStates.OK: imageIndex = 10; break;
                    case MonitorStates.Clear: imageIndex = 11; break;
                    case MonitorStates.Warning: imageIndex = 12; break;
                    case MonitorStates.Critical: imageIndex = 13; break;
                    case MonitorStates.Error: imageIndex = 14; break;
                }
            }

            // Is this host assigned to more than one group?
            if (IsLinked) {
                imageIndex += 99; // Add 99 to each value for no linked images  
            }

            SetImageAndToolTip(imageIndex, toolTipText);
        }

        /// <summary>
        /// Applies a state pushed from outside without any service call. Unlike SetImage,
        /// lastKnownState takes the pushed value even for a disabled host, while the icon still
        /// shows the disabled index 8. Otherwise the index comes from ImageIndexHelper and the
        /// tooltip from the pushed message. The linked offset is added as in SetImage.
        /// </summary>
        public void OnStateReceived(HostState hostState) {
            lastKnownState = hostState.MonitorState;

            int imageIndex = ImageIndex;

            // Is this Host disabled?
            String toolTipText = string.Empty;
            if (!cfg.EnableDisableCfg.Enabled || cfg.EnableDisableCfg.Disabled) {
                imageIndex = 8;
                toolTipText = cfg.EnableDisableCfg.EnabledStateString;
            }
            else {
                imageIndex = ImageIndexHelper.GetHostImageIndex(hostState.MonitorState);
                toolTipText = hostState.Message;
            }

            // Is this host assigned to more than one group?
            if (IsLinked) {
                imageIndex += 99; // Add 99 to each value for no linked images  
            }

            SetImageAndToolTip(imageIndex, toolTipText);
        }

        /// <summary>
        ///   Event handler for when a command link is clicked in the Bar object.
        /// </summary>
        /// <param name = "e">The event arguments.</param>
        public override bool CommandClick(BarCommandLinkEventArgs e) {
            // If the base class handled the request we are done
            if (base.CommandClick(e)) { return (true); }

            // Dispatches on the command's full name after the base class has had its turn. Paired
            // names, such as File.NewNewTemplate and File.NewTemplate, run the same action. Every
            // matched command returns true, including Edit.TemplateProperties, whose own result is
            // discarded. An unknown name returns false.
            switch (e.Command.FullName) {
                case "File.NewNewTemplate":
                case "File.NewTemplate":
                    NewTemplate();
                    return (true);
                case "Edit.HostProperties":
                    ViewProperties();
                    return (true);
                case "Edit.TemplateProperties":
                    ViewTemplateProperties();
                    return (true);
                case "Assign.TemplateToHosts":
                    AssignTemplate();
                    return (true);
                case "Edit.ClearAlert":
                    ClearAlert();
                    return (true);
                case "Edit.Enable":
                    Enable();
                    return (true);
                case "Edit.Disable":
                    Disable();
                    return (true);
                case "Edit.Copy":
                    Copy();
                    return (true);
                case "Edit.Paste":
                    Paste();
                    return (true);
                case "Edit.Unassign":
                    Unassign();
                    return (true);
                case "Edit.UnassignAll":
                    UnassignAll();
                    return (true);
                case "Edit.Delete":
                    Delete();
                    return (true);
                case "Logs.SaveLogsAs":
                    SaveLogsAs();
                    return (true);
                case "View.SummaryReport":
                    ViewSummaryReport();
                    return (true);
                case "View.Refresh":
                    // View.Refresh reuses RefreshState, which polls the host's state from the
                    // service.
                    RefreshState();
                    return (true);
                case "Explorer.TemporaryFilesReport":
                    TemporaryFilesReport();
                    return (true);
                case "View.MonitorDetail":
                    ViewMonitorDetail();
                    return (true);
                case "Tools.Execute":
                case "Tools.ExecuteAllMonitors":
                    ExecuteMonitors();
                    return (true);
                case "Tools.ExecuteV":
                case "Tools.ExecuteAllMonitorsV":
                    ExecuteMonitorsV();
                    return (true);
                case "Tools.RegistryExplorer":
                    RegistryExplorer();
                    return (true);
                case "Edit.CopyAssignmentsTo":
                    CopyAssignmentsTo();
                    return (true);
            }

            return (false);
        }

        /// <summary>
        /// Builds the context menu from where the node sits, and needs mainForm to be set. Parent
        /// decides the summary report, Unassign versus Delete, and Unassign All. Branch decides the
        /// monitor and execute entries and the assign submenu. Enable and Disable exclude each
        /// other, and Paste appears only when the clipboard holds a supported type. Registry
        /// Explorer and the temporary files report are added in every case.
        /// </summary>
        public override void ShowPopupMenu() {
            List<BarCommandLink> BarCommandLinks = new List<BarCommandLink>();

            if ((Parent is HostGroupTreeNode) || (Parent is TemplateGroupTreeNode)) {
                BarCommandLinks.Add(mainForm.GetBarButtonLink("View.SummaryReport"));
            }

            // Under a template-group branch the host also offers monitor detail and execution.
            // ExecuteMonitors limits the run to the enclosing template when there is one.
            if (Branch is TemplateGroupTreeNode) {
                BarCommandLinks.Add(mainForm.GetBarButtonLink("View.MonitorDetail"));
                if (ShowClearAlertCommand()) { BarCommandLinks.Add(mainForm.GetBarButtonLink("Edit.ClearAlert")); }
                BarCommandLinks.Add(mainForm.GetBarButtonLink("Edit.HostProperties"));
                BarCommandLinks.Add(mainForm.GetBarButtonLink("Tools.Execute"));
                BarCommandLinks.Add(mainForm.GetBarButtonLink("Tools.ExecuteV"));
            }
            else {
                if (ShowClearAlertCommand()) { BarCommandLinks.Add(mainForm.GetBarButtonLink("Edit.ClearAlert")); }
                BarCommandLinks.Add(mainForm.GetBarButtonLink("Edit.HostProperties"));
            }

            if (Branch is HostGroupTreeNode) {
                BarPopupButtonLink popupButtonLink = mainForm.GetBeginBarPopupButtonLink("Assign.Assign");
                popupButtonLink.CommandLinks.Add(mainForm.GetBarButtonLink("Assign.TemplateToHosts"));
                BarCommandLinks.Add(popupButtonLink);

                BarCommandLinks.Add(mainForm.GetBarButtonLink("Edit.CopyAssignmentsTo"));

                // Execute All is offered only when the host has at least one assigned template.
                if (cfg.GetAssignedTemplateTree().Count > 0) {
                    BarCommandLinks.Add(mainForm.GetBeginBarButtonLink("Tools.ExecuteAllMonitors"));
                    BarCommandLinks.Add(mainForm.GetBarButtonLink("Tools.ExecuteAllMonitorsV"));
                }

                BarCommandLinks.Add(mainForm.GetBeginBarButtonLink("File.NewTemplate"));
            }

            // Disable is offered only for a host that is Enabled and not Disabled, which is the
            // reverse of the test SetImage uses to draw the disabled icon.
            if ((cfg.EnableDisableCfg.Enabled) && (!cfg.EnableDisableCfg.Disabled)) {
                BarCommandLinks.Add(mainForm.GetBeginBarButtonLink("Edit.Disable"));
            }
            else {
                BarCommandLinks.Add(mainForm.GetBeginBarButtonLink("Edit.Enable"));
            }

            BarCommandLinks.Add(mainForm.GetBeginBarButtonLink("Edit.Copy"));
            if (ShowPasteCommand()) { BarCommandLinks.Add(mainForm.GetBarButtonLink("Edit.Paste")); }
            BarCommandLinks.Add(mainForm.GetBarButtonLink("Edit.Rename"));

            // Under a template, template group, report or report group parent, removal means
            // removing a link, so only Unassign is offered. Elsewhere Delete is offered, with Save
            // Logs As before it in the log branch and Unassign All under a host group.
            if ((Parent is TemplateGroupTreeNode) || (Parent is TemplateTreeNode) || (Parent is ReportGroupTreeNode) || (Parent is ReportTreeNode)) {
                BarCommandLinks.Add(mainForm.GetBarButtonLink("Edit.Unassign"));
            }
            else {
                if (Branch is LogRepositoriesTreeNode) {
                    BarCommandLinks.Add(mainForm.GetBarButtonLink("Logs.SaveLogsAs"));
                }

                if (Parent is HostGroupTreeNode) {
                    BarCommandLinks.Add(mainForm.GetBarButtonLink("Edit.UnassignAll"));
                }

                BarCommandLinks.Add(mainForm.GetBarButtonLink("Edit.Delete"));
            }

            BarCommandLinks.Add(mainForm.GetBeginBarButtonLink("Tools.RegistryExplorer"));
            BarCommandLinks.Add(mainForm.GetBarButtonLink("Explorer.TemporaryFilesReport"));

            mainForm.ShowPopup(BarCommandLinks);
        }

        /// <summary>
        /// True only for Error, Warning and Critical. Any other state, including OK, Clear and
        /// Disabled, hides Clear Alert.
        /// </summary>
        private bool ShowClearAlertCommand() {
            switch (this.lastKnownState) {
                case MonitorStates.Error:
                case MonitorStates.Warning:
                case MonitorStates.Critical:
                    return (true);
            }

            return (false);
        }

        /// <summary>
        /// Returns true when the clipboard holds any of the six listed configuration types. A null
        /// data object is replaced by an empty DataObject, whose GetData returns null, so the
        /// result is false. GetData with a Type looks the data up by the type's full name, which is
        /// the same key Copy writes with typeof(HostCfg).ToString().
        /// </summary>
        private bool ShowPasteCommand() {
            IDataObject dataObject = Clipboard.GetDataObject() ?? new DataObject();

            if (dataObject.GetData(typeof(HostCfg)) is HostCfg) { return (true); }
            if (dataObject.GetData(typeof(TemplateCfg)) is TemplateCfg) { return (true); }
            if (dataObject.GetData(typeof(HostTemplateContainer)) is HostTemplateContainer) { return (true); }
            if (dataObject.GetData(typeof(TemplateGroupCfg)) is TemplateGroupCfg) { return (true); }
            if (dataObject.GetData(typeof(ReportCfg)) is ReportCfg) { return (true); }
            if (dataObject.GetData(typeof(ReportGroupCfg)) is ReportGroupCfg) { return (true); }

            return (false);
        }

        /// <summary>
        /// Puts the host cfg on the clipboard under its type's full name, where ShowPasteCommand
        /// finds it.
        /// </summary>
        private void Copy() {
            Clipboard.SetData(typeof(HostCfg).ToString(), cfg);
        }

        private void Paste() {
            if (Clipboard.GetData(typeof(HostCfg).ToString()) is HostCfg) {
                return;
            }

            // Under a host group, the paste is first offered to dats.Paste with that group, and a
            // true result ends the method. Otherwise the template, template group, report and
            // report group checks follow in that order, and the first type found wins.
            HostGroupTreeNode hostGroupTN = Parent as HostGroupTreeNode;
            if (hostGroupTN != null) {
                if (dats.Paste(hostGroupTN.HostGroupCfg)) {
                    return;
                }
            }

            // The template is read through ClipboardHelper; the other kinds are read directly by
            // their type's full name.
            TemplateCfg templateCfg = ClipboardHelper.GetTemplateCfg();
            if (templateCfg != null) {
                // A template already assigned to this host throws before any link is added. The
                // message fills {1} with the template name and {0} with the host's long display.
                // The three checks below work the same way for their kinds.
                if (cfg.Dats.HostTemplateLinksDat.IsAssigned(cfg, templateCfg)) { throw new Exception(string.Format("The '{1}' template is already assigned to '{0}'.", cfg.LongDisplay, templateCfg.Name)); }
                HostTemplateLinksDat dat = new HostTemplateLinksDat(cfg.Dats.HostTemplateLinksDat);
                dat.AddItem(cfg, templateCfg, true);
                Expand();
                return;
            }

            TemplateGroupCfg templateGroupCfg = Clipboard.GetData(typeof(TemplateGroupCfg).ToString()) as TemplateGroupCfg;
            if (templateGroupCfg != null) {
                if (cfg.Dats.HostTemplateGroupLinksDat.IsAssigned(cfg, templateGroupCfg)) { throw new Exception(string.Format("The '{1}' template group is already assigned to '{0}'.", cfg.LongDisplay, templateGroupCfg.Name)); }
                HostTemplateGroupLinksDat dat = new HostTemplateGroupLinksDat(cfg.Dats.HostTemplateGroupLinksDat);
                dat.AddItem(cfg, templateGroupCfg, true);
                Expand();
                return;
            }

            ReportCfg reportCfg = Clipboard.GetData(typeof(ReportCfg).ToString()) as ReportCfg;
            if (reportCfg != null) {
                // Reports and report groups are added straight to the shared link objects.
                // Templates and template groups go through a new link object built from the shared
                // one, as in Link.
                if (cfg.Dats.HostReportLinksDat.IsAssigned(cfg, reportCfg)) { throw new Exception(string.Format("The '{1}' report is already assigned to '{0}'.", cfg.LongDisplay, reportCfg.Name)); }
                cfg.Dats.HostReportLinksDat.AddItem(cfg, reportCfg, true);
                Expand();
                return;
            }

            ReportGroupCfg reportGroupCfg = Clipboard.GetData(typeof(ReportGroupCfg).ToString()) as ReportGroupCfg;
            if (reportGroupCfg != null) {
                if (cfg.Dats.HostReportGroupLinksDat.IsAssigned(cfg, reportGroupCfg)) { throw new Exception(string.Format("The '{1}' report group is already assigned to '{0}'.", cfg.LongDisplay, reportGroupCfg.Name)); }
                cfg.Dats.HostReportGroupLinksDat.AddItem(cfg, reportGroupCfg, true);
                Expand();
                return;
            }
        }

        /// <summary>
        /// Collects the repositories behind this host's event-log and syslog children and opens
        /// SaveLogsAsForm with them. Event logs are grandchildren under the EventLogsTreeNode
        /// container, while a syslog is a direct child. Text-log children are not collected. A
        /// collapsed node is expanded through CBExpand before its children are read.
        /// </summary>
        private void SaveLogsAs() {
            // Build up a list of IEventLogCfgs
            List<IRepositoryEventLog> eventLogCfgs = new List<IRepositoryEventLog>();
            List<IRepositorySyslog> syslogCfgs = new List<IRepositorySyslog>();

            if (!Expanded) {
                this.CBExpand();
            }
            foreach (BaseTreeNode tn in this.Nodes) {
                if (tn is EventLogsTreeNode) {
                    foreach (BaseTreeNode el in tn.Nodes) {
                        EventLogTreeNode eventLogTN = el as EventLogTreeNode;
                        if (eventLogTN != null) {
                            // Each event-log node's RepositoryLogId is turned into a repository
                            // object by EventLogRepositoryFactory.
                            eventLogCfgs.Add(EventLogRepositoryFactory.Create(eventLogTN.RepositoryLogId));
                        }
                    }
                }

                SyslogTreeNode syslogTN = tn as SyslogTreeNode;
                if (syslogTN != null) {
                    syslogCfgs.Add(SyslogRepositoryFactory.Create(syslogTN.RepositorySyslogId));
                }
            }

            SaveLogsAsForm form = new SaveLogsAsForm(dats, eventLogCfgs, syslogCfgs, null);
            form.ShowDialog(this.TreeView);
        }

        /// <summary>
        /// Picks the action from the parent's type, checked in a fixed order where the first match
        /// wins. Under a host group, DeleteObjectHelper.DeleteHost is called with that group and
        /// this host. Under a template, template group, report or report group, only the link is
        /// removed, as in Unassign. Under a log repository the consolidated logs are deleted. Any
        /// other parent does nothing.
        /// </summary>
        private void Delete() {
            {
                // Each braced block keeps its locals to itself, so the same names can be declared
                // again in the next block.
                HostGroupTreeNode hostGroupTN = Parent as HostGroupTreeNode;
                if (hostGroupTN != null) {
                    DeleteObjectHelper deleteObjectHelper = new DeleteObjectHelper(cfg.Dats);
                    deleteObjectHelper.DeleteHost(hostGroupTN.HostGroupCfg, cfg);
                    return;
                }
            }

            {
                TemplateTreeNode templateTN = Parent as TemplateTreeNode;
                if (templateTN != null) {
                    DeleteObjectHelper deleteObjectHelper = new DeleteObjectHelper(cfg.Dats);
                    deleteObjectHelper.DeleteLink(templateTN.Cfg, cfg);
                    return;
                }
            }

            {
                TemplateGroupTreeNode templateGroupTN = Parent as TemplateGroupTreeNode;
                if (templateGroupTN != null) {
                    DeleteObjectHelper deleteObjectHelper = new DeleteObjectHelper(cfg.Dats);
                    deleteObjectHelper.DeleteLink(templateGroupTN.TemplateGroupCfg, cfg);
                    return;
                }
            }

            {
                ReportTreeNode reportTN = Parent as ReportTreeNode;
                if (reportTN != null) {
                    DeleteObjectHelper deleteObjectHelper = new DeleteObjectHelper(cfg.Dats);
                    deleteObjectHelper.DeleteLink(reportTN.Cfg, cfg);
                    return;
                }
            }

            {
                ReportGroupTreeNode reportGroupTN = Parent as ReportGroupTreeNode;
                if (reportGroupTN != null) {
                    DeleteObjectHelper deleteObjectHelper = new DeleteObjectHelper(cfg.Dats);
                    deleteObjectHelper.DeleteLink(reportGroupTN.ReportGroupCfg, cfg);
                    return;
                }
            }

            LogRepositoryTreeNode logRepositoryTN = Parent as LogRepositoryTreeNode;
            if (logRepositoryTN != null) {
                DeleteObjectHelper deleteObjectHelper = new DeleteObjectHelper(dats);
                // This is the only case that removes the node from the tree here, and only when
                // DeleteConsolidatedLogs returns true. The other cases leave the tree as it is.
                if (deleteObjectHelper.DeleteConsolidatedLogs(logRepositoryTN.Cfg, cfg)) {
                    Remove();
                }
                return;
            }
        }

        /// <summary>
        /// Removes the link between this host and the template, template group, report or report
        /// group it is shown under. Under any other parent, such as a host group, nothing happens.
        /// </summary>
        private void Unassign() {
            {
                TemplateTreeNode templateTN = Parent as TemplateTreeNode;
                if (templateTN != null) {
                    DeleteObjectHelper deleteObjectHelper = new DeleteObjectHelper(cfg.Dats);
                    deleteObjectHelper.DeleteLink(templateTN.Cfg, cfg);
                    return;
                }
            }

            {
                TemplateGroupTreeNode templateGroupTN = Parent as TemplateGroupTreeNode;
                if (templateGroupTN != null) {
                    DeleteObjectHelper deleteObjectHelper = new DeleteObjectHelper(cfg.Dats);
                    deleteObjectHelper.DeleteLink(templateGroupTN.TemplateGroupCfg, cfg);
                    return;
                }
            }

            {
                ReportTreeNode reportTN = Parent as ReportTreeNode;
                if (reportTN != null) {
                    DeleteObjectHelper deleteObjectHelper = new DeleteObjectHelper(cfg.Dats);
                    deleteObjectHelper.DeleteLink(reportTN.Cfg, cfg);
                    return;
                }
            }

            {
                ReportGroupTreeNode reportGroupTN = Parent as ReportGroupTreeNode;
                if (reportGroupTN != null) {
                    DeleteObjectHelper deleteObjectHelper = new DeleteObjectHelper(cfg.Dats);
                    deleteObjectHelper.DeleteLink(reportGroupTN.ReportGroupCfg, cfg);
                    return;
                }
            }
        }

        /// <summary>
        /// Acts only under a host group and only after a Yes answer. It then removes the host's
        /// direct report links and template links, both called with true.
        /// </summary>
        private void UnassignAll() {
            if (Parent is HostGroupTreeNode) {
                if (DialogResult.Yes == CBMessageBox.AskQuestion("Are you sure you want to unassign all directly assigned Templates and Reports?")) {
                    dats.HostReportLinksDat.RemoveHost(cfg, true);
                    dats.HostTemplateLinksDat.RemoveHost(cfg, true);
                }
            }
        }

        /// <summary>
        ///   Enables a Host.
        /// </summary>
        private void Enable() {
            // Works on a new HostCfg built from cfg, sets both flags so it passes the enabled test
            // in SetImage, and sends it through IpcClient.SetHost. This node's cfg is not changed
            // here.
            HostCfg newCfg = new HostCfg(dats, cfg, false);
            newCfg.EnableDisableCfg.Enabled = true;
            newCfg.EnableDisableCfg.Disabled = false;

            dats.IpcClient.SetHost(newCfg);
        }

        /// <summary>
        ///   Disables a host.
        /// </summary>
        private void Disable() {
            // Only Disabled is set. The one-item list goes to EnableDisableCfgForm, shown modal
            // over the tree, and this method sends nothing to the service itself.
            HostCfg newCfg = new HostCfg(dats, cfg, false);
            newCfg.EnableDisableCfg.Disabled = true;

            List<HostCfg> listToDisable = new List<HostCfg>();
            listToDisable.Add(newCfg);
            new EnableDisableCfgForm(dats, listToDisable).ShowDialog(TreeView);
        }

        /// <summary>
        ///   Assigns a template to the selected host.
        /// </summary>
        private void AssignTemplate() {
            // Links every template picked in SelectTemplatesForm to this host, passing false for
            // each one and calling Save once at the end. A cancelled dialog changes nothing.
            SelectTemplatesForm stf = new SelectTemplatesForm(dats);
            if (DialogResult.OK == stf.ShowDialog(TreeView)) {
                HostTemplateLinksDat dat = new HostTemplateLinksDat(cfg.Dats.HostTemplateLinksDat);
                foreach (TemplateCfg templateCfg in stf.Values) {
                    dat.AddItem(cfg, templateCfg, false);
                }
                dat.Save();
                this.Expand();
            }
        }

        private void ClearAlert() {
            // Relies on the order of MonitorStates, so any state ordered below Warning throws. The
            // check reads cfg.MonitorState, while the menu entry depends on lastKnownState, so the
            // two can disagree. Zero is passed as the second ClearAlert argument.
            if (cfg.MonitorState < MonitorStates.Warning) { throw (new Exception(string.Format(Lib.Properties.Resources.STR_ALERT_STATE_NOT_SET, cfg))); }
            dats.IpcClient.ClearAlert(cfg.Id, 0);
        }

        /// <summary>
        /// Copies this host's template, template-group, report and report-group links to the host
        /// chosen in SelectHostForm2. It then adds each of this host's groups to the destination's
        /// group assignments and sends the destination through SetHost. The finally block restores
        /// the default cursor on every exit, including a cancelled dialog and an exception.
        /// </summary>
        private void CopyAssignmentsTo() {
            try {
                SelectHostForm2 shf = new SelectHostForm2(dats);
                if (DialogResult.OK == shf.ShowDialog()) {
                    MainFormHelper.IMainForm.SetWaitCursor();
                    HostCfg destinationCfg = shf.Value;
                    // In each copy call the destination comes first and this host second.
                    dats.HostTemplateLinksDat.CopyTemplates(destinationCfg, cfg, true);
                    dats.HostTemplateGroupLinksDat.CopyGroups(destinationCfg, cfg, true);
                    dats.HostReportLinksDat.CopyReports(destinationCfg, cfg, true);
                    dats.HostReportGroupLinksDat.CopyGroups(destinationCfg, cfg, true);
                    foreach (BaseGroupCfg groupCfg in cfg.AssignedGroupCfgs) {
                        destinationCfg.GroupAssignmentsCfg.AddGroup(groupCfg.Id);
                    }
                    dats.IpcClient.SetHost(destinationCfg);
                }
            } finally {
                MainFormHelper.IMainForm.SetDefaultCursor();
            }
        }

        /// <summary>
        /// Inside a template's subtree, only the pair of this host and the nearest enclosing
        /// template is executed. Elsewhere IpcClient.ExecuteMonitors is called with the host alone.
        /// </summary>
        private void ExecuteMonitors() {
            TemplateTreeNode ttn = ParentTemplateTreeNode;
            if (ttn != null) {
                HostTemplateContainer ci = new HostTemplateContainer(cfg, ttn.Cfg);
                dats.IpcClient.Execute(ci);
            }
            else {
                dats.IpcClient.ExecuteMonitors(cfg);
            }
        }

        /// <summary>
        /// Makes the same choice as ExecuteMonitors, but runs it through a MonitorBackgroundWorker
        /// watched in a modal FunctionObserverForm owned by the application's main form.
        /// </summary>
        private void ExecuteMonitorsV() {
            MonitorBackgroundWorker mbw = null;
            TemplateTreeNode ttn = ParentTemplateTreeNode;
            if (ttn != null) {
                mbw = new MonitorBackgroundWorker(cfg, ttn.Cfg);
            }

            if (mbw == null) {
                mbw = new MonitorBackgroundWorker(cfg);
            }

            FunctionObserverForm feo = new FunctionObserverForm(mbw);
            feo.ShowDialog(MainFormHelper.IMainForm.ApplicationMainForm);
        }

        /// <summary>
        /// Opens one registry explorer document per host Id, with the key built from the Id: Id 12
        /// gives "HostRegistry12". GetDocumentView is asked first, and a new view is added and
        /// initialized only when none exists.
        /// </summary>
        private void RegistryExplorer() {
            // Check to see if a registry view is already open for this host
            string key = string.Format("HostRegistry{0}", cfg.Id);
            RegistryExplorerDocumentViewCtrl view = MainFormHelper.IMainForm.GetDocumentView(key, true) as RegistryExplorerDocumentViewCtrl;

            // If not we create one
            if (view == null) {
                view = new RegistryExplorerDocumentViewCtrl();
                // The document title is the HostCfg's string form followed by \Registry Explorer.
                // The view is added to the main form before Initialize receives the host.
                MainFormHelper.IMainForm.AddDocumentView(key, string.Format("{0}\\Registry Explorer", cfg), Properties.Resources.registry, view, true);
                view.Initialize(cfg);
            }
        }

        /// <summary>
        /// Runs TempFilesImpl in BackgroundStatusForm and shows the report only when that dialog
        /// returns Yes. The same filesImpl object is then handed to TempFilesReportForm.
        /// </summary>
        private void TemporaryFilesReport() {
            TempFilesImpl filesImpl = new TempFilesImpl(cfg);
            BackgroundStatusForm bsf = new BackgroundStatusForm(filesImpl);
            if (DialogResult.Yes == bsf.ShowDialog(TreeView)) {
                TempFilesReportForm tempFilesReportForm = new TempFilesReportForm(cfg, filesImpl);
                tempFilesReportForm.ShowDialog(TreeView);
            }
        }

        /// <summary>
        ///   Creates a new template.
        /// </summary>
        public void NewTemplate() {
            // Select the template type. First into def then cfg
            SelectTemplateTypeForm selectTemplateTypeForm = new SelectTemplateTypeForm(dats);
            // Nothing is created unless the template type dialog returns OK.
            if (DialogResult.OK == selectTemplateTypeForm.ShowDialog()) {
                TemplateCfg newCfg = null;
                TemplateCfgDocumentViewCtrl documentViewCtrl = new TemplateCfgDocumentViewCtrl();

                // Create the def and cfg
                TemplateTypes type = selectTemplateTypeForm.Def.Type;
                // An Http template comes from SelectUrlForm, and a cancel there ends the method
                // before any document opens. Other types get a new TemplateCfg whose base cfg is
                // created by TemplateFactory. Its name is "New {Name} Template" for the chosen
                // type's Name, passed through TemplatesDat.GetNextAvailableName, and it is
                // assigned this host.
                if (type == TemplateTypes.Http) {
                    SelectUrlForm selectUrlForm = new SelectUrlForm(dats);
                    if (DialogResult.OK != selectUrlForm.ShowDialog()) { return; }
                    newCfg = selectUrlForm.Value;
                }
                else {
                    newCfg = new TemplateCfg(dats);
                    TemplateFactory.CreateBaseCfg(selectTemplateTypeForm.Def.Type, newCfg);
                    newCfg.Name = dats.TemplatesDat.GetNextAvailableName(string.Format("New {0} Template", selectTemplateTypeForm.Def.Name));
                    newCfg.AssignHost(cfg);
                }

                // Show the document
                MainFormHelper.IMainForm.AddDocumentView(newCfg.PropertiesDocumentViewKey, newCfg.Name, Properties.Resources.template, documentViewCtrl);
                // The view is registered under the template's properties key first and then
                // initialized with the new cfg.
                documentViewCtrl.Initialize(newCfg.Dats, newCfg);

                this.Expand();
            }
        }

        /// <summary>
        /// Opens the modal host properties form and returns true whatever the dialog result.
        /// </summary>
        public override bool ViewProperties() {
            HostsCfgForm hostsCfgForm = new HostsCfgForm(cfg.Dats, cfg);
            hostsCfgForm.ShowDialog();
            return (true);
        }

        /// <summary>
        /// Builds a summary report in memory: a ReportCfg with a SummaryReportCfg base, named from
        /// the host, so a host named web01 gives "web01 Summary Report". It is assigned to this
        /// host and shown through ReportFactory.ViewReport. Nothing is added to a report dat here.
        /// </summary>
        private void ViewSummaryReport() {
            ReportCfg reportCfg = new ReportCfg(dats);
            reportCfg.BaseCfg = new SummaryReportCfg(reportCfg);
            reportCfg.Name = string.Format("{0} Summary Report", cfg.Name);
            reportCfg.AssignHost(cfg);
            ReportFactory.ViewReport(reportCfg);
        }

        /// <summary>
        /// Does nothing unless some ancestor of the host is a template node.
        /// </summary>
        private void ViewMonitorDetail() {
            TemplateTreeNode ttn = ParentTemplateTreeNode;
            if (ttn != null) {
                TemplateFactory.ViewMonitorDetail(cfg, ttn.Cfg);
            }
        }

        /// <summary>
        /// Opens the nearest enclosing template's properties, or returns false when there is none.
        /// </summary>
        private bool ViewTemplateProperties() {
            TemplateTreeNode ttn = ParentTemplateTreeNode;
            if (ttn != null) {
                ttn.Cfg.ViewProperties();
                return (true);
            }

            return (false);
        }

        /// <summary>
        /// The nearest TemplateTreeNode among the ancestors, starting at the direct parent, or null
        /// when no ancestor is one.
        /// </summary>
        private TemplateTreeNode ParentTemplateTreeNode {
            get {
                return (GetParentTemplateTreeNode(Parent));
            }
        }

        /// <summary>
        /// Walks upward recursively: returns tn itself when it is a template node, otherwise tries
        /// tn.Parent, and returns null once the root is passed.
        /// </summary>
        private TemplateTreeNode GetParentTemplateTreeNode(TreeNode tn) {
            if (tn is TemplateTreeNode) {
                return ((TemplateTreeNode)tn);
            }

            if (tn.Parent != null) {
                TemplateTreeNode ttn = GetParentTemplateTreeNode(tn.Parent);
                if (ttn != null) { return (ttn); }
            }

            return (null);
        }
        #endregion
    }
}
