namespace ServerManager.Lib.TreeNodes {
    using System;
    using System.Windows.Forms;
    using ActiproSoftware.UIStudio.Bar;
    using ServerManager.Lib.Reports;
    using ServerManager.Lib.Forms;
    using ServerManager.Lib.Cfgs;
    using ServerManager.Lib.Properties;
    using ServerManager.Lib.Groups;
    using ServerManager.Lib.Hosts;
    using ServerManager.Lib.Dat;
    using System.Collections.Generic;
    using ServerManager.Lib.Schedules;
    using ServerManager.Lib.Ipc.Protocols.Smp;
    using System.Linq;

    public class ReportTreeNode: BaseTreeNode, INameTreeNode, ServerManager.Lib.Forms.IDropDownTreeViewCtrlItem, IBasePkIdCfgTreeNode {
        #region [Public Constructors]
        public ReportTreeNode(IMainForm mainForm, ServerManager.Lib.Reports.ReportCfg cfg, BaseTreeNode parentTN) : base(cfg.Dats, mainForm) {
            this.cfg = cfg;

            this.SetImage();
            this.Text = cfg.Name;

            //Add a dummy node to make sure the [+]/[-] shows up
            if((mainForm != null) && (parentTN.Branch is ReportGroupTreeNode)) {
                this.Nodes.Add(new EmptyTreeNode(mainForm));
            }
        }
        #endregion

        #region [Public Property: Cfg]
        public ServerManager.Lib.Reports.ReportCfg Cfg {
            get {
                return this.cfg;
            }
        }
        public object Value {
            get {
                return this.cfg;
            }
        }
        #endregion

        #region [Public Property: IsRepresentativeOf]
        public override bool IsRepresentativeOf(object obj) {
            return this.cfg.Equals(obj);
        }
        #endregion

        #region [Public Property: BasePkIdCfg]
        public ServerManager.Lib.Cfgs.BasePkIdCfg BasePkIdCfg {
            get {
                return this.cfg;
            }
        }
        #endregion

        #region [Public Method: AfterLabelEdit]
        /// <summary>
        /// Do something with label edit done.
        /// </summary>
        /// <param name="e">The label edit arguments holding the new text.</param>
        public void AfterLabelEdit(NodeLabelEditEventArgs e) {
            // The rename is applied to a copy and written through the data store; this node's own
            // cfg is replaced later when the store change reaches SynchronizePointerObject.
            ReportCfg oldCfg = new ReportCfg(this.cfg);
            oldCfg.Name = e.Label;
            this.cfg.Dats.ReportsDat.SetItem(oldCfg, true);
        }
        #endregion

        #region [Public Method: CloseReferences]
        public override void CloseReferences() {
            this.mainForm.CloseDocumentView(this.cfg.ExplorerDocumentViewKey);
            this.mainForm.CloseDocumentView(this.cfg.PropertiesDocumentViewKey);
        }
        #endregion

        #region [Public Method: OnDoubleClicked]
        public override void OnDoubleClicked() {
            this.ViewReport();
        }
        #endregion

        #region [Public Method: ViewProperties]
        /// <summary>
        /// Launches a properties view window.
        /// </summary>
        public override bool ViewProperties() {
            ReportFactory.ViewProperties(this.cfg);
            return true;
        }
        #endregion

        #region [OnStateUpdated]
        public void OnStateUpdated(ReportStateUpdateData data) {
            // Updates are broadcast to every report node; each node ignores those carrying another
            // report's id.
            if(data.Id != this.cfg.Id) {
                return;
            }

            // The state is recorded before the disabled check, so the popup menu's Clear Alert
            // entry follows the real service state even while the icon shows the disabled image.
            this.lastknownState = data.ReportState;
            this.isRunning = (ReportStates.Running == data.ReportState);
            if(!this.isRunning) {
                // A report that is not enabled, or is flagged disabled, keeps the disabled icon
                // and its enabled-state text whenever it is not running; only a running update
                // replaces them with the state icon and message.
                if(!this.cfg.EnableDisableCfg.Enabled || this.cfg.EnableDisableCfg.Disabled) {
                    this.SetImageAndToolTip(23, this.cfg.EnableDisableCfg.EnabledStateString);
                    return;
                }
            }

            this.SetImageAndToolTip(this.GetImageIndex(data.ReportState), data.Message);
        }
        #endregion

