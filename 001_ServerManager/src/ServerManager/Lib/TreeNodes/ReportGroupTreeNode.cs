/*
 * Shows a report group in the server tree and keeps its children in step with the data: subgroups,
 * the reports assigned to it, and, when the node's Branch is a ReportGroupTreeNode, the hosts and
 * host groups linked to it. Each Refresh method does two passes. It first removes child nodes
 * whose link no longer exists, then adds nodes for links not yet shown, sorted by text, and
 * reports them to IpcServerTreeNode. Changes come from the context menu through CommandClick, from
 * drag and drop through Link and Move, and from the clipboard through Copy and Paste. Enable,
 * Disable and AssignHost act on every report in the group's report tree or on hosts picked in a
 * dialog. Each action writes through the stores in dats and then usually calls Expand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Cfgs;
using ActiproSoftware.UIStudio.Bar;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.TreeNodes
{
    public class ReportGroupTreeNode : BaseGroupTreeNode, INameTreeNode, IDropDownTreeViewCtrlItem
    {
        #region Constructors

        public ReportGroupTreeNode(IMainForm mainForm, ReportGroupCfg cfg)
            : base(mainForm, cfg)
        {
            SelectedImageIndex = ImageIndex = 22;
        }

        protected override BaseTreeNode CreateObjectTreeNode(IMainForm mainForm, BaseTreeNode sourceTN)
        {
            // The report node gets this group node as its owner; sourceTN must be a ReportTreeNode
            // or the cast throws.
            return new ReportTreeNode(mainForm, ((ReportTreeNode)sourceTN).Cfg, this);
        }

        protected override BaseTreeNode CreateObjectTreeNode(IMainForm mainForm, BasePkIdCfg cfg)
        {
            return new ReportTreeNode(mainForm, (ReportCfg)cfg, this);
        }

        protected override BaseGroupTreeNode CreateObjectGroupTreeNode(IMainForm mainForm, BaseGroupCfg groupCfg)
        {
            return new ReportGroupTreeNode(mainForm, (ReportGroupCfg)groupCfg);
        }

        #endregion Constructors

        #region Child Record Property and Method Overrides

        protected override BaseGroupsDat GroupsDat
        {
            get { return cfg.Dats.ReportGroupsDat; }
        }

        protected override BaseGroupAssignmentsDat ObjectDat
        {
            get { return cfg.Dats.ReportsDat; }
        }

        protected override string NewObjectToolbarName
        {
            get { return "File.NewReport"; }
        }

        protected override Type ObjectTreeNodeType
        {
            get { return typeof(ReportTreeNode); }
        }

        protected override Type ParentObjectTreeNodeType
        {
            get { return typeof(ReportGroupTreeNode); }
        }

        /// <summary>
        /// Paste is offered when the clipboard holds a host, a host group or a report, the same
        /// three kinds Paste accepts; a null data object is replaced by an empty one so every check
        /// returns false.
        /// </summary>
        protected override bool ShowPasteCommand
        {
            get
            {
                IDataObject dataObject = Clipboard.GetDataObject() ?? new DataObject();
                if (dataObject.GetData(typeof(HostCfg)) is HostCfg)
                    return true;
                if (dataObject.GetData(typeof(HostGroupCfg)) is HostGroupCfg)
                    return true;
                if (dataObject.GetData(typeof(ReportCfg)) is ReportCfg)
                    return true;
                return false;
            }
        }

        #endregion Child Record Property and Method Overrides

        #region Command, Pop-Up and Drag/Drop Methods

        /// <summary>
        /// The base class sees each command first, and only unhandled commands reach the switch;
        /// false means no handler took the command.
        /// </summary>
        public override bool CommandClick(BarCommandLinkEventArgs e)
        {
            if (base.CommandClick(e))
                return true;
            switch (e.Command.FullName)
            {
                case "Edit.Enable":
                    Enable();
                    return true;
                case "Edit.Disable":
                    Disable();
                    return true;
                case "Edit.AssignHostToReport":
                    AssignHost();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Assign-host appears only under a report-group branch. The enable and disable links
        /// appear only when the group's reports need them. Copy always opens a new separator group.
        /// Rename and delete are left out for ReportsTreeNode.
        /// </summary>
        public override void ShowPopupMenu()
        {
            List<BarCommandLink> barCommandLinkList = new List<BarCommandLink>();
            barCommandLinkList.Add(mainForm.GetBarButtonLink("File.NewReport"));
            barCommandLinkList.Add(mainForm.GetBarButtonLink("File.NewGroup"));
            if (Branch is ReportGroupTreeNode)
                barCommandLinkList.Add(mainForm.GetBarButtonLink("Edit.AssignHostToReport"));
            barCommandLinkList.AddRange(GetEnableDisableBarButtons());
            BarCommandLink barButtonLink = mainForm.GetBarButtonLink("Edit.Copy");
            barButtonLink.BeginAGroup = true;
            barCommandLinkList.Add(barButtonLink);
            if (ShowPasteCommand)
                barCommandLinkList.Add(mainForm.GetBarButtonLink("Edit.Paste"));
            if (!(this is ReportsTreeNode))
            {
                barCommandLinkList.Add(mainForm.GetBarButtonLink("Edit.Rename"));
                barCommandLinkList.Add(mainForm.GetBarButtonLink("Edit.Delete"));
            }
            mainForm.ShowPopup(barCommandLinkList);
        }

        /// <summary>
        /// A report counts as active only when Enabled is true and Disabled is false; any other
        /// pair offers Enable. For reports [active, inactive], the loop takes Disable on the first
        /// and Enable on the second, then stops, since both are found. An empty report tree returns
        /// an empty list, so no separator is added.
        /// </summary>
        private List<BarCommandLink> GetEnableDisableBarButtons()
        {
            BarCommandLink disableLink = null;
            BarCommandLink enableLink = null;
            List<BarCommandLink> barCommandLinkList = new List<BarCommandLink>();
            foreach (ReportCfg reportCfg in ReportGroupCfg.GetAssignedReportTree())
            {
                if (reportCfg.EnableDisableCfg.Enabled && !reportCfg.EnableDisableCfg.Disabled)
                {
                    if (disableLink == null)
                        disableLink = mainForm.GetBarButtonLink("Edit.Disable");
                }
                else if (enableLink == null)
                    enableLink = mainForm.GetBarButtonLink("Edit.Enable");
                if (disableLink != null && enableLink != null)
                    break;
            }
            if (disableLink != null)
                barCommandLinkList.Add(disableLink);
            if (enableLink != null)
                barCommandLinkList.Add(enableLink);
            if (barCommandLinkList.Count > 0)
                barCommandLinkList[0].BeginAGroup = true;
            return barCommandLinkList;
        }

        public ReportGroupCfg ReportGroupCfg
        {
            get { return cfg as ReportGroupCfg; }
        }

        /// <summary>
        /// Linking across data sets throws. A host or host group gets a link record to this group.
        /// A report has this group added to its assignments and is saved, and the node expands only
        /// if Save returns true. Any other node type is ignored.
        /// </summary>
        public override void Link(BaseTreeNode baseSourceTN)
        {
            if (baseSourceTN.Dats.Id != dats.Id)
                throw new Exception(Resources.POPUP_UNABLE_TO_LINK_BETWEEN_IPC);

            HostTreeNode hostTN = baseSourceTN as HostTreeNode;
            if (hostTN != null)
            {
                dats.HostReportGroupLinksDat.AddItem(hostTN.Cfg, ReportGroupCfg, true);
                Expand();
            }
            else
            {
                HostGroupTreeNode hostGroupTN = baseSourceTN as HostGroupTreeNode;
                if (hostGroupTN != null)
                {
                    dats.HostGroupReportGroupLinksDat.AddItem(hostGroupTN.HostGroupCfg, ReportGroupCfg, true);
                    Expand();
                }
                else
                {
                    ReportTreeNode reportTN = baseSourceTN as ReportTreeNode;
                    if (reportTN == null)
                        return;
                    reportTN.Cfg.GroupAssignmentsCfg.AddGroup(cfg.Id);
                    if (!dats.ReportsDat.Save())
                        return;
                    Expand();
                }
            }
        }

        /// <summary>
        /// Nothing happens when IsTreeNodeParent is true for the source. oldGroupCfg is the
        /// source's parent group, or null when the parent is not a report group, and it is what
        /// MoveHost and MoveHostGroup move away from.
        /// </summary>
        public override void Move(BaseTreeNode baseSourceTN)
        {
            if (IsTreeNodeParent(baseSourceTN))
                return;
            if (baseSourceTN.Dats.Id != dats.Id)
                throw new Exception(Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
            ReportGroupTreeNode parent = baseSourceTN.Parent as ReportGroupTreeNode;
            ReportGroupCfg oldGroupCfg = parent?.ReportGroupCfg;
            HostTreeNode hostTN = baseSourceTN as HostTreeNode;
            if (hostTN != null)
            {
                dats.HostReportGroupLinksDat.MoveHost(oldGroupCfg, ReportGroupCfg, hostTN.Cfg, true);
                Expand();
            }
            else
            {
                HostGroupTreeNode hostGroupTN = baseSourceTN as HostGroupTreeNode;
                if (hostGroupTN != null)
                {
                    dats.HostGroupReportGroupLinksDat.MoveHostGroup(oldGroupCfg, ReportGroupCfg, hostGroupTN.HostGroupCfg);
                    Expand();
                }
                else
                {
                    ReportTreeNode reportTN = baseSourceTN as ReportTreeNode;
                    if (reportTN != null)
                    {
                        // MoveGroup with one id replaces the report's group assignment, unlike
                        // AddGroup in Link, which keeps the report in its other groups as well.
                        reportTN.Cfg.GroupAssignmentsCfg.MoveGroup(cfg.Id);
                        if (!dats.ReportsDat.Save())
                            return;
                        Expand();
                    }
                    else
                    {
                        ReportGroupTreeNode reportGroupTN = baseSourceTN as ReportGroupTreeNode;
                        if (reportGroupTN == null)
                            return;
                        // The dragged group is re-parented under this group; when IsDirty stays
                        // false, nothing is saved and the node is not expanded.
                        reportGroupTN.Cfg.ParentId = GroupId;
                        if (!dats.ReportGroupsDat.IsDirty)
                            return;
                        dats.ReportGroupsDat.Save();
                        Expand();
                    }
                }
            }
        }

        /// <summary>
        /// SynchronizeChildren runs first, then subgroups and reports. Host and host-group links
        /// are refreshed only under a report-group branch, matching the menu rule for assign-host.
        /// </summary>
        public override void RefreshChildren()
        {
            SynchronizeChildren();
            RefreshGroups();
            RefreshReportsLinks();
            if (!(Branch is ReportGroupTreeNode))
                return;
            RefreshHostGroupLinks();
            RefreshHostLinks();
        }

        private void RefreshGroups()
        {
            // Stale nodes are collected during the loop and removed after it, so Nodes is not
            // changed while it is being enumerated; both lists are created only when something is
            // found.
            List<BaseTreeNode> staleNodes = null;
            foreach (BaseTreeNode node in Nodes)
            {
                if (node is ReportGroupTreeNode reportGroupTreeNode && reportGroupTreeNode.Cfg.ParentId != cfg.Id)
                {
                    if (staleNodes == null)
                        staleNodes = new List<BaseTreeNode>();
                    staleNodes.Add(reportGroupTreeNode);
                }
            }
            RemoveNodes(staleNodes);
            List<BaseGroupCfg> children = dats.ReportGroupsDat.GetChildren(cfg.Id);
            List<BaseTreeNode> newNodes = null;
            // The loop variable cfg hides the field of the same name, so inside this loop cfg is
            // the child group and not this node's group.
            foreach (ReportGroupCfg cfg in children)
            {
                if (!ContainsRepresentative(cfg))
                {
                    if (newNodes == null)
                        newNodes = new List<BaseTreeNode>();
                    newNodes.Add(new ReportGroupTreeNode(mainForm, cfg));
                }
            }
            if (newNodes == null)
                return;
            // New nodes are sorted by Text before they are added, and IpcServerTreeNode is told
            // about them only when a main form exists.
            AddNodeRange(newNodes.OrderBy(i => i.Text).ToList<BaseTreeNode>());
            if (mainForm == null)
                return;
            IpcServerTreeNode.OnTreeNodeRangeAdded(newNodes);
        }

        private void RefreshReportsLinks()
        {
            List<BaseTreeNode> staleNodes = null;
            foreach (BaseTreeNode node in Nodes)
            {
                // The test uses the report node's own parent group id, so a report stays only
                // while it is still assigned to the group it is shown under.
                if (node is ReportTreeNode reportTreeNode && !reportTreeNode.Cfg.GroupAssignmentsCfg.IsLinkedToGroup(((BaseGroupTreeNode)reportTreeNode.Parent).Cfg.Id))
                {
                    if (staleNodes == null)
                        staleNodes = new List<BaseTreeNode>();
                    staleNodes.Add(reportTreeNode);
                }
            }
            RemoveNodes(staleNodes);
            // Reports assigned to this group are fetched by ReportGroupCfg; ContainsRepresentative
            // skips any report already shown, so repeated refreshes add no duplicates.
            List<ReportCfg> items = dats.ReportsDat.GetItems(ReportGroupCfg);
            List<BaseTreeNode> newNodes = null;
            foreach (ReportCfg cfg in items)
            {
                if (!ContainsRepresentative(cfg))
                {
                    if (newNodes == null)
                        newNodes = new List<BaseTreeNode>();
                    newNodes.Add(new ReportTreeNode(mainForm, cfg, this));
                }
            }
            if (newNodes == null)
                return;
            AddNodeRange(newNodes.OrderBy(i => i.Text).ToList<BaseTreeNode>());
            if (mainForm == null)
                return;
            IpcServerTreeNode.OnTreeNodeRangeAdded(newNodes);
        }

        private void RefreshHostLinks()
        {
            List<BaseTreeNode> staleNodes = null;
            foreach (BaseTreeNode node in Nodes)
            {
                // A host node is stale once HostReportGroupLinksDat no longer links that host to
                // this group.
                if (node is HostTreeNode hostTreeNode && !dats.HostReportGroupLinksDat.IsAssigned(hostTreeNode.Cfg, ReportGroupCfg))
                {
                    if (staleNodes == null)
                        staleNodes = new List<BaseTreeNode>();
                    staleNodes.Add(hostTreeNode);
                }
            }
            RemoveNodes(staleNodes);
            List<HostCfg> assignedHosts = dats.HostReportGroupLinksDat.GetAssignedHosts(ReportGroupCfg);
            List<BaseTreeNode> newNodes = null;
            foreach (HostCfg hostCfg in assignedHosts)
            {
                if (!ContainsRepresentative(hostCfg))
                {
                    if (newNodes == null)
                        newNodes = new List<BaseTreeNode>();
                    newNodes.Add(new HostTreeNode(mainForm, hostCfg, this));
                }
            }
            if (newNodes == null)
                return;
            AddNodeRange(newNodes.OrderBy(i => i.Text).ToList<BaseTreeNode>());
            if (mainForm == null)
                return;
            IpcServerTreeNode.OnTreeNodeRangeAdded(newNodes);
        }

        private void RefreshHostGroupLinks()
        {
            List<BaseTreeNode> staleNodes = null;
            foreach (BaseTreeNode node in Nodes)
            {
                // Host-group nodes follow the same rule, checked against
                // HostGroupReportGroupLinksDat.
                if (node is HostGroupTreeNode hostGroupTreeNode && !dats.HostGroupReportGroupLinksDat.IsAssigned(hostGroupTreeNode.HostGroupCfg, ReportGroupCfg))
                {
                    if (staleNodes == null)
                        staleNodes = new List<BaseTreeNode>();
                    staleNodes.Add(hostGroupTreeNode);
                }
            }
            RemoveNodes(staleNodes);
            List<BaseGroupCfg> assignedHostGroups = dats.HostGroupReportGroupLinksDat.GetAssignedHostGroups(ReportGroupCfg);
            List<BaseTreeNode> newNodes = null;
            foreach (HostGroupCfg hostGroupCfg in assignedHostGroups)
            {
                if (!ContainsRepresentative(hostGroupCfg))
                {
                    if (newNodes == null)
                        newNodes = new List<BaseTreeNode>();
                    newNodes.Add(new HostGroupTreeNode(mainForm, hostGroupCfg));
                }
            }
            if (newNodes == null)
                return;
            AddNodeRange(newNodes.OrderBy(i => i.Text).ToList<BaseTreeNode>());
            if (mainForm == null)
                return;
            IpcServerTreeNode.OnTreeNodeRangeAdded(newNodes);
        }

        protected override void Copy()
        {
            Clipboard.SetData(typeof(ReportGroupCfg).ToString(), cfg);
        }

        /// <summary>
        /// Clipboard kinds are tried in this order: a report group is refused, then a host, then a
        /// host group, then a report. Only the first match is pasted, and each kind must belong to
        /// this client's IpcServerCfgId.
        /// </summary>
        protected override void Paste()
        {
            if (Clipboard.GetData(typeof(ReportGroupCfg).ToString()) is ReportGroupCfg)
                throw new Exception(Resources.POPUP_UNABLE_PASTE_GROUP_OF_SAME_TYPE);
            HostCfg host = Clipboard.GetData(typeof(HostCfg).ToString()) as HostCfg;
            if (host != null)
            {
                if (host.IpcServerCfgId != dats.IpcClient.Id)
                    throw new Exception(Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
                // A host already linked to this group throws instead of adding a second link; host
                // groups are checked the same way below.
                if (dats.HostReportGroupLinksDat.IsAssigned(host, ReportGroupCfg))
                    throw new Exception(string.Format("'{1}' is already assigned to the '{0}' report group.", cfg.Name, host.LongDisplay));
                dats.HostReportGroupLinksDat.AddItem(host, ReportGroupCfg, true);
            }
            else
            {
                HostGroupCfg hostGroupCfg = Clipboard.GetData(typeof(HostGroupCfg).ToString()) as HostGroupCfg;
                if (hostGroupCfg != null)
                {
                    if (hostGroupCfg.IpcServerCfgId != dats.IpcClient.Id)
                        throw new Exception(Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
                    if (dats.HostGroupReportGroupLinksDat.IsAssigned(hostGroupCfg, ReportGroupCfg))
                        throw new Exception(string.Format("The '{1}' host group is already assigned to the '{0}' report group.", cfg.Name, hostGroupCfg.Name));
                    dats.HostGroupReportGroupLinksDat.AddItem(hostGroupCfg, ReportGroupCfg, true);
                }
                else
                {
                    ReportCfg reportCfg = Clipboard.GetData(typeof(ReportCfg).ToString()) as ReportCfg;
                    if (reportCfg == null)
                        return;
                    if (reportCfg.IpcServerCfgId != dats.IpcClient.Id)
                        throw new Exception(Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
                    reportCfg = dats.ReportsDat.GetItem(reportCfg.Id) ?? reportCfg;   // the one this client holds, not the clipboard's copy
                    // createCopy is true when a copy is to be made and false when a link is to be made.
                    // An already-linked report can only be copied. Otherwise Yes means copy, No
                    // means link, and Cancel aborts.
                    bool createCopy = false;
                    if (reportCfg.GroupAssignmentsCfg.IsLinkedToGroup(cfg.Id))
                    {
                        if (DialogResult.Yes != CBMessageBox.AskYesQuestion(string.Format("The '{1}' report is already assigned to the '{0}' group.  Would you like to create a copy?", cfg.Name, reportCfg.Name)))
                            return;
                        createCopy = true;
                    }
                    else
                    {
                        switch (CBMessageBox.AskYesQuestion(string.Format("Would you like to create a copy of the '{1}' monitor report or would you like to link the '{1}' report to the '{0}' group.  Click Yes to create a copy or No to create a link.", cfg.Name, reportCfg.Name)))
                        {
                            case DialogResult.Yes:
                                createCopy = true;
                                break;
                            case DialogResult.No:
                                break;
                            default:
                                return;
                        }
                    }
                    if (createCopy)
                    {
                        // The copy is built from the report and then moved so that it belongs only
                        // to this group, then saved. Its host links are copied only if the
                        // original has hosts and the user answers Yes; No leaves the saved copy
                        // without hosts.
                        ReportCfg copyCfg = new ReportCfg(dats, reportCfg, true);
                        copyCfg.GroupAssignmentsCfg.MoveGroup(cfg.Id);
                        dats.ReportsDat.SetItem(copyCfg, true);
                        if (dats.HostReportLinksDat.ContainsHosts(reportCfg))
                        {
                            if (DialogResult.Yes != CBMessageBox.AskYesQuestion("Would you like to copy the assigned comuters and devices to the new report?"))
                                return;
                            dats.HostReportLinksDat.CopyHosts(copyCfg, reportCfg, true);
                        }
                    }
                    else
                    {
                        // When the report already carried this group, AddGroup leaves it clean and
                        // nothing is saved.
                        reportCfg.GroupAssignmentsCfg.AddGroup(cfg.Id);
                        if (!reportCfg.IsDirty)
                            return;
                        dats.ReportsDat.SetItem(reportCfg, true);
                    }
                }
            }
        }

        /// <summary>
        /// What is deleted depends on the parent. Under a host or a host group, only that link is
        /// removed. Under a report group, the group itself is deleted. Under any other parent
        /// nothing happens, and Id 0 always throws.
        /// </summary>
        protected override void Delete()
        {
            if (cfg.Id == 0U)
                throw new Exception(string.Format("The '{0}' node cannot be deleted.", Text));
            HostTreeNode hostTN = Parent as HostTreeNode;
            if (hostTN != null)
            {
                new DeleteObjectHelper(dats).DeleteLink(hostTN.Cfg, ReportGroupCfg);
            }
            else
            {
                if (!(Parent is HostGroupTreeNode hostGroupTN))
                {
                    if (!(Parent is ReportGroupTreeNode))
                        return;
                    new DeleteObjectHelper(dats).DeleteGroup(ReportGroupCfg);
                    return;
                }
                new DeleteObjectHelper(dats).DeleteLink(hostGroupTN.HostGroupCfg, ReportGroupCfg);
            }
        }

        /// <summary>
        /// The reports are not changed in place. Each gets a copy with Enabled true and Disabled
        /// false, and all copies are saved in one SetItems call; an empty report tree throws first.
        /// </summary>
        private void Enable()
        {
            List<ReportCfg> assignedReportTree = ReportGroupCfg.GetAssignedReportTree();
            if (assignedReportTree.Count <= 0)
                throw new Exception("Sorry there are no reports assigned to this group.");
            List<ReportCfg> cfgs = new List<ReportCfg>();
            foreach (ReportCfg reportCfg in assignedReportTree)
            {
                ReportCfg copyCfg = new ReportCfg(dats, reportCfg, false);
                copyCfg.EnableDisableCfg.Enabled = true;
                copyCfg.EnableDisableCfg.Disabled = false;
                cfgs.Add(copyCfg);
            }
            dats.ReportsDat.SetItems(cfgs, true);
        }

        /// <summary>
        /// Copies are marked Disabled and handed to EnableDisableCfgForm, shown modally over the
        /// tree; nothing is saved by this method itself.
        /// </summary>
        private void Disable()
        {
            List<ReportCfg> assignedReportTree = ReportGroupCfg.GetAssignedReportTree();
            if (assignedReportTree.Count <= 0)
                throw new Exception("Sorry there are no reports assigned to this group.");
            List<ReportCfg> cfgList = new List<ReportCfg>();
            foreach (ReportCfg reportCfg in assignedReportTree)
            {
                ReportCfg copyCfg = new ReportCfg(dats, reportCfg, false);
                copyCfg.EnableDisableCfg.Disabled = true;
                cfgList.Add(copyCfg);
            }
            new EnableDisableCfgForm(dats, cfgList).ShowDialog(TreeView);
        }

        /// <summary>
        /// Cancelling the dialog changes nothing. Otherwise the hosts are added to a new
        /// HostReportGroupLinksDat built from the current one, with one Save after the loop instead
        /// of one per host.
        /// </summary>
        private void AssignHost()
        {
            SelectHostsForm selectHostsForm = new SelectHostsForm(dats);
            if (DialogResult.OK != selectHostsForm.ShowDialog(TreeView))
                return;
            HostReportGroupLinksDat reportGroupLinksDat = new HostReportGroupLinksDat(cfg.Dats.HostReportGroupLinksDat);
            foreach (HostCfg host in selectHostsForm.Values)
            {
                reportGroupLinksDat.AddItem(host, ReportGroupCfg, false);
            }
            reportGroupLinksDat.Save();
            Expand();
        }
        #endregion Command, Pop-Up and Drag/Drop Methods
    }
}
