/*
 * Represents one host group in the server manager tree and carries out what the user does to it:
 * dragging nodes onto it, copy and paste, context-menu commands, and rebuilding its child nodes.
 * Drag and paste either send a changed host or Dat through dats.IpcClient, or add or move a link
 * in one of the host group link Dats, and most of these paths then call Expand. The Refresh
 * methods share one pattern: drop child nodes whose link no longer exists in cfg.Dats, add nodes
 * for linked items not yet shown (sorted by Text), and report the added nodes to
 * IpcServerTreeNode.OnTreeNodeRangeAdded. RefreshChildren runs them in a fixed order.
 * ShowPopupMenu chooses commands by Branch, Parent and clipboard contents, and CommandClick
 * dispatches on the chosen command's full name. The lastKnownState field is recomputed from
 * descendant host nodes each time the menu decides whether to offer Clear Alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ActiproSoftware.UIStudio.Bar;

using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.TreeNodes
{
    /// <summary>
    /// A group node whose objects are hosts; the overrides below supply the base class with the
    /// host Dats, node types and toolbar name.
    /// </summary>
    public class HostGroupTreeNode:
        BaseGroupTreeNode
        , INameTreeNode
        , IDropDownTreeViewCtrlItem
    {
        #region Fields...

        /// <summary>
        /// Set only by the three-argument constructor and null otherwise. RefreshGroups hands its
        /// DataProviderCfg to each new subgroup node, so subgroups built there get a
        /// RepositoryGroupId of their own.
        /// </summary>
        public RepositoryGroupId RepositoryGroupId;
        /// <summary>
        /// Worst monitor state found among descendant host nodes. UpdateMonitorState resets it to
        /// OK before each walk, and ShowClearAlertCommand reads it.
        /// </summary>
        MonitorStates lastKnownState = MonitorStates.OK;
        #endregion

        #region HostGroupTreeNode Constructors...
        public HostGroupTreeNode(
            IMainForm mainForm
            , HostGroupCfg cfg)
            : base(mainForm, cfg)
        {
            // Image 7 of the tree's image list is shown whether or not the node is selected.
            SelectedImageIndex = ImageIndex = 7;
        }

        /// <summary>
        /// Chains to the two-argument constructor first, so the image index is set before
        /// RepositoryGroupId is built from the data provider and the group config.
        /// </summary>
        public HostGroupTreeNode(
            IMainForm mainForm
            , HostGroupCfg cfg
            , DataProviderCfg dpCfg)
            : this(mainForm, cfg)
        {
            RepositoryGroupId = new RepositoryGroupId(dpCfg, cfg);
        }
        #endregion

        #region Abstracts...
        /// <summary>
        /// Base-class factory for subgroup nodes. The cast throws InvalidCastException for any
        /// config other than HostGroupCfg, and this path never passes a DataProviderCfg, so the new
        /// node's RepositoryGroupId stays null.
        /// </summary>
        protected override BaseGroupTreeNode 
            CreateObjectGroupTreeNode(
            IMainForm mainForm
            , BaseGroupCfg groupCfg)
        {
            return new HostGroupTreeNode(mainForm, (HostGroupCfg)groupCfg);
        }

        /// <summary>
        /// Builds a new host node from the source host node's Cfg, with this group as its group
        /// node. The cast throws if sourceTN is not a HostTreeNode.
        /// </summary>
        protected override BaseTreeNode CreateObjectTreeNode(IMainForm mainForm, BaseTreeNode sourceTN)
        {
            return new HostTreeNode(mainForm, ((HostTreeNode)sourceTN).Cfg, this);
        }

        /// <summary>
        /// Wraps a host config in a host node under this group; the cast throws for any other
        /// BasePkIdCfg.
        /// </summary>
        protected override BaseTreeNode CreateObjectTreeNode(IMainForm mainForm, BasePkIdCfg cfg)
        {
            return new HostTreeNode(mainForm, (HostCfg)cfg, this);
        }

        /// <summary>
        /// The next four properties tell the base class which group Dat, assignment Dat, toolbar
        /// command and child node type belong to host groups.
        /// </summary>
        protected override BaseGroupsDat GroupsDat { get { return cfg.Dats.HostGroupsDat; } }
        protected override BaseGroupAssignmentsDat ObjectDat { get { return cfg.Dats.HostsDat; } }
        protected override string NewObjectToolbarName { get { return "File.NewHost"; } }
        protected override Type ObjectTreeNodeType { get { return typeof(HostTreeNode); } }

        /// <summary>
        /// Returns this class itself, so host groups nest inside host groups.
        /// </summary>
        protected override Type ParentObjectTreeNodeType 
        { 
            get { return typeof(HostGroupTreeNode); } 
        }

        /// <summary>
        /// Decides whether Paste appears in the popup menu. A null clipboard object is replaced
        /// with an empty DataObject, so every check below returns false instead of throwing. Only
        /// the six types tested here turn the command on. A copied HostGroupCfg alone does not, and
        /// Paste rejects that case anyway.
        /// </summary>
        protected override bool ShowPasteCommand
        {
            get 
            {
                System.Windows.Forms.IDataObject data = System.Windows.Forms.Clipboard.GetDataObject() ?? new System.Windows.Forms.DataObject(); 
                if ((data.GetData(
                    typeof(HostCfg))) is HostCfg)
                {
                    return true;
                }

                if ((data.GetData(
                    typeof(TemplateCfg))) is TemplateCfg)
                {
                    return true;
                }

                if ((data.GetData(
                    typeof(HostTemplateContainer))) is HostTemplateContainer)
                {
                    return true;
                }

                if ((data.GetData(
                    typeof(TemplateGroupCfg))) is TemplateGroupCfg)
                {
                    return true;
                }
                
                if ((data.GetData(
                    typeof(ReportCfg))) is ReportCfg)
                {
                    return true;
                }
                
                if ((data.GetData(
                    typeof(ReportGroupCfg))) is ReportGroupCfg)
                {
                    return true;
                }
                
                // Nothing on the clipboard matches one of the six types.
                return false;
            }
        }
        #endregion

        #region HostGroupCfg (Cfg)
        /// <summary>
        /// Typed view of the base cfg. The as-cast yields null only if cfg is not a HostGroupCfg,
        /// which both constructors rule out.
        /// </summary>
        public HostGroupCfg HostGroupCfg { get { return cfg as HostGroupCfg; } }

        #endregion

        /// <summary>
        /// Collects the hosts from GetAssignedHostTree and edits them together in a modal
        /// HostsCfgForm. It throws when the list is empty and returns true whatever the dialog
        /// result.
        /// </summary>
        public override bool ViewProperties()
        {
            List<HostCfg> cfgs = this.HostGroupCfg.GetAssignedHostTree();

            if (cfgs.Count <= 0)
            {
                throw new Exception("Sorry there are no hosts assigned to this host group.");
            }

            HostsCfgForm form = new HostsCfgForm(cfg.Dats, this.HostGroupCfg, cfgs);
            form.ShowDialog();

            return true;
        }

        #region Link/Move Methods...
        /// <summary>
        /// Handles a node dropped as a link. If the source comes from another Dats (a different
        /// Dats.Id), only host nodes are accepted and anything else throws. Within the same Dats,
        /// each type test below runs in turn with no early return. A matching source adds a host
        /// assignment or a template, template-group, report or report-group link to this group.
        /// </summary>
        public override void Link(BaseTreeNode srcTN)
        {
            // The Dats Ids differ, so the source belongs to another client's data and cannot be
            // linked by reference.
            if(srcTN.Dats.Id != this.dats.Id)
            {
                HostTreeNode htn = srcTN as HostTreeNode;
                if (htn != null)
                {
                    // A new HostCfg is built for this Dats from the foreign host, with the third
                    // argument true. MoveGroup is then called with group Id 0 (UInt32.MinValue)
                    // and this group's Id before the result is sent to this client.
                    HostCfg cfg = new HostCfg(this.dats, htn.Cfg, true);
                    cfg.GroupAssignmentsCfg.MoveGroup(UInt32.MinValue, this.cfg.Id);
                    dats.IpcClient.SetHost(cfg);
                    Expand();
                    return;
                }
                else
                {
                    throw new Exception(Properties.Resources.POPUP_UNABLE_TO_LINK_BETWEEN_IPC);
                }

            }

            // Same-Dats host: a copy of the host gains this group as an extra assignment.
            HostTreeNode hTN = srcTN as HostTreeNode;
            if(hTN != null)
            {
                HostCfg cfg = new HostCfg(this.dats, hTN.Cfg);
                // A source host with Id 0 is sent once before the group is added, then sent again
                // below with the assignment.
                if (hTN.Cfg.Id == UInt32.MinValue)
                {
                    this.dats.IpcClient.SetHost(cfg);
                }

                cfg.GroupAssignmentsCfg.AddGroup(GroupId);
                this.dats.IpcClient.SetHost(cfg);
                Expand();
            }

            // The template link is added on a new HostGroupTemplateLinksDat built from the current
            // one, with the third argument true.
            TemplateTreeNode tTN = srcTN as TemplateTreeNode;
            if(tTN != null)
            {
                new HostGroupTemplateLinksDat(dats.HostGroupTemplateLinksDat)
                    .AddItem(HostGroupCfg, tTN.Cfg, true);
                Expand();
            }

            TemplateGroupTreeNode tgTN = srcTN as TemplateGroupTreeNode;
            if (tgTN != null)
            {
                new HostGroupTemplateGroupLinksDat(
                    dats.HostGroupTemplateGroupLinksDat)
                    .AddItem(HostGroupCfg, tgTN.TemplateGroupCfg, true);
                Expand();
            }
            
            ReportTreeNode rTN = srcTN as ReportTreeNode;
            if(rTN != null)
            {
                // Report links are added directly on cfg.Dats.HostGroupReportLinksDat, not on a
                // new Dat object as for templates.
                cfg.Dats.HostGroupReportLinksDat.AddItem(HostGroupCfg, rTN.Cfg, true);

                // A closed node is expanded. An open node keeps its children and instead calls
                // RefreshState on each of them.
                if (!Expanded)
                {
                    Expand();
                }
                else
                {
                    foreach (BaseTreeNode node in Nodes)
                    {
                        node.RefreshState();
                    }
                }
            }
            
            ReportGroupTreeNode rgTN = srcTN as ReportGroupTreeNode;
            if (rgTN != null)
            {
                cfg.Dats.HostGroupReportGroupLinksDat.AddItem(
                    HostGroupCfg, rgTN.ReportGroupCfg, true);
                Expand();
            }
        }

        /// <summary>
        /// Handles a node dropped as a move. A move within the same Dats changes where the source
        /// belongs: a host swaps its group assignment, a host group gets a new ParentId, and
        /// template or report links are moved from the source's old host group to this one. Across
        /// Dats, only hosts can be moved and other nodes throw.
        /// </summary>
        public override void Move(BaseTreeNode srcTN)
        {

            // When IsTreeNodeParent(srcTN) holds, nothing is moved.
            if (IsTreeNodeParent(srcTN))
            {
                return;
            }

            if (srcTN.Dats.Id != dats.Id)
            {
                HostTreeNode htn = srcTN as HostTreeNode;
                if (htn != null)
                {
                    // Unlike Link, the foreign host is copied with the two-argument constructor.
                    // MoveGroup then receives group Id 0 and this group's Id.
                    HostCfg cfg = new HostCfg(this.dats, htn.Cfg);
                    cfg.GroupAssignmentsCfg.MoveGroup(UInt32.MinValue, this.cfg.Id);
                    dats.IpcClient.SetHost(cfg);
                    Expand();
                }
                else
                {
                    throw new Exception(Properties.Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
                }
                return;
            }

            // The group the source was dragged from, or null when its parent is not a host group.
            // It is passed to the Move* calls as the old owner of the link.
            HostGroupTreeNode hgTNParent = srcTN.Parent as HostGroupTreeNode;
            HostGroupCfg parentCfg = null;
            if (hgTNParent != null) { parentCfg = hgTNParent.HostGroupCfg; }

            HostTreeNode hTN = srcTN as HostTreeNode;
            if(hTN != null)
            {
                HostCfg cfg = new HostCfg(this.dats, hTN.Cfg);
                // The single-argument MoveGroup receives only this group's Id, unlike the
                // two-argument call used for foreign hosts.
                cfg.GroupAssignmentsCfg.MoveGroup(this.cfg.Id);
                dats.IpcClient.SetHost(cfg);
                Expand();                
            }
                        
            HostGroupTreeNode hgTN = srcTN as HostGroupTreeNode;
            if (hgTN != null)
            {
                // A copy of the host group Dat is changed and then sent whole with SetDat.
                HostGroupsDat hgDat = 
                    new HostGroupsDat(this.cfg.Dats.HostGroupsDat);
                HostGroupCfg cfg =
                    (HostGroupCfg)hgDat.GetItem(hgTN.Cfg.Id);
                // When the dragged group's Id is missing from the copied Dat, nothing is changed
                // or sent.
                if(cfg != null)
                {
                    cfg.ParentId = GroupId;

                    // IsDirty stays false when the new ParentId equals the old one, for example
                    // when a group is dropped on its current parent, so nothing is sent then.
                    if (cfg.IsDirty)
                    {
                        dats.IpcClient.SetDat(hgDat);
                        Expand();
                    }
                }
                return;
            }

            TemplateTreeNode tTN = srcTN as TemplateTreeNode;
            if(tTN != null)
            {
                new HostGroupTemplateLinksDat(dats.HostGroupTemplateLinksDat)
                    .MoveTemplate(parentCfg, HostGroupCfg, tTN.Cfg);

                Expand();
                return;
            }

            TemplateGroupTreeNode tgTN = srcTN as TemplateGroupTreeNode;
            if (tgTN != null)
            {
                new HostGroupTemplateGroupLinksDat(
                    dats.HostGroupTemplateGroupLinksDat)
                    .MoveTemplateGroup(parentCfg, HostGroupCfg, tgTN.TemplateGroupCfg);
                Expand();
                return;
            }

            ReportTreeNode rTN = srcTN as ReportTreeNode;
            if (rTN != null)
            {
                cfg.Dats.HostGroupReportLinksDat.MoveReport(
                    parentCfg, HostGroupCfg, rTN.Cfg);

                Expand();
                return;
            }
            
            ReportGroupTreeNode rgTN = srcTN as ReportGroupTreeNode;
            if (rgTN != null)
            {
                cfg.Dats.HostGroupReportGroupLinksDat.MoveReportGroup(
                    parentCfg, HostGroupCfg, rgTN.ReportGroupCfg);

                Expand();
                return;
            }
        }
        #endregion      
    
        #region Refresh...
        /// <summary>
        /// Under a log repository, that repository's host logs are refreshed first, because
        /// RefreshHostLinks filters hosts by ltn.ContainsHost. Only host nodes are rebuilt here.
        /// Groups and links are left as they are.
        /// </summary>
        public override void RefreshState()
        {
            LogRepositoryTreeNode ltn =
                GetParent(typeof(LogRepositoryTreeNode)) as LogRepositoryTreeNode;
            if (ltn != null)
            {
                ltn.RefreshHostLogs();
            }

            RefreshHostLinks();
        }

        /// <summary>
        /// Full rebuild: base synchronisation, then subgroups, then hosts. Template and report link
        /// nodes are added only when Branch is a HostGroupTreeNode. Under any other branch, only
        /// groups and hosts are shown.
        /// </summary>
        public override void RefreshChildren()
        {
            SynchronizeChildren();
            RefreshGroups();
            RefreshHostLinks();

            if (!(Branch is HostGroupTreeNode)) { return; }

            RefreshTemplateGroupLinks();
            RefreshTemplateLinks();
            RefreshReportGroupLinks();
            RefreshReportLinks();
        }

        /// <summary>
        /// Removes subgroup nodes whose ParentId no longer equals this group's Id, for example
        /// after a move, then adds nodes for children listed in HostGroupsDat that are not yet
        /// represented. When nothing matches, the lists stay null and RemoveNodes receives null.
        /// </summary>
        private void RefreshGroups()
        {
            List<BaseTreeNode> removeNodes = null;
            foreach (BaseTreeNode node in Nodes)
            {                
                HostGroupTreeNode htn = node as HostGroupTreeNode;
                if (htn != null && htn.Cfg.ParentId != cfg.Id)
                {
                    if (removeNodes == null) { removeNodes = new List<BaseTreeNode>(); }

                    removeNodes.Add(htn);
                }
            }
            RemoveNodes(removeNodes);

            List<BaseGroupCfg> groups = cfg.Dats.HostGroupsDat.GetChildren(cfg.Id);
            List<BaseTreeNode> addNodes = null;

            // The foreach casts each BaseGroupCfg to HostGroupCfg, and throws if GetChildren
            // returns any other group type.
            foreach (HostGroupCfg group in groups)
            {                                
                if (!ContainsRepresentative(group))
                {
                    if (addNodes == null)
                    {
                        addNodes = new List<BaseTreeNode>(); 
                    }
                    // Subgroups inherit this node's data provider when it has one, so a group tree
                    // opened under a repository keeps its RepositoryGroupId down its levels.
                    if (this.RepositoryGroupId == null)
                    {
                        addNodes.Add(new HostGroupTreeNode(mainForm, group));
                    }
                    else
                    {
                        addNodes.Add(new HostGroupTreeNode(mainForm, group, this.RepositoryGroupId.DataProviderCfg)); 
                    }
                }
            }

            if (addNodes != null)
            {
                // Only the new batch is sorted by Text. For example, new groups "Web" and "App"
                // are added as App, Web, and nodes already present are not resorted.
                var btns =
                    from btn in addNodes
                    orderby btn.Text
                    select btn;

                AddNodeRange(btns.ToList<BaseTreeNode>());
                if (mainForm != null)
                {
                    // Called only when mainForm is set. It receives the unsorted list holding the
                    // same nodes.
                    IpcServerTreeNode.OnTreeNodeRangeAdded(addNodes);
                }
            }
        }

        /// <summary>
        /// Removes host nodes whose assignments no longer include their parent group's Id. Under a
        /// log repository, it also removes hosts the repository does not contain. It then adds
        /// nodes for unrepresented hosts of this group (with the same repository filter) and pushes
        /// current host states from the server into the host nodes.
        /// </summary>
        private void RefreshHostLinks()
        {
            List<BaseTreeNode> removeNodes = null;
            foreach (BaseTreeNode node in Nodes)
            {                
                HostTreeNode htn = node as HostTreeNode;
                if (htn != null)
                {
                    // The node being checked is a child of this group, so its parent is cast to
                    // BaseGroupTreeNode and that group's Id is checked against the host's
                    // assignments.
                    if (!htn.Cfg.GroupAssignmentsCfg.IsLinkedToGroup(
                        ((BaseGroupTreeNode)htn.Parent).Cfg.Id))
                    {
                        if (removeNodes == null) { removeNodes = new List<BaseTreeNode>(); }

                        removeNodes.Add(htn);
                    }
                }

            }
            // With no log repository above this node, ltn is null and no repository filter
            // applies, either in removal or in addition below.
            LogRepositoryTreeNode ltn =
                GetParent(typeof(LogRepositoryTreeNode)) as LogRepositoryTreeNode;
            if (ltn != null)
            {
                foreach (BaseTreeNode node in Nodes)
                {
                    HostTreeNode htn = node as HostTreeNode;
                    if (htn != null && 
                        !ltn.ContainsHost(htn.Cfg.Host))
                    {
                        if (removeNodes == null) { removeNodes = new List<BaseTreeNode>(); }
                        removeNodes.Add(htn);
                    }
                }
            }            
            RemoveNodes(removeNodes);

            
            // Hosts are read from HostsDat for this group's Id. This list also decides below
            // whether states are fetched.
            List<HostCfg> cfgs = cfg.Dats.HostsDat.GetHostGroupItems(cfg.Id);
            List<BaseTreeNode> addNodes = null;

            foreach (HostCfg hCfg in cfgs)
            {
                // Example: under a repository that contains host A but not host B, only A gets a
                // node, even when both are assigned to the group.
                if (ltn == null || ltn.ContainsHost(hCfg.Host))
                {
                    if (!ContainsRepresentative(hCfg))
                    {
                        if (addNodes == null) { addNodes = new List<BaseTreeNode>(); }
                        addNodes.Add(new HostTreeNode(mainForm, hCfg, this));
                    }
                }
            }
            if (addNodes != null)
            {
                var btns =
                    from btn in addNodes
                    orderby btn.Text
                    select btn;

                AddNodeRange(btns.ToList<BaseTreeNode>());
                if (mainForm != null)
                {
                    IpcServerTreeNode.OnTreeNodeRangeAdded(addNodes);
                }
            }

            // States are requested only with a main form and at least one assigned host. Each host
            // node receives the first HostState whose HostId equals its Id. Hosts without a
            // matching state are left unchanged.
            if (mainForm != null && cfgs.Count > 0)
            {
                List<HostState> hostStates = dats.IpcClient.GetHostStates(HostGroupCfg);
                foreach (System.Windows.Forms.TreeNode node in Nodes)
                {
                    HostTreeNode htn = node as HostTreeNode;
                    if (htn == null) { continue; }

                    foreach (HostState hostState in hostStates)
                    {
                        if (hostState.HostId == htn.Cfg.Id)
                        {
                            htn.OnStateReceived(hostState);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drops template nodes whose link to this group is gone, then adds sorted nodes for linked
        /// templates not yet shown. The same remove-then-add pattern is used for template groups,
        /// reports and report groups below.
        /// </summary>
        private void RefreshTemplateLinks()
        {
            List<BaseTreeNode> removeNodes = null;
            foreach (BaseTreeNode node in Nodes)
            {
                TemplateTreeNode ttn = node as TemplateTreeNode;

                if (ttn != null &&
                    !cfg.Dats.HostGroupTemplateLinksDat.IsAssigned(HostGroupCfg, ttn.Cfg))
                {
                    if (removeNodes == null) { removeNodes = new List<BaseTreeNode>(); }

                    removeNodes.Add(ttn);
                }

            }
            RemoveNodes(removeNodes);

            List<TemplateCfg> cfgs =
                cfg.Dats.HostGroupTemplateLinksDat.GetAssignedTemplates(HostGroupCfg);
            List<BaseTreeNode> addNodes = null;
            foreach (TemplateCfg lCfg in cfgs)
            {
                if (!ContainsRepresentative(lCfg))
                {
                    if (addNodes == null) { addNodes = new List<BaseTreeNode>(); }
                    addNodes.Add(new TemplateTreeNode(mainForm, lCfg, this));
                }
            }

            if (addNodes != null)
            {
                var btns =
                    from btn in addNodes
                    orderby btn.Text
                    select btn;

                AddNodeRange(btns.ToList<BaseTreeNode>());
                if (mainForm != null)
                {
                    IpcServerTreeNode.OnTreeNodeRangeAdded(addNodes);
                }
            }
        }

        /// <summary>
        /// Same pattern as RefreshTemplateLinks, for template groups linked to this host group.
        /// </summary>
        private void RefreshTemplateGroupLinks()
        {
            List<BaseTreeNode> removeNodes = null;
            foreach (BaseTreeNode node in Nodes)
            {
                TemplateGroupTreeNode tgtn = node as TemplateGroupTreeNode;

                if (tgtn != null &&
                    !cfg.Dats.HostGroupTemplateGroupLinksDat.IsAssigned(HostGroupCfg, tgtn.TemplateGroupCfg))
                {
                    if (removeNodes == null) { removeNodes = new List<BaseTreeNode>(); }

                    removeNodes.Add(tgtn);
                }

            }
            RemoveNodes(removeNodes);

            List<BaseGroupCfg> cfgs =
                cfg.Dats.HostGroupTemplateGroupLinksDat.GetAssignedTemplateGroups(HostGroupCfg);
            List<BaseTreeNode> addNodes = null;
            foreach (BaseGroupCfg gCfg in cfgs)
            {
                if (!ContainsRepresentative(gCfg))
                {
                    if (addNodes == null) { addNodes = new List<BaseTreeNode>(); }
                    // The cast throws if the link Dat returns a group config other than
                    // TemplateGroupCfg.
                    addNodes.Add(new TemplateGroupTreeNode(mainForm, (TemplateGroupCfg)gCfg));
                }
            }

            if (addNodes != null)
            {
                var btns =
                    from btn in addNodes
                    orderby btn.Text
                    select btn;

                AddNodeRange(btns.ToList<BaseTreeNode>());
                if (mainForm != null)
                {
                    IpcServerTreeNode.OnTreeNodeRangeAdded(addNodes);
                }
            }
        }

        /// <summary>
        /// Same pattern as RefreshTemplateLinks, for reports linked to this host group.
        /// </summary>
        private void RefreshReportLinks()
        {
            List<BaseTreeNode> removeNodes = null;
            foreach (BaseTreeNode node in Nodes)
            {
                ReportTreeNode ltn = node as ReportTreeNode;

                if (ltn != null &&
                    !cfg.Dats.HostGroupReportLinksDat.IsAssigned(HostGroupCfg, ltn.Cfg))
                {
                    if(removeNodes == null){ removeNodes = new List<BaseTreeNode>(); }

                    removeNodes.Add(ltn);
                }
                
            }
            RemoveNodes(removeNodes);

            List<ReportCfg> cfgs =
                cfg.Dats.HostGroupReportLinksDat.GetAssignedReports(HostGroupCfg);
            List<BaseTreeNode> addNodes = null;
            foreach (ReportCfg lCfg in cfgs)
            {
                if (!ContainsRepresentative(lCfg))
                {
                    if (addNodes == null) { addNodes = new List<BaseTreeNode>(); }
                    addNodes.Add(new ReportTreeNode(mainForm, lCfg, this));
                }
            }

            if (addNodes != null)
            {
                var btns =
                    from btn in addNodes
                    orderby btn.Text
                    select btn;

                AddNodeRange(btns.ToList<BaseTreeNode>());
                if (mainForm != null)
                {
                    IpcServerTreeNode.OnTreeNodeRangeAdded(addNodes);
                }
            }
        }

        /// <summary>
        /// Same pattern as RefreshTemplateLinks, for report groups linked to this host group.
        /// </summary>
        private void RefreshReportGroupLinks()
        {
            List<BaseTreeNode> removeNodes = null;
            foreach (BaseTreeNode node in Nodes)
            {
                ReportGroupTreeNode rgtn = node as ReportGroupTreeNode;

                if (rgtn != null &&
                    !cfg.Dats.HostGroupReportGroupLinksDat.IsAssigned(HostGroupCfg, rgtn.ReportGroupCfg))
                {
                    if (removeNodes == null) { removeNodes = new List<BaseTreeNode>(); }

                    removeNodes.Add(rgtn);
                }

            }
            RemoveNodes(removeNodes);

            List<BaseGroupCfg> cfgs =
                cfg.Dats.HostGroupReportGroupLinksDat.GetAssignedReportGroups(HostGroupCfg);
            List<BaseTreeNode> addNodes = null;
            // The foreach casts each BaseGroupCfg to ReportGroupCfg.
            foreach (ReportGroupCfg gCfg in cfgs)
            {
                if (!ContainsRepresentative(gCfg))
                {
                    if (addNodes == null) { addNodes = new List<BaseTreeNode>(); }
                    addNodes.Add(new ReportGroupTreeNode(mainForm, gCfg));
                }
            }

            if (addNodes != null)
            {
                var btns =
                    from btn in addNodes
                    orderby btn.Text
                    select btn;

                AddNodeRange(btns.ToList<BaseTreeNode>());
                if (mainForm != null)
                {
                    IpcServerTreeNode.OnTreeNodeRangeAdded(addNodes);
                }
            }
        }        
        #endregion

        /// <summary>
        /// The base class gets the first chance. Only commands it did not handle are matched here.
        /// Unknown names return false so the caller can pass them on. Exceptions from the handlers,
        /// such as ViewProperties on an empty group, propagate to the caller.
        /// </summary>
        public override bool CommandClick(BarCommandLinkEventArgs e)
        {
            if (base.CommandClick(e)) { return true; }
            
            switch (e.Command.FullName)
            {
                case "Edit.HostProperties":
                    ViewProperties();
                    return true;
                case "Edit.Enable":
                    Enable();
                    return true;
                case "Edit.Disable":
                    Disable();
                    return true;
                case "Edit.Copy":
                    Copy();
                    return true;
                case "Edit.Paste":
                    Paste();
                    return true;
                case "Edit.Unassign":
                    Unassign();
                    return true;
                case "Edit.Delete":
                    Delete();
                    return true;
                case "Edit.ClearAlert":
                    ClearAlert();
                    return true;
                case "View.SummaryReport":
                    ViewSummaryReport();
                    return true;
                case "View.Refresh":
                    RefreshState();
                    return true;
                case "Assign.TemplateToHosts":
                    AssignTemplate();
                    return true;
                case "Assign.HostToHostGroup":
                    AssignHost();
                    return true;
                case "Assign.Group":
                    AssignGroup();
                    return true;
                case "Tools.ExecuteAllMonitors":
                    ExecuteAllMonitors();
                    return true;
                case "Tools.ExecuteAllMonitorsV":
                    ExecuteAllMonitorsV();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Builds the context menu in the order View, Edit, Assign and Tools, File, enable/disable,
        /// then Copy, Paste, Rename and Delete or Unassign. No menu is shown under a log repository
        /// branch.
        /// </summary>
        public override void ShowPopupMenu()
        {
            if(Branch is LogRepositoriesTreeNode)
            {
                return;
            }

            List<BarCommandLink> links = new List<BarCommandLink>();

            // -- View --
            links.Add(mainForm.GetBarButtonLink("View.SummaryReport"));

            // -- Edit --
            if (Branch is HostGroupTreeNode)
            {
                // Walks the whole subtree of host nodes each time the menu opens, to decide
                // whether Clear Alert is offered.
                if (ShowClearAlertCommand())
                {
                    links.Add(mainForm.GetBarButtonLink("Edit.ClearAlert"));
                }
                links.Add(mainForm.GetBarButtonLink("Edit.HostProperties"));
            }
            else
            {
                // Outside a host group branch, the generic Edit.Properties command is offered
                // instead of the host properties and Clear Alert commands.
                links.Add(mainForm.GetBarButtonLink("Edit.Properties"));
            }

            // -- Assign --
            if (Branch is HostGroupTreeNode)
            {
                links.Add(mainForm.GetBeginBarPopupButtonLink("Assign.AssignToHosts"));

                // -- Tools --
                if (HostGroupCfg.ContainsMonitors())
                {
                    links.Add(mainForm.GetBeginBarButtonLink("Tools.ExecuteAllMonitors"));
                    links.Add(mainForm.GetBarButtonLink("Tools.ExecuteAllMonitorsV"));
                }
            }

            // -- File --
            links.Add(mainForm.GetBeginBarButtonLink("File.NewHost"));
            links.Add(mainForm.GetBarButtonLink("File.NewTemplate"));
            links.Add(mainForm.GetBarButtonLink("File.NewGroup"));

            links.AddRange(GetEnableDisableBarButtons());
            
            // -- Edit --
            links.Add(mainForm.GetBeginBarButtonLink("Edit.Copy"));

            // Reads the clipboard now, so Paste reflects what was copied most recently.
            if (ShowPasteCommand)
            {
                links.Add(mainForm.GetBarButtonLink("Edit.Paste"));
            }

            // Nodes of type ComputersTreeNode get neither Rename nor Delete.
            if(!(this is ComputersTreeNode))
            {
                links.Add(mainForm.GetBarButtonLink("Edit.Rename"));
            }

            // A host group shown under a template or report node is a link, so Unassign is offered
            // instead of Delete.
            if (Parent is TemplateGroupTreeNode ||
                Parent is TemplateTreeNode || Parent is ReportGroupTreeNode ||
                Parent is ReportTreeNode)
            {
                links.Add(mainForm.GetBarButtonLink("Edit.Unassign"));
            }
            else if (!(this is ComputersTreeNode))
            {
                links.Add(mainForm.GetBarButtonLink("Edit.Delete"));
            }

            mainForm.ShowPopup(links);
        }

        /// <summary>
        /// Offers Disable if any assigned host counts as enabled (Enabled set and Disabled clear),
        /// and Enable if any host does not. The loop stops once both are found. Example: hosts
        /// [enabled, disabled] give [Disable, Enable], and Disable starts the menu group. No hosts
        /// give an empty list.
        /// </summary>
        List<BarCommandLink> GetEnableDisableBarButtons()
        {
            BarCommandLink disableLink = null;
            BarCommandLink enableLink = null;
            List<BarCommandLink> links = new List<BarCommandLink>();
            
            // The loop variable cfg hides the field cfg inside this loop.
            foreach (HostCfg cfg in HostGroupCfg.GetAssignedHostTree())
            {
                if (cfg.EnableDisableCfg.Enabled && !cfg.EnableDisableCfg.Disabled)
                {
                    if (disableLink == null)
                    {
                        disableLink = mainForm.GetBarButtonLink("Edit.Disable");
                    }
                }                    
                else if (enableLink == null)
                {
                    enableLink = mainForm.GetBarButtonLink("Edit.Enable");
                }

                if (disableLink != null && enableLink != null)
                {
                    break;
                }
            }

            if (disableLink != null)
            {
                links.Add(disableLink);
            }

            if (enableLink != null)
            {
                links.Add(enableLink);
            }

            if (links.Count > 0) { links[0].BeginAGroup = true; }

            return links;
        }

        /// <summary>
        /// Asks the server to clear alerts for this group's Id; the tree is not refreshed here.
        /// </summary>
        private void ClearAlert()
        {
            dats.IpcClient.ClearHostGroupAlerts(cfg.Id);
        }

        /// <summary>
        /// Stores the config under the type's name string, the same format Paste reads back.
        /// </summary>
        protected override void Copy()
        {
            System.Windows.Forms.Clipboard.SetData(typeof(HostGroupCfg).ToString(), cfg);
        }

        /// <summary>
        /// The group with Id 0 cannot be deleted under a host group branch. Otherwise the action
        /// depends on Parent. Under a host group, the group itself is deleted. Under a template,
        /// template group, report or report group node, only that link is deleted. Under any other
        /// parent, nothing happens.
        /// </summary>
        protected override void Delete()
        {
            if(Branch is HostGroupTreeNode && cfg.Id == 0)
            {
                throw new Exception(string.Format(
                    "The '{0}' node cannot be deleted.", Text));
            }

            if (Parent is HostGroupTreeNode)
            {
                new DeleteObjectHelper(cfg.Dats)
                    .DeleteGroup(HostGroupCfg);
            }

            TemplateTreeNode htn = Parent as TemplateTreeNode;
            if (htn != null)
            {
                new DeleteObjectHelper(cfg.Dats)
                    .DeleteLink(htn.Cfg, HostGroupCfg);
            }

            TemplateGroupTreeNode gtn = Parent as TemplateGroupTreeNode;
            if (gtn != null)
            {
                new DeleteObjectHelper(cfg.Dats)
                    .DeleteLink(gtn.TemplateGroupCfg, HostGroupCfg);
            }

            ReportTreeNode trtn = Parent as ReportTreeNode;
            if (trtn != null)
            {
                new DeleteObjectHelper(cfg.Dats)
                    .DeleteLink(trtn.Cfg, HostGroupCfg);
            }

            ReportGroupTreeNode rgtn = Parent as ReportGroupTreeNode;
            if (rgtn != null)
            {
                new DeleteObjectHelper(cfg.Dats)
                    .DeleteLink(rgtn.ReportGroupCfg, HostGroupCfg);
            }
        }

        /// <summary>
        /// Removes only the link to the parent template, template group, report or report group.
        /// Under any other parent, nothing happens.
        /// </summary>
        private void Unassign()
        {
            TemplateTreeNode htn = Parent as TemplateTreeNode;
            if (htn != null)
            {
                new DeleteObjectHelper(cfg.Dats)
                    .DeleteLink(htn.Cfg, HostGroupCfg);
            }
            
            TemplateGroupTreeNode gtn = Parent as TemplateGroupTreeNode;
            if (gtn != null)
            {
                new DeleteObjectHelper(cfg.Dats)
                    .DeleteLink(gtn.TemplateGroupCfg, HostGroupCfg);
            }
            
            ReportTreeNode trtn = Parent as ReportTreeNode;
            if (trtn != null)
            {
                new DeleteObjectHelper(cfg.Dats)
                    .DeleteLink(trtn.Cfg, HostGroupCfg);
            }
            
            ReportGroupTreeNode rgtn = Parent as ReportGroupTreeNode;
            if (rgtn != null)
            {
                new DeleteObjectHelper(cfg.Dats)
                    .DeleteLink(rgtn.ReportGroupCfg, HostGroupCfg);
            }
        }

        /// <summary>
        /// dats.Paste gets the first attempt, and success ends with Expand. Otherwise the clipboard
        /// is tested in a fixed order: host group (refused), host, template, template group,
        /// report, report group. The first match is handled and returns. Each branch refuses
        /// configs whose IpcServerCfgId differs from this client's Id, and refuses items already
        /// assigned to the group.
        /// </summary>
        protected override void Paste()
        {
            if (dats.Paste(HostGroupCfg))
            {
                Expand();
                return;                
            }
            
            HostGroupCfg hostHostGroupCfg = 
                System.Windows.Forms.Clipboard.GetData(
                typeof(HostGroupCfg).ToString()) as HostGroupCfg;
            // A host group cannot be pasted into another host group; it throws with the resource
            // message.
            if (hostHostGroupCfg != null)
            {
                throw new Exception(Properties.Resources.POPUP_UNABLE_PASTE_GROUP_OF_SAME_TYPE);
            }

            HostCfg hostCfg = 
                System.Windows.Forms.Clipboard.GetData(
                typeof(HostCfg).ToString()) as HostCfg;
            if (hostCfg != null)
            {
                if (hostCfg.IpcServerCfgId != dats.IpcClient.Id)
                {
                    throw new Exception(Properties.Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
                }

                // The clipboard may hand back a copy as it was at Copy time (Mono deserializes it,
                // without its Dats); the host this client holds is the one changed and sent.
                hostCfg = dats.HostsDat.GetItem(hostCfg.Id) ?? hostCfg;
                // In the message, {0} is the group name and {1} the host's LongDisplay. For
                // example, host "srv1" and group "Web" give "'srv1' is already assigned to the
                // 'Web' group."
                if (hostCfg.GroupAssignmentsCfg.IsLinkedToGroup(cfg.Id))
                {
                    throw new Exception(string.Format(
                        "'{1}' is already assigned to the '{0}' group.", 
                        cfg.Name, hostCfg.LongDisplay));
                }

                // The host is changed in place and sent only if adding the group changed it.
                hostCfg.GroupAssignmentsCfg.AddGroup(cfg.Id);
                if (hostCfg.IsDirty)
                {
                    dats.IpcClient.SetHost(hostCfg);
                    Expand();
                }
                return;
            }

            // Templates are read through ClipboardHelper, unlike the other types, which are read
            // from the clipboard by type name.
            TemplateCfg templateCfg = ClipboardHelper.GetTemplateCfg();
            if (templateCfg != null)
            {
                if (templateCfg.IpcServerCfgId != dats.IpcClient.Id)
                {
                    throw new Exception(Properties.Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
                }

                if (cfg.Dats.HostGroupTemplateLinksDat.IsAssigned(
                    HostGroupCfg, templateCfg))
                {
                    throw new Exception(string.Format(
                        "The '{1}' template is already assigned to the '{0}' group.", 
                        cfg.Name, templateCfg.Name));
                }

                // Adds the link on a new link Dat built from the current one, then expands.
                new HostGroupTemplateLinksDat(dats.HostGroupTemplateLinksDat)
                    .AddItem(HostGroupCfg, templateCfg, true);
                Expand();
                return;
            }

            TemplateGroupCfg templateGroupCfg =
                System.Windows.Forms.Clipboard.GetData(
                typeof(TemplateGroupCfg).ToString()) as TemplateGroupCfg;
            if (templateGroupCfg != null)
            {
                if (templateGroupCfg.IpcServerCfgId != dats.IpcClient.Id)
                {
                    throw new Exception(Properties.Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
                }

                if (cfg.Dats.HostGroupTemplateGroupLinksDat.IsAssigned(
                    HostGroupCfg, templateGroupCfg))
                {
                    throw new Exception(string.Format(
                        "The '{1}' template group is already assigned to the '{0}' host group.", 
                        cfg.Name, templateGroupCfg.Name));
                }

                new HostGroupTemplateGroupLinksDat(cfg.Dats.HostGroupTemplateGroupLinksDat)
                    .AddItem(HostGroupCfg, templateGroupCfg, true);
                Expand();
                return;
            }
            
            ReportCfg reportCfg =
                System.Windows.Forms.Clipboard.GetData(
                typeof(ReportCfg).ToString()) as ReportCfg;
            if (reportCfg != null)
            {
                if (reportCfg.IpcServerCfgId != dats.IpcClient.Id)
                {
                    throw new Exception(Properties.Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
                }

                if (cfg.Dats.HostGroupReportLinksDat.IsAssigned(
                    HostGroupCfg, reportCfg))
                {
                    throw new Exception(string.Format(
                        "The '{1}' report is already assigned to the '{0}' group.", 
                        cfg.Name, reportCfg.Name));
                }

                // Report links are added on the Dats' own link Dat, and no Expand follows.
                cfg.Dats.HostGroupReportLinksDat.AddItem(HostGroupCfg, reportCfg, true);
                return;
            }

            ReportGroupCfg reportGroupCfg =
                System.Windows.Forms.Clipboard.GetData(
                typeof(ReportGroupCfg).ToString()) as ReportGroupCfg;
            if (reportGroupCfg != null)
            {
                if (reportGroupCfg.IpcServerCfgId != dats.IpcClient.Id)
                {
                    throw new Exception(Properties.Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
                }

                if (cfg.Dats.HostGroupReportGroupLinksDat.IsAssigned(
                    HostGroupCfg, reportGroupCfg))
                {
                    throw new Exception(string.Format(
                        "The '{1}' report group is already assigned to the '{0}' host group.", 
                        cfg.Name, reportGroupCfg.Name));
                }

                // As with reports, the link goes on the Dats' own Dat and no Expand follows.
                cfg.Dats.HostGroupReportGroupLinksDat.AddItem(HostGroupCfg, reportGroupCfg, true);
                return;
            }
        }

        /// <summary>
        /// Throws when the group has no hosts. Otherwise it copies every assigned host (third
        /// argument false), marks each copy Enabled and not Disabled, and sends them all in one
        /// SetHosts call.
        /// </summary>
        private void Enable()
        {
            List<HostCfg> hostCfgs = HostGroupCfg.GetAssignedHostTree();

            if (hostCfgs.Count <= 0)
            {
                throw new Exception("Sorry there are no hosts assigned to this group.");
            }

            List<HostCfg> cfgs = new List<HostCfg>();
            foreach (HostCfg hostCfg in hostCfgs)
            {
                HostCfg cfg = new HostCfg(dats, hostCfg, false);
                cfg.EnableDisableCfg.Enabled = true;
                cfg.EnableDisableCfg.Disabled = false;
                cfgs.Add(cfg);
            }

            dats.IpcClient.SetHosts(cfgs);
        }

        /// <summary>
        /// Throws when the group has no hosts. Otherwise it marks copies of all assigned hosts
        /// Disabled and hands them to a modal EnableDisableCfgForm. Unlike Enable, nothing is sent
        /// here; whether the change is sent depends on that form.
        /// </summary>
        private void Disable()
        {
            List<HostCfg> hostCfgs = HostGroupCfg.GetAssignedHostTree();

            if (hostCfgs.Count <= 0)
            {
                throw new Exception("Sorry there are no hosts assigned to this group.");
            }

            List<HostCfg> cfgs = new List<HostCfg>();
            foreach (HostCfg hostCfg in hostCfgs)
            {
                HostCfg cfg = new HostCfg(dats, hostCfg, false);
                cfg.EnableDisableCfg.Disabled = true;
                cfgs.Add(cfg);
            }

            EnableDisableCfgForm form = new EnableDisableCfgForm(dats, cfgs);
            form.ShowDialog(TreeView);
        }

        #region Assign...

        /// <summary>
        /// After OK, every selected template is added with the third argument false, then Save runs
        /// once on the whole link Dat before Expand.
        /// </summary>
        private void AssignTemplate()
        {
            SelectTemplatesForm selectForm = new SelectTemplatesForm(dats);
            if (System.Windows.Forms.DialogResult.OK == selectForm.ShowDialog(TreeView))
            {
                HostGroupTemplateLinksDat linksDat = 
                    new HostGroupTemplateLinksDat(cfg.Dats.HostGroupTemplateLinksDat);
                foreach (TemplateCfg templateCfg in selectForm.Values)
                {
                    linksDat.AddItem(HostGroupCfg, templateCfg, false);
                }
                linksDat.Save();
                Expand();
            }
        }

        /// <summary>
        /// Two dialogs in sequence. The hosts are chosen first, then assigned through
        /// AssignHostsToGroupForm, and the node expands only when both return OK.
        /// </summary>
        private void AssignHost()
        {
            SelectHostsForm selectForm = new SelectHostsForm(dats);
            if (System.Windows.Forms.DialogResult.OK == selectForm.ShowDialog(TreeView))
            {
                AssignHostsToGroupForm form =
                    new AssignHostsToGroupForm(
                    dats, selectForm.Values, HostGroupCfg);

                if (System.Windows.Forms.DialogResult.OK == form.ShowDialog(TreeView))
                {
                    Expand();
                }
            }
        }

        /// <summary>
        /// The modal form works on this group's config. No Expand or refresh follows here.
        /// </summary>
        private void AssignGroup()
        {
            AssignGroupToGroupForm form = 
                new AssignGroupToGroupForm(dats, HostGroupCfg);
            form.ShowDialog();
        }
        #endregion

        #region ViewSummaryReport...
        /// <summary>
        /// Builds a summary report for this group and shows it through ReportFactory. For example,
        /// a group named "Web" gives a report named "Web Summary Report".
        /// </summary>
        private void ViewSummaryReport()
        {
            ReportCfg reportCfg = new ReportCfg(dats);
            reportCfg.BaseCfg = new SummaryReportCfg(reportCfg);
            reportCfg.Name = string.Format("{0} Summary Report", cfg.Name);
            reportCfg.AssignHostGroup(HostGroupCfg);
            ReportFactory.ViewReport(reportCfg);
        }
        #endregion

        #region Tools...

        /// <summary>
        /// Asks the server through the IPC client to run the group's monitors and returns without
        /// waiting for any window.
        /// </summary>
        private void ExecuteAllMonitors()
        {
            dats.IpcClient.ExecuteMonitors(HostGroupCfg);
        }

        /// <summary>
        /// Runs the monitors through a MonitorBackgroundWorker shown in a modal
        /// FunctionObserverForm owned by the application main form.
        /// </summary>
        private void ExecuteAllMonitorsV()
        {
            FunctionObserverForm form =
                new FunctionObserverForm(
                    new MonitorBackgroundWorker(HostGroupCfg));

            form.ShowDialog(MainFormHelper.IMainForm.ApplicationMainForm);
        }
        #endregion

        /// <summary>
        /// Clear Alert is offered when the worst state found ranks above Warning in MonitorStates.
        /// For example, hosts at OK and Warning give false, and any host ranked higher gives true.
        /// </summary>
        bool ShowClearAlertCommand()
        {
            UpdateMonitorState();
            return (lastKnownState > MonitorStates.Warning);
        }

        void UpdateMonitorState()
        {
            // Resetting to OK first keeps the worst state of an earlier walk from sticking after
            // the hosts recover.
            lastKnownState = MonitorStates.OK;
            UpdateMonitorState(Nodes);
        }

        /// <summary>
        /// Depth-first walk. A host node counts with its own LastKnownState and is not descended
        /// into. Every other child is cast to BaseTreeNode and its children are walked, so hosts
        /// under subgroups and link nodes count too. The cast throws for a child that is not a
        /// BaseTreeNode.
        /// </summary>
        void UpdateMonitorState(System.Windows.Forms.TreeNodeCollection nodes)
        {
            foreach(var btn in nodes)
            {
                HostTreeNode htn = btn as HostTreeNode;
                if(htn != null)
                {
                    if(htn.LastKnownState > lastKnownState)
                    {
                        lastKnownState = htn.LastKnownState;
                    }
                    continue;
                }

                UpdateMonitorState(((BaseTreeNode) btn).Nodes);
            }
        }
    }
}