        #region [Public Method: RefreshState]
        public override void RefreshState() {
            // While a run is in progress the icon is driven by state updates, so a refresh must
            // not overwrite it with the saved state.
            if(this.isRunning) {
                return;
            }

            this.SetImage();
        }
        #endregion

        #region [Public Method: SynchronizePointerObject]
        public override void SynchronizePointerObject() {
            // The node keeps a pointer to the store's object, so after any store change it must
            // swap in the current instance; a null lookup means the report is gone, and the old
            // cfg is kept as is.
            ReportCfg newCfg = this.cfg.Dats.ReportsDat.GetItem(this.cfg.Id);
            if(newCfg == null) {
                return;
            }

            this.cfg = newCfg;

            if(this.Text != this.cfg.Name) {
                this.Text = this.cfg.Name;
            }

            // Same rule as RefreshState: a running report's icon belongs to the state updates.
            if(!this.isRunning) {
                this.SetImage();
            }

            if(this.mainForm != null) {
                //Synchronize the property view control
                ReportCfgDocumentViewCtrl propertiesCtrl = this.mainForm.GetDocumentView(this.cfg.PropertiesDocumentViewKey, false) as ReportCfgDocumentViewCtrl;
                if(propertiesCtrl != null) {
                    propertiesCtrl.SetTitle(this.cfg);
                }

                //Synchronize the explorer view control
                BaseReportDocumentViewCtrl ctrl = this.mainForm.GetDocumentView(this.cfg.ExplorerDocumentViewKey, false) as BaseReportDocumentViewCtrl;
                if(ctrl != null) {
                    ctrl.SynchronizePointerObject(this.cfg);
                }
            }
        }
        #endregion

        #region [Pulic Method: Link]
        /// <summary>
        /// Sets the passed in host as a child of this report.
        /// </summary>
        /// <param name="srcTN"></param>
        public override void Link(BaseTreeNode srcTN) {
            // Links are only possible inside one service connection; hosts from another connection
            // carry ids that mean nothing in this store.
            if(srcTN.Dats.Id != this.dats.Id) {
                throw new Exception(Resources.POPUP_UNABLE_TO_LINK_BETWEEN_IPC);
            }

            HostTreeNode htn = srcTN as HostTreeNode;
            if(htn != null) {
                this.cfg.Dats.HostReportLinksDat.AddItem(htn.Cfg, this.cfg, true);
                this.Expand();
                return;
            }

            HostGroupTreeNode hgtn = srcTN as HostGroupTreeNode;
            if(hgtn != null) {
                this.cfg.Dats.HostGroupReportLinksDat.AddItem(hgtn.HostGroupCfg, this.cfg, true);
                this.Expand();
                return;
            }

            ((BaseTreeNode)this.Parent).Link(srcTN);
        }
        #endregion

        #region [Public Method: Move]
        /// <summary>
        /// Moves the passed in host or host group to this report.
        /// </summary>
        /// <param name="srcTN"></param>
        public override void Move(BaseTreeNode srcTN) {
            if(srcTN.Dats.Id != this.dats.Id) {
                throw new Exception("Sorry unable to copy this object between services.");
            }

            // When the dragged node sits under a report, that report is the one to unlink from; a
            // null source means the move only adds the new link.
            ReportTreeNode rtn = srcTN.Parent as ReportTreeNode;
            ReportCfg reportCfgForUnlink = rtn != null ? rtn.Cfg : null;

            HostTreeNode htn = srcTN as HostTreeNode;
            if(htn != null) {
                this.cfg.Dats.HostReportLinksDat.MoveHost(reportCfgForUnlink, this.Cfg, htn.Cfg);
                this.Expand();
                return;
            }

            HostGroupTreeNode hgtn = srcTN as HostGroupTreeNode;
            if(hgtn != null) {
                this.cfg.Dats.HostGroupReportLinksDat.MoveHostGroup(reportCfgForUnlink, this.Cfg, hgtn.HostGroupCfg);
                this.Expand();
                return;
            }

            ((BaseTreeNode)this.Parent).Move(srcTN);
        }
        #endregion

