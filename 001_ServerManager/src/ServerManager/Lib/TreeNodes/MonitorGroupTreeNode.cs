/*
 * Represents a monitor group in the navigation tree. Its children are sub-group nodes and monitor
 * nodes for the host/template containers linked to the group. RefreshChildren reconciles both
 * kinds against the group data: nodes no longer backed by data are removed, and missing ones are
 * created, sorted by text and added as one range. Monitor nodes then refresh their own state.
 * Paste, Link and Move turn clipboard contents or dragged nodes into link assignments or parent
 * changes, refuse sources from another IPC connection, and expand the node afterwards. Command-bar
 * clicks go to the base class first and reach this node's own switch only when the base declines
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Snmp;

namespace ServerManager.Lib.TreeNodes
{
    public class MonitorGroupTreeNode : BaseGroupTreeNode, INameTreeNode, Forms.IDropDownTreeViewCtrlItem
    {
        // CONSTRUCTORS
        public MonitorGroupTreeNode(IMainForm mainForm, Groups.MonitorGroupCfg cfg)
            : base(mainForm, cfg)
        {
            // The same image index is used selected and unselected, so the icon does not change
            // when the node is selected.
            SelectedImageIndex = ImageIndex = (int)ImageIndexes.MONITOR_GROUP;
        }

        // OVERRIDES
        protected override BaseGroupTreeNode CreateObjectGroupTreeNode(IMainForm mainForm, Groups.BaseGroupCfg groupCfg)
        {
            return new MonitorGroupTreeNode(mainForm, (Groups.MonitorGroupCfg)groupCfg);
        }
        protected override BaseTreeNode CreateObjectTreeNode(IMainForm mainForm, BaseTreeNode sourceTN)
        {
            // The copy is built from the source monitor node's container, so the new node shows
            // the same host/template pair under this group.
            return new MonitorTreeNode(mainForm, ((MonitorTreeNode)sourceTN).Container, this);
        }
        /// <summary>
        /// A monitor group holds host/template containers, not stored items (ObjectDat is null),
        /// so no node is made from a single cfg.
        /// </summary>
        protected override BaseTreeNode CreateObjectTreeNode(IMainForm mainForm, Cfgs.BasePkIdCfg cfg)
        {
            throw new NotSupportedException("A monitor group holds monitors, not configuration items.");
        }
        protected override BaseGroupsDat GroupsDat { get { return cfg.Dats.MonitorGroupsDat; } }
        protected override BaseGroupAssignmentsDat ObjectDat { get { return null; } }
        protected override string NewObjectToolbarName { get { return null; } }
        protected override Type ObjectTreeNodeType { get { return typeof(MonitorTreeNode); } }
        protected override Type ParentObjectTreeNodeType { get { return typeof(MonitorGroupTreeNode); } }
        protected override bool ShowPasteCommand
        {
            get
            {
                // A missing clipboard object is replaced by an empty DataObject, so the lookup
                // yields null and the Paste entry is hidden instead of throwing.
                Monitors.HostTemplateContainer zz = (Clipboard.GetDataObject() ?? new DataObject()).GetData(typeof(HostTemplateContainer)) as Monitors.HostTemplateContainer;
                if (zz != null) return true;

                return false;
            }
        }

        // PROPERTIES
        public Groups.MonitorGroupCfg MonitorGroupCfg { get { return cfg as Groups.MonitorGroupCfg; } }

        // METHODS
        protected override void Copy() { Clipboard.SetData(typeof(MonitorGroupCfg).ToString(), cfg); }
        protected override void Delete()
        {
            // A group with Id 0 cannot be deleted; ViewProperties refuses it the same way and
            // ShowPopupMenu leaves out Properties for it.
            if (cfg.Id == 0)
                throw new Exception(String.Format("The '{0}' node cannot be deleted.", Text));

            DeleteObjectHelper helper = new DeleteObjectHelper(dats);
            helper.DeleteGroup((MonitorGroupCfg)cfg);
        }
        protected override void Paste()
        {
            // The general paste in dats gets the first try; the group and container cases below
            // are checked only when it returns false.
            if (dats.Paste(MonitorGroupCfg))
            {
                Expand();
                return;
            }

            // A copied monitor group is refused here with an error rather than being nested under
            // this group.
            Groups.MonitorGroupCfg z = Clipboard.GetData(typeof(MonitorGroupCfg).ToString()) as Groups.MonitorGroupCfg;
            if (z != null)
                throw new Exception(Lib.Properties.Resources.POPUP_UNABLE_PASTE_GROUP_OF_SAME_TYPE);

            Monitors.HostTemplateContainer zz = Clipboard.GetData(typeof(HostTemplateContainer).ToString()) as Monitors.HostTemplateContainer;
            if (zz != null)
            {
                // A container whose host belongs to a different IPC server than this tree's client
                // is rejected before any link is made.
                if (zz.HostCfg.IpcServerCfgId != dats.IpcClient.Id)
                    throw new Exception(Properties.Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);

                // Duplicate links are refused with a message naming the group and the container.
                if (dats.MonitorHierarchyLinksDat.IsAssigned(MonitorGroupCfg, zz))
                    throw new Exception(string.Format("'{1}' is already assigned to the '{0}' group.", cfg.Name, zz));

                dats.MonitorHierarchyLinksDat.Assign(MonitorGroupCfg, zz, true);
                Expand();
                return;
            }
        }
        public override void Link(BaseTreeNode srcTN)
        {
            // Linking across IPC connections is refused by comparing the Dats ids of the source
            // and this node.
            if (srcTN.Dats.Id != dats.Id)
                throw new Exception(Properties.Resources.POPUP_UNABLE_TO_LINK_BETWEEN_IPC);

            MonitorTreeNode mtn = srcTN as MonitorTreeNode;
            // Only monitor nodes can be linked; any other source node type falls through and
            // nothing happens.
            if (mtn != null)
            {
                dats.MonitorHierarchyLinksDat.Assign(MonitorGroupCfg, mtn.Container, true);
                Expand();
                return;
            }
        }
        public override void Move(BaseTreeNode srcTN)
        {
            // When IsTreeNodeParent returns true the move is skipped without an error.
            if (IsTreeNodeParent(srcTN))
                return;

            if (srcTN.Dats.Id != dats.Id)
                throw new Exception(Properties.Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);

            MonitorTreeNode mtn = srcTN as MonitorTreeNode;
            if (mtn != null)
            {
                // A monitor node is moved by relinking its container to this group through
                // MonitorHierarchyLinksDat.Move rather than by moving the tree node.
                dats.MonitorHierarchyLinksDat.Move(MonitorGroupCfg, mtn.Container, true);
                Expand();
                return;
            }

            MonitorGroupTreeNode mgtn = srcTN as MonitorGroupTreeNode;
            if (mgtn != null)
            {
                // The group is edited in a MonitorGroupsDat built from the current one, and that
                // dat is what gets sent to the server.
                MonitorGroupsDat dat = new MonitorGroupsDat(cfg.Dats.MonitorGroupsDat);
                Groups.MonitorGroupCfg z = (Groups.MonitorGroupCfg)dat.GetItem(mgtn.Cfg.Id);
                // A group id not found in the dat makes the move do nothing.
                if (z != null)
                {
                    z.ParentId = GroupId;
                    // SetDat and Expand run only when IsDirty is true after ParentId is set to
                    // this group.
                    if (z.IsDirty)
                    {
                        dats.IpcClient.SetDat(dat);
                        Expand();
                    }
                }
                return;
            }
        }
        public override bool ViewProperties()
        {
            if (cfg.Id == 0)
                throw new Exception(String.Format("Sorry the {0} node does not provide a properties dialog.", Text));

            // The dialog is modal; true is returned once it closes.
            new Groups.MonitorGroupForm(cfg.Dats, MonitorGroupCfg).ShowDialog();
            return true;
        }
        /// <summary>
        /// RefreshState reconciles only monitor links; sub-groups are reconciled only by
        /// RefreshChildren.
        /// </summary>
        public override void RefreshState() { RefreshMonitorLinks(); }
        public override void RefreshChildren()
        {
            // SynchronizeChildren runs first, then monitor links and sub-groups are reconciled in
            // turn.
            SynchronizeChildren();
            RefreshMonitorLinks();
            RefreshGroups();
        }
        private void RefreshGroups()
        {
            List<BaseTreeNode> nodesToDelete = null;
            foreach (object i in Nodes)
            {
                MonitorGroupTreeNode znode = i as MonitorGroupTreeNode;
                // A child group whose ParentId no longer equals this group's Id is scheduled for
                // removal. For example, this happens after Move reparented it elsewhere.
                if ((znode != null) && (znode.Cfg.ParentId != cfg.Id))
                {
                    // The list is created only when a first stale node is found, so an unchanged
                    // tree allocates nothing.
                    if (nodesToDelete == null) nodesToDelete = new List<BaseTreeNode>();
                    nodesToDelete.Add(znode);
                }
            }

            // Remove nodes that shouldn't be in the tree anymore
            RemoveNodes(nodesToDelete);

            // Add new nodes
            List<Groups.BaseGroupCfg> groups = cfg.Dats.MonitorGroupsDat.GetChildren(cfg.Id);
            List<BaseTreeNode> nodesToAdd = null;
            foreach (Groups.MonitorGroupCfg i in groups)
            {
                // ContainsRepresentative checks existing child nodes, so a group already shown is
                // not added a second time.
                if (!ContainsRepresentative(i))
                {
                    if (nodesToAdd == null) nodesToAdd = new List<BaseTreeNode>();
                    nodesToAdd.Add(new MonitorGroupTreeNode(mainForm, i));
                }
            }
            if (nodesToAdd != null)
            {
                // New nodes are sorted by Text before insertion, so groups 'Web' and 'Db' are
                // added as 'Db', 'Web'.
                IOrderedEnumerable<BaseTreeNode> sorted = nodesToAdd.OrderBy(i => i.Text);
                AddNodeRange(sorted.ToList());
                // The IPC server node is told about the added range only when a main form is
                // present.
                if (mainForm != null) IpcServerTreeNode.OnTreeNodeRangeAdded(nodesToAdd);
            }
        }
        private void RefreshMonitorLinks()
        {
            // Collect nodes that shouldn't be in the tree anymore
            List<BaseTreeNode> nodesToDelete = null;
            foreach (object i in Nodes)
            {
                MonitorTreeNode mtn = i as MonitorTreeNode;
                // A monitor node stays only while its container is still assigned to this group in
                // MonitorHierarchyLinksDat.
                if ((mtn != null) && (!dats.MonitorHierarchyLinksDat.IsAssigned(MonitorGroupCfg, mtn.Container)))
                {
                    if (nodesToDelete == null) nodesToDelete = new List<BaseTreeNode>();
                    nodesToDelete.Add(mtn);
                }
            }

            // Remove nodes that shouldn't be in the tree anymore
            RemoveNodes(nodesToDelete);

            // Add new nodes
            List<HostTemplateContainer> containers = dats.MonitorHierarchyLinksDat.GetAssignedMonitors(MonitorGroupCfg);
            List<BaseTreeNode> nodesToAdd = null;
            foreach (HostTemplateContainer i in containers)
            {
                if (!ContainsRepresentative(i))
                {
                    if (nodesToAdd == null) nodesToAdd = new List<BaseTreeNode>();
                    nodesToAdd.Add(new MonitorTreeNode(mainForm, i, this));
                }
            }

            if (nodesToAdd != null)
            {
                IOrderedEnumerable<BaseTreeNode> sorted = nodesToAdd.OrderBy(i => i.Text);
                AddNodeRange(sorted.ToList());
                if (mainForm != null) IpcServerTreeNode.OnTreeNodeRangeAdded(nodesToAdd);
            }

            // After reconciliation every remaining monitor child refreshes its own state, again
            // only when a main form exists.
            if (mainForm != null)
            {
                foreach (object i in Nodes)
                {
                    MonitorTreeNode mtn = i as MonitorTreeNode;
                    if (mtn != null)
                        mtn.RefreshState();
                }
            }
        }
        public override bool CommandClick(BarCommandLinkEventArgs e)
        {
            // Shared commands are handled by the base class first; a true result stops this switch
            // from running a second handler.
            if (base.CommandClick(e))
                return true;

            switch (e.Command.FullName)
            {
                case "Edit.Copy": Copy(); return true;
                case "Edit.Paste": Paste(); return true;
                case "Edit.Unassign": Unassign(); return true;
                case "Edit.Delete": Delete(); return true;
                case "Edit.ClearAlert": ClearAlert(); return true;
                case "View.SummaryReport": ViewSummaryReport(); return true;
                // View.Refresh reconciles monitor links only, through RefreshState.
                case "View.Refresh": RefreshState(); return true;
                case "Tools.ExecuteAllMonitors": ExecuteAllMonitors(); return true;
                case "Tools.ExecuteAllMonitorsV": ExecuteAllMonitorsV(); return true;
            }

            // False tells the caller this node did not handle the command.
            return false;
        }
        public override void ShowPopupMenu()
        {
            // No menu is shown when the node sits in a LogRepositoriesTreeNode branch.
            if (Branch is LogRepositoriesTreeNode)
                return;

            List<BarCommandLink> commands = new List<BarCommandLink>();

            // Properties is offered only for a positive Id, which matches the Id 0 check in
            // ViewProperties.
            if (cfg.Id > 0)
                commands.Add(mainForm.GetBarButtonLink("Edit.Properties"));

            // Execute commands appear only when ContainsMonitors reports monitors in the group.
            if (MonitorGroupCfg.ContainsMonitors())
            {
                commands.Add(mainForm.GetBeginBarButtonLink("Tools.ExecuteAllMonitors"));
                commands.Add(mainForm.GetBarButtonLink("Tools.ExecuteAllMonitorsV"));
            }
            commands.Add(mainForm.GetBeginBarButtonLink("File.NewGroup"));
            // Paste is listed only when the clipboard holds a host/template container.
            if (ShowPasteCommand)
                commands.Add(mainForm.GetBarButtonLink("Edit.Paste"));
            commands.Add(mainForm.GetBarButtonLink("Edit.Rename"));
            commands.Add(mainForm.GetBarButtonLink("Edit.Delete"));

            mainForm.ShowPopup(commands);
        }
        private List<BarCommandLink> GetEnableDisableBarButtons()
        {
            BarCommandLink enable = null, disable = null;

            foreach (HostTemplateContainer container in dats.MonitorHierarchyLinksDat.GetAssignedMonitors(MonitorGroupCfg))
            {
                if (((container.HostCfg.EnableDisableCfg.Enabled && !container.HostCfg.EnableDisableCfg.Disabled) ||
                    (container.TemplateCfg.EnableDisableCfg.Enabled && !container.TemplateCfg.EnableDisableCfg.Disabled)) && (enable == null))
                {
                    enable = mainForm.GetBarButtonLink("Edit.Disable");
                }
                if (((!container.HostCfg.EnableDisableCfg.Enabled || container.HostCfg.EnableDisableCfg.Disabled) ||
                    (!container.TemplateCfg.EnableDisableCfg.Enabled || container.TemplateCfg.EnableDisableCfg.Disabled)) && (disable == null))
                {
                    disable = mainForm.GetBarButtonLink("Edit.Enable");
                }

                if ((enable != null) && (disable != null))
                    break;
            }

            List<BarCommandLink> commands = new List<BarCommandLink>();
            if (enable != null)
                commands.Add(enable);
            if (disable != null)
                commands.Add(disable);

            if (commands.Count > 0)
                commands[0].BeginAGroup = true;

            return commands;
        }
        private void ClearAlert()
        {
            // Alerts are cleared one container at a time, using its host id and template id.
            foreach (HostTemplateContainer container in dats.MonitorHierarchyLinksDat.GetAssignedMonitors(MonitorGroupCfg))
                dats.IpcClient.ClearAlert(container.HostCfg.Id, container.TemplateCfg.Id);
        }
        private void Unassign()
        {
        }
        private void Enable()
        {
        }
        private void Disable()
        {
        }
        private void ViewSummaryReport()
        {
        }
        private void ExecuteAllMonitors()
        {
            // All assigned containers are passed to the IPC client in one call.
            dats.IpcClient.ExecuteMonitors(dats.MonitorHierarchyLinksDat.GetAssignedMonitors(MonitorGroupCfg));
        }
        private void ExecuteAllMonitorsV()
        {
            // The visual variant runs the same assigned monitors through a MonitorBackgroundWorker
            // inside a modal FunctionObserverForm owned by the application main form.
            FunctionObserverForm form = new FunctionObserverForm(new MonitorBackgroundWorker(dats, dats.MonitorHierarchyLinksDat.GetAssignedMonitors(MonitorGroupCfg)));
            form.ShowDialog(MainFormHelper.IMainForm.ApplicationMainForm);
        }
    }
}