        #region [Publc Method: RefreshChildren]
        public override void RefreshChildren() {
            SynchronizeChildren();
            // Host and host group children are shown only when the report sits in a report group;
            // under a host or host group the report has no children.
            if(!(this.Branch is ReportGroupTreeNode)) {
                return;
            }

            // Host groups are refreshed before hosts, so the groups' children come first in the
            // tree.
            this.RefreshHostGroupLinks();
            this.RefreshHostLinks();
        }
        #endregion

        #region [Private Method: RefreshHostLinks]
        private void RefreshHostLinks() {
            List<BaseTreeNode> nodesToRemove = null;

            // Removals are collected first and done after the loop, because removing nodes while
            // enumerating this.Nodes would break the enumeration.
            foreach(BaseTreeNode tn in this.Nodes) {
                HostTreeNode htn = tn as HostTreeNode;
                if((htn != null) && (!this.cfg.Dats.HostReportLinksDat.IsAssigned(htn.Cfg, this.cfg))) {
                    if(nodesToRemove == null) {
                        nodesToRemove = new List<BaseTreeNode>();
                    }

                    nodesToRemove.Add(htn);
                }
            }

            this.RemoveNodes(nodesToRemove);

            // Assignments are reloaded so AssignedHostsCfgs reflects the links still present after
            // removals; existing children are skipped by ContainsRepresentative, so no duplicates
            // are added.
            this.cfg.LoadHostAssignments();

            List<BaseTreeNode> openSpotTreeNodes = null;

            foreach(HostCfg hostCfg in this.cfg.AssignedHostsCfgs) {
                if(!this.ContainsRepresentative(hostCfg)) {
                    if(openSpotTreeNodes == null) {
                        openSpotTreeNodes = new List<BaseTreeNode>();
                    }

                    openSpotTreeNodes.Add(new HostTreeNode(this.mainForm, hostCfg, this));
                }
            }

            if(openSpotTreeNodes != null) {
                // New nodes are sorted by text, e.g. hosts "web2", "db1" are added as "db1",
                // "web2"; they come after the children already present.
                var tnsToAdd = openSpotTreeNodes.OrderBy(i => i.Text);
                this.AddNodeRange(tnsToAdd.ToList());

                if(this.mainForm != null) {
                    // The server node is told about the unsorted list; it receives the same nodes,
                    // only the order differs.
                    this.IpcServerTreeNode.OnTreeNodeRangeAdded(openSpotTreeNodes);
                }
            }
        }
        #endregion

        #region [Private Method: RefreshHostGroupLinks]
        private void RefreshHostGroupLinks() {
            List<BaseTreeNode> nodesToRemove = null;

            foreach(BaseTreeNode tn in this.Nodes) {
                HostGroupTreeNode hgtn = tn as HostGroupTreeNode;
                if((hgtn != null) && (!this.cfg.Dats.HostGroupReportLinksDat.IsAssigned(hgtn.HostGroupCfg, this.cfg))) {
                    if(nodesToRemove == null) {
                        nodesToRemove = new List<BaseTreeNode>();
                    }

                    nodesToRemove.Add(hgtn);
                }
            }

            this.RemoveNodes(nodesToRemove);


            var cfgs = cfg.Dats.HostGroupReportLinksDat.GetAssignedHostGroups(cfg);


            List<BaseTreeNode> openSpotTreeNodes = null;
            foreach(HostGroupCfg hgCfg in cfgs) {
                if(!this.ContainsRepresentative(hgCfg)) {
                    if(openSpotTreeNodes == null) {
                        openSpotTreeNodes = new List<BaseTreeNode>();
                    }

                    openSpotTreeNodes.Add(new HostGroupTreeNode(this.mainForm, hgCfg));
                }
            }

            if(openSpotTreeNodes != null) {
                var tnsToAdd = openSpotTreeNodes.OrderBy(i => i.Text);
                this.AddNodeRange(tnsToAdd.ToList());

                if(this.mainForm != null) {
                    this.IpcServerTreeNode.OnTreeNodeRangeAdded(openSpotTreeNodes);
                }
            }
        }
        #endregion

        #region [Public Method: CommandClick]
        public override bool CommandClick(BarCommandLinkEventArgs e) {
            // Commands common to every tree node are handled by the base class first; only those
            // it declines reach the switch.
            if(base.CommandClick(e)) {
                return true;
            }

            switch(e.Command.FullName) {
                case "Edit.Enable":
                    this.Enable();
                    return true;
                case "Edit.Disable":
                    this.Disable();
                    return true;
                case "Edit.Copy":
                    this.Copy();
                    return true;
                case "Edit.Paste":
                    this.Paste();
                    return true;
                case "Edit.Unassign":
                    this.Unassign();
                    return true;
                case "Edit.Delete":
                    this.Delete();
                    return true;
                case "View.Report":
                    this.ViewReport();
                    return true;
                case "Assign.HostToReports":
                    this.AssignHost();
                    return true;
                case "Tools.Execute":
                    this.ExecuteReport();
                    return true;
                // Both execute commands run the same action.
                case "Tools.ExecuteV":
                    this.ExecuteReport();
                    return true;
                default:
                    return false;
            }
        }
        #endregion

        #region [Public Method: ShowPopupMenu]
        public override void ShowPopupMenu() {
            List<BarCommandLink> barItems = new List<BarCommandLink>();

            barItems.Add(this.mainForm.GetBarButtonLink("View.Report"));
            barItems.Add(this.mainForm.GetBarButtonLink("Edit.Properties"));

            if(this.ShowClearAlertCommand()) {
                barItems.Add(this.mainForm.GetBarButtonLink("Edit.ClearAlert"));
            }

            if(this.Branch is ReportGroupTreeNode) {
                BarPopupButtonLink assign = this.mainForm.GetBeginBarPopupButtonLink("Assign.Assign");
                assign.CommandLinks.Add(this.mainForm.GetBarButtonLink("Assign.HostToReports"));
                barItems.Add(assign);
            }



            barItems.Add(this.mainForm.GetBeginBarButtonLink("Tools.Execute"));

            barItems.Add(this.mainForm.GetBeginBarButtonLink("File.NewReport"));



            // Exactly one of Disable or Enable is offered, by the same enabled-and-not-disabled
            // test used for the icon.
            if(this.cfg.EnableDisableCfg.Enabled && !this.cfg.EnableDisableCfg.Disabled) {
                BarCommandLink disableBcl = this.mainForm.GetBarButtonLink("Edit.Disable");
                disableBcl.BeginAGroup = true;

                barItems.Add(disableBcl);
            }
            else {
                BarCommandLink enableBcl = this.mainForm.GetBarButtonLink("Edit.Enable");
                enableBcl.BeginAGroup = true;

                barItems.Add(enableBcl);
            }

            BarCommandLink copyBcl = this.mainForm.GetBarButtonLink("Edit.Copy");
            copyBcl.BeginAGroup = true;
            barItems.Add(copyBcl);


            if(this.ShowPasteCommand()) {
                barItems.Add(this.mainForm.GetBarButtonLink("Edit.Paste"));
            }


            barItems.Add(this.mainForm.GetBarButtonLink("Edit.Rename"));

            // Under a host or host group the entry stands for a link, so the menu offers Unassign;
            // elsewhere it offers Delete of the report itself.
            if(this.Parent is HostGroupTreeNode || this.Parent is HostTreeNode) {
                barItems.Add(this.mainForm.GetBarButtonLink("Edit.Unassign"));
            }
            else {
                barItems.Add(this.mainForm.GetBarButtonLink("Edit.Delete"));
            }


            this.mainForm.ShowPopup(barItems);
        }

        private bool ShowClearAlertCommand() {            
            switch(this.lastknownState) {
                case ReportStates.Error:
                    return true;
            }

            return false;
        }

        private bool ShowPasteCommand() {
            IDataObject idataObject = Clipboard.GetDataObject() ?? new DataObject();


            // Paste is offered for a host, host group or report on the clipboard, though Paste
            // acts on a report only when this node's parent is a report group.
            HostCfg h = idataObject.GetData(typeof(HostCfg)) as HostCfg;
            if(h != null) {
                return true;
            }

            HostGroupCfg hg = idataObject.GetData(typeof(HostGroupCfg)) as HostGroupCfg;
            if(hg != null) {
                return true;
            }

            ReportCfg r = idataObject.GetData(typeof(ReportCfg)) as ReportCfg;
            if(r != null) {
                return true;
            }

            return false;
        }
        #endregion

        #region [Private Method: Copy]
        protected void Copy() {
            Clipboard.SetData(typeof(ReportCfg).ToString(), this.cfg);
        }

        private void Paste() {
            HostCfg h = Clipboard.GetData(typeof(HostCfg).ToString()) as HostCfg;
            if(h != null) {
                // Each clipboard object carries the id of the service it came from; pasting into
                // another service's store is refused.
                if(h.IpcServerCfgId != dats.IpcClient.Id) {
                    throw new Exception(Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
                }

                if(cfg.Dats.HostReportLinksDat.IsAssigned(h, cfg)) {
                    throw new Exception(string.Format("'{1}' is already assigned to the '{0}' report.", cfg.Name, h.LongDisplay));
                }

                cfg.Dats.HostReportLinksDat.AddItem(h, cfg, true);
                this.Expand();

                return;
            }

            HostGroupCfg hg = Clipboard.GetData(typeof(HostGroupCfg).ToString()) as HostGroupCfg;
            if(hg != null) {
                if(hg.IpcServerCfgId != dats.IpcClient.Id) {
                    throw new Exception(Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
                }

                if(cfg.Dats.HostGroupReportLinksDat.IsAssigned(hg, cfg)) {
                    throw new Exception(string.Format("The '{1}' host group is already assigned to the '{0}' report.", cfg.Name, hg.Name));
                }

                cfg.Dats.HostGroupReportLinksDat.AddItem(hg, cfg, true);
                this.Expand();

                return;
            }

            // A report on the clipboard is only handled when this node sits in a report group,
            // since copy or link both target that group.
            ReportGroupTreeNode rtn = this.Parent as ReportGroupTreeNode;
            if(rtn != null) {
                ReportCfg reportCfg = Clipboard.GetData(typeof(ReportCfg).ToString()) as ReportCfg;
                if(reportCfg != null) {
                    if(reportCfg.IpcServerCfgId != dats.IpcClient.Id) {
                        throw new Exception(Resources.POPUP_UNABLE_TO_COPY_BETWEEN_IPC);
                    }

                    bool createCopy = false;

                    // A report already linked to the target group cannot be linked again, so the
                    // only choice left is a copy and the question is skipped.
                    if(reportCfg.GroupAssignmentsCfg.IsLinkedToGroup(rtn.Cfg.Id)) {
                        createCopy = true;
                    }
                    else {
                        DialogResult result = CBMessageBox.AskYesQuestion(string.Format("Would you like to create a copy of the '{1}' report or would you like to link the '{1}' report to the '{0}' group.  Click Yes to create a copy or No to create a link.", rtn.Cfg.Name, reportCfg.Name));
                        switch(result) {
                            case(DialogResult.Yes):
                                createCopy = true;
                                break;
                            case(DialogResult.No):
                                createCopy = false;
                                break;
                            // Closing or cancelling the question aborts the paste without changes.
                            default:
                                return;
                        }
                    }

                    if(createCopy) {
                        // The copy is saved before its assignments are copied, so the host and
                        // group links can refer to a stored report.
                        ReportCfg copyCfg = new ReportCfg(cfg.Dats, reportCfg, true);
                        copyCfg.GroupAssignmentsCfg.MoveGroup(rtn.Cfg.Id);
                        cfg.Dats.ReportsDat.SetItem(copyCfg, true);

                        if(cfg.Dats.HostGroupReportLinksDat.ContainsHostGroups(reportCfg) || cfg.Dats.HostReportLinksDat.ContainsHosts(reportCfg)) {
                            DialogResult result = CBMessageBox.AskYesQuestion(Resources.CONFIRM_COPY_REPORT_ASSIGNMENTS);
                            // Declining keeps the new copy but without any host or host group
                            // links.
                            if(result != DialogResult.Yes) {
                                return;
                            }

                            cfg.Dats.HostGroupReportLinksDat.CopyHostGroups(copyCfg, reportCfg, true);
                            cfg.Dats.HostReportLinksDat.CopyHosts(copyCfg, reportCfg, true);
                        }
                    }
                    else {
                        reportCfg.GroupAssignmentsCfg.AddGroup(rtn.Cfg.Id);
                        // AddGroup may leave the cfg unchanged, in which case nothing is written.
                        if(reportCfg.IsDirty) {
                            cfg.Dats.ReportsDat.SetItem(reportCfg, true);
                        }
                    }
                }
            }
        }
        #endregion

        #region [Private Method: Delete]
        private void Delete() {
            ReportGroupTreeNode rtn = this.Parent as ReportGroupTreeNode;
            if(rtn != null) {
                new DeleteObjectHelper(cfg.Dats).DeleteReport(rtn.ReportGroupCfg, cfg);
                return;
            }

            HostTreeNode htn = this.Parent as HostTreeNode;
            if(htn != null) {
                new DeleteObjectHelper(cfg.Dats).DeleteLink(htn.Cfg, cfg);
                return;
            }

            HostGroupTreeNode hgtn = this.Parent as HostGroupTreeNode;
            if(hgtn != null) {
                new DeleteObjectHelper(cfg.Dats).DeleteLink(hgtn.HostGroupCfg, cfg);
                return;
            }


            // With no recognised parent the report is deleted without a group reference.
            new DeleteObjectHelper(cfg.Dats).DeleteReport(null, cfg);
        }
        #endregion

        #region [Private Method: Unassign]
        private void Unassign() {
            HostTreeNode htn = this.Parent as HostTreeNode;
            if(htn != null) {
                new DeleteObjectHelper(cfg.Dats).DeleteLink(htn.Cfg, cfg);
                return;
            }

            HostGroupTreeNode hgtn = this.Parent as HostGroupTreeNode;
            if(hgtn != null) {
                new DeleteObjectHelper(cfg.Dats).DeleteLink(hgtn.HostGroupCfg, cfg);
                return;
            }
        }
        #endregion

        #region [Private Methods: Enable/Disable]
        private void Enable() {
            // The change is made on a copy and written through the store; the node picks up the
            // result through SynchronizePointerObject.
            ReportCfg oldReportCfg = new ReportCfg(this.dats, this.cfg, false);

            oldReportCfg.EnableDisableCfg.Enabled = true;
            // Both flags are set, because the report counts as disabled when either Enabled is
            // false or Disabled is true.
            oldReportCfg.EnableDisableCfg.Disabled = false;
            this.dats.ReportsDat.SetItem(oldReportCfg, true);
        }

        private void Disable() {
            ReportCfg oldReportCfg = new ReportCfg(this.dats, this.cfg, false);

            oldReportCfg.EnableDisableCfg.Disabled = true;

            List<ReportCfg> hostCfgs = new List<ReportCfg>();
            hostCfgs.Add(oldReportCfg);

            // Disable is not written here; the dialog receives the flagged copy and does the
            // saving.
            new EnableDisableCfgForm(this.dats, hostCfgs).ShowDialog(this.TreeView);
        }
        #endregion

        #region [Private Method: SetImage]
        private int GetImageIndex(ReportStates state) {
            switch(state) {
                case ReportStates.Disabled:
                    return 23;
                case ReportStates.Initialized:
                    return 24;
                case ReportStates.Idle:
                    return 25;
                case ReportStates.Running:
                    return 26;
                case ReportStates.Clear:
                    return 27;
                case ReportStates.Error:
                    return 28;
                default:
                    // Any state without its own image shows the idle image.
                    return 25;
            }
        }

        private ReportStates GetSavedState(ref string tooltip) {
            ReportStateDat dat = cfg.Dats.IpcClient.GetReportStateDat(this.cfg);
            // The saved message is used as tooltip only for states past Initialized; earlier
            // states leave it null.
            if(dat.ReportState > ReportStates.Initialized) {
                tooltip = dat.Message;
            }

            return dat.ReportState;
        }

        private void SetImage() {
            int index = this.ImageIndex;
            string tooltip = null;
            if(!this.cfg.EnableDisableCfg.Enabled || this.cfg.EnableDisableCfg.Disabled) {
                this.lastknownState = ReportStates.Disabled;
                index = 23;
                tooltip = cfg.EnableDisableCfg.EnabledStateString;
            }
            else {
                this.lastknownState = this.GetSavedState(ref tooltip);
                index = GetImageIndex(this.lastknownState);
            }

            SetImageAndToolTip(index, tooltip);
        }
        #endregion

        #region [Private Method: ExecuteReport]
        private void ExecuteReport() {
            this.dats.IpcClient.Execute(this.cfg);
            // The executed message has two forms, chosen by whether the name already ends in
            // "report", case ignored.
            if(!this.cfg.Name.ToLower().EndsWith("report")) {
                CBMessageBox.ShowInformation(string.Format(Resources.STR_EXECUTED_REPORT, this.cfg.Name));
            }
            else {
                CBMessageBox.ShowInformation(string.Format(Resources.STR_EXECUTED_REPORT2, this.cfg.Name));
            }
        }
        #endregion

        #region [Private Method: ViewReport]
        private void ViewReport() {
            ReportFactory.ViewReport(cfg);
        }
        #endregion

        #region [Private Method: AssignHost]
        private void AssignHost() {
            // Text log reports cannot have hosts assigned, so the request is refused before the
            // host dialog opens.
            if(cfg.BaseCfg.Type == ReportTypes.TextLog) {
                throw new Exception(Resources.STR_ASSIGN_HOST_TO_TEXT_LOG_REPPORT_ERROR);
            }

            SelectHostsForm form = new SelectHostsForm(this.dats);
            if(DialogResult.OK == form.ShowDialog(this.TreeView)) {
                // Links are added to a copy of the store without saving each one, then saved
                // together once, so a single save covers the whole selection.
                HostReportLinksDat assignmentsDat = new HostReportLinksDat(this.cfg.Dats.HostReportLinksDat);
                foreach(HostCfg item in form.Values) {
                    //Make sure the assignment isn't already there
                    if(!assignmentsDat.IsAssigned(item, this.cfg)) {
                        assignmentsDat.AddItem(item, this.cfg, false);
                    }
                }

                assignmentsDat.Save();

                this.Expand();
            }
        }
        #endregion

        #region [PRIVATE MEMBER VARIABLES:]
        ReportCfg cfg;
        private bool isRunning = false;
        private ReportStates lastknownState = ReportStates.Initialized;
        #endregion
    }
}
