/*
 * These MainForm handlers create items and groups in the explorer tree, import hosts, disks and
 * filters, and manage connections to IPC servers. Most actions first resolve the Dats of the
 * selected node's IPC server through GetCurrentDats, which throws when that server is not
 * connected, so no dialog opens for an unconnected server. They then read the selected tree node
 * to choose a parent group, show a modal dialog, and expand the node on OK so the new entry shows.
 * The ipcServerTreeNodes map, keyed by server id, and the root nodes of tvw are kept in step with
 * IpcServersDat, which is treated as the master record.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.SvImporter.DiskImporter;
using ServerManager.Lib.SvImporter.HostImporter;
using ServerManager.Lib.Templates;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Forms
{
    public partial class MainForm : CBForm, IMainForm
    {
        #region Actions

        #region New Group

        /// <summary>
        /// Entry point for every "new group" command. It resolves the Dats before anything else, so
        /// an unconnected server throws here rather than after a dialog. It then dispatches to the
        /// matching NewXxxGroup method and throws a formatted resource message for any branch it
        /// does not handle.
        /// </summary>
        void NewGroup()
        {
            Dats dats = GetCurrentDats();
            // The selected node's own type is tested before its branch, so a host group or
            // template group is handled as such whatever branch CurrentBranch reports. The branch
            // checks only apply when the selection is not one of those two group nodes.
            if (tvw.SelectedNode is HostGroupTreeNode)
            {
                NewHostGroup(dats);
            }
            else if (tvw.SelectedNode is TemplateGroupTreeNode)
            {
                NewTemplateGroup(dats);
            }
            else if (CurrentBranch is ActionsTreeNode)
            {
                NewActionGroup(dats);
            }
            else if (CurrentBranch is AutoConfigsTreeNode)
            {
                NewAutoConfigGroup(dats);
            }
            else if (CurrentBranch is FiltersTreeNode)
            {
                NewFilterGroup(dats);
            }
            else if (CurrentBranch is ComputersTreeNode)
            {
                NewHostGroup(dats);
            }
            else if (CurrentBranch is SchedulesTreeNode)
            {
                NewScheduleGroup(dats);
            }
            else if (CurrentBranch is ReportsTreeNode)
            {
                NewReportGroup(dats);
            }
            else if (CurrentBranch is TemplatesTreeNode)
            {
                NewTemplateGroup(dats);
            }
            else if (CurrentBranch is MonitorHierarchyTreeNode)
            {
                NewMonitorGroup(dats);
            }
            else
            {
                throw new Exception(string.Format(Properties.Resources.STR_GROUPING_NOT_IMPLEMENTED, tvw.SelectedNode.Text));
            }
        }

        #endregion

        #region New Action
        /// <summary>
        /// The ActionCfgForm receives the Dats and the target group id and does the actual
        /// creation. This method only expands the selected action group on OK so the new action
        /// becomes visible.
        /// </summary>
        void NewAction()
        {
            Dats dats = GetCurrentDats();
            // groupId stays 0 when the selected node is not an ActionGroupTreeNode.
            uint groupId = 0;
            ActionGroupTreeNode tn = tvw.SelectedNode as ActionGroupTreeNode;
            if (tn != null) { groupId = tn.GroupId; }
            ActionCfgForm cfgForm = new ActionCfgForm(dats, groupId);
            if (DialogResult.OK == cfgForm.ShowDialog(this))
            {
                if (tn != null)
                {
                    tn.Expand();
                }
            }
        }
        #endregion

        #region New ActionGroup
        /// <summary>
        /// Group creation pattern shared by the other NewXxxGroup methods. AddGroupForm asks for a
        /// name, a group cfg is built with that name, it is parented under the selected group of
        /// the same kind when there is one, and it is stored with AddItem. Cancelling the dialog
        /// creates nothing.
        /// </summary>
        void NewActionGroup(Dats dats)
        {
            ActionGroupTreeNode tn = tvw.SelectedNode as ActionGroupTreeNode;
            AddGroupForm addGroupForm = new AddGroupForm();
            if (DialogResult.OK == addGroupForm.ShowDialog(this))
            {
                ActionGroupCfg cfg = new ActionGroupCfg(dats, addGroupForm.GroupName);
                // With no action group selected, ParentId keeps whatever value the ActionGroupCfg
                // constructor gave it.
                if (tn != null) { cfg.ParentId = tn.GroupId; }
                dats.ActionGroupsDat.AddItem(cfg, true);
                if (tn != null)
                {
                    tn.Expand();
                }
            }
        }
        #endregion

        #region New AutoConfig
        /// <summary>
        /// No dialog is shown here. An unsaved cfg is built and opened in a document view for
        /// editing. Its name comes from GetNextAvailableName with the base "New Auto Configurator",
        /// so it does not collide with existing names.
        /// </summary>
        void NewAutoConfig()
        {
            Dats dats = GetCurrentDats();
            AutoConfigGroupTreeNode tn = tvw.SelectedNode as AutoConfigGroupTreeNode;
            AutoConfigCfgDocumentViewCtrl ctrl = new AutoConfigCfgDocumentViewCtrl();
            AutoConfigCfg cfg = new AutoConfigCfg(dats);
            cfg.Name = dats.AutoConfigsDat.GetNextAvailableName("New Auto Configurator");
            if (tn != null)
            {
                // The cfg is moved into the selected auto config group only when such a group is
                // selected. Otherwise its group assignments stay as the constructor left them.
                cfg.GroupAssignmentsCfg.MoveGroup(tn.GroupId);
            }
            AddDocumentView(cfg.PropertiesDocumentViewKey, cfg.Name, Properties.Resources.auto_config, ctrl);
            ctrl.Initialize(cfg.Dats, cfg);

            // This expands whatever node is selected, not only an auto config group.
            if (tvw.SelectedNode != null)
            {
                tvw.SelectedNode.Expand();
            }
        }
        #endregion

        #region New AutoConfigGroup
        /// <summary>
        /// Same pattern as NewActionGroup, stored in AutoConfigGroupsDat.
        /// </summary>
        void NewAutoConfigGroup(Dats dats)
        {
            AutoConfigGroupTreeNode tn = tvw.SelectedNode as AutoConfigGroupTreeNode;
            AddGroupForm addGroupForm = new AddGroupForm();
            if (DialogResult.OK == addGroupForm.ShowDialog(this))
            {
                AutoConfigGroupCfg cfg = new AutoConfigGroupCfg(dats, addGroupForm.GroupName);
                if (tn != null) { cfg.ParentId = tn.GroupId; }
                dats.AutoConfigGroupsDat.AddItem(cfg, true);
                if (tn != null)
                {
                    tn.Expand();
                }
            }
        }
        #endregion

        #region Filter
        /// <summary>
        /// Same flow as NewAction. FilterCfgForm gets the group id, which is 0 unless a
        /// FilterGroupTreeNode is selected.
        /// </summary>
        void NewFilter()
        {
            Dats dats = GetCurrentDats();
            uint groupId = 0;
            FilterGroupTreeNode tn = tvw.SelectedNode as FilterGroupTreeNode;
            if (tn != null) { groupId = tn.GroupId; }
            FilterCfgForm cfgForm = new FilterCfgForm(dats, groupId);
            if (DialogResult.OK == cfgForm.ShowDialog(this))
            {
                if (tn != null)
                {
                    tn.Expand();
                }
            }
        }
        #endregion

        #region New FilterGroup
        /// <summary>
        /// Same pattern as NewActionGroup, stored in FilterGroupsDat.
        /// </summary>
        void NewFilterGroup(Dats dats)
        {
            FilterGroupTreeNode tn = tvw.SelectedNode as FilterGroupTreeNode;
            AddGroupForm addGroupForm = new AddGroupForm();
            if (DialogResult.OK == addGroupForm.ShowDialog(this))
            {
                FilterGroupCfg cfg = new FilterGroupCfg(dats, addGroupForm.GroupName);
                if (tn != null) { cfg.ParentId = tn.GroupId; }
                dats.FilterGroupsDat.AddItem(cfg, true);
                if (tn != null)
                {
                    tn.Expand();
                }
            }
        }
        #endregion

        #region Host
        /// <summary>
        /// Gathers the context for NewHostsForm from the selection: a host group, a template group
        /// and a template to apply, each of which may be null. GetCurrentDats is evaluated as a
        /// constructor argument, so an unconnected server throws before the form is shown.
        /// </summary>
        void NewHost()
        {
            HostGroupTreeNode hgtn = tvw.SelectedNode as HostGroupTreeNode;
            HostGroupCfg group = (hgtn != null) ? hgtn.HostGroupCfg : null;

            TemplateGroupTreeNode tgtn = tvw.SelectedNode as TemplateGroupTreeNode;
            TemplateGroupCfg templateGroup = (tgtn != null) ? tgtn.TemplateGroupCfg : null;
            TemplateCfg appliedTemplate = null;
            // A template is applied only under a template group branch. If a template node is
            // selected it is used directly. If a host node is selected, the template it sits under
            // is used.
            if (CurrentBranch is TemplateGroupTreeNode)
            {
                TemplateTreeNode ttn = tvw.SelectedNode as TemplateTreeNode;
                if (ttn != null) { appliedTemplate = ttn.Cfg; }

                HostTreeNode htn = tvw.SelectedNode as HostTreeNode;
                if (htn != null)
                {
                    ttn = htn.Parent as TemplateTreeNode;
                    if (ttn != null) { appliedTemplate = ttn.Cfg; }
                }
            }
            if (DialogResult.OK == new NewHostsForm(GetCurrentDats(),
                group, templateGroup, appliedTemplate).ShowDialog(this))
            {
                // Any selected BaseTreeNode is expanded, whether or not it is a group.
                BaseTreeNode tn = tvw.SelectedNode as BaseTreeNode;
                if (tn != null)
                {
                    tn.Expand();
                }
            }
        }
        #endregion

        #region New HostGroup
        /// <summary>
        /// Same pattern as NewActionGroup, stored in HostGroupsDat. NewGroup reaches it both for a
        /// selected host group and for the computers branch.
        /// </summary>
        void NewHostGroup(Dats dats)
        {
            HostGroupTreeNode tn = tvw.SelectedNode as HostGroupTreeNode;
            AddGroupForm addGroupForm = new AddGroupForm();
            if (DialogResult.OK == addGroupForm.ShowDialog(this))
            {
                HostGroupCfg cfg = new HostGroupCfg(dats, addGroupForm.GroupName);
                if (tn != null) { cfg.ParentId = tn.GroupId; }
                dats.HostGroupsDat.AddItem(cfg, true);
                if (tn != null)
                {
                    tn.Expand();
                }
            }
        }
        #endregion

        #region New MonitorGroup
        /// <summary>
        /// Unlike the other group methods, MonitorGroupForm receives the Dats and the selected
        /// monitor group node, which may be null, and performs the creation itself. This method
        /// only expands the node on OK.
        /// </summary>
        void NewMonitorGroup(Dats dats)
        {
            MonitorGroupTreeNode tn = tvw.SelectedNode as MonitorGroupTreeNode;
            MonitorGroupForm monitorGroupForm = new MonitorGroupForm(dats, tn);
            if (DialogResult.OK == monitorGroupForm.ShowDialog(this))
            {
                if (tn != null)
                {
                    tn.Expand();
                }
            }
        }
        #endregion

        #region HostImport
        /// <summary>
        /// The wizard result is not examined, and no tree node is expanded afterwards. The wizard
        /// is shown without an owner window, unlike the disk importer.
        /// </summary>
        void ImportHostList()
        {
            HostImporterCfg cfg = new HostImporterCfg(GetCurrentDats());
            new HostImporterWizardForm(cfg, true).ShowDialog();
        }
        #endregion

        #region DiskImporter
        /// <summary>
        /// The disk importer wizard is shown modally over this form, and its result is ignored.
        /// </summary>
        void ImportDiskList()
        {
            DiskImporterCfg cfg = new DiskImporterCfg(GetCurrentDats());
            new DiskImporterWizardForm(cfg).ShowDialog(this);
        }
        #endregion

        #region Filters
        /// <summary>
        /// The open dialog starts at UserPreferencesDat.ExportDatPath. The chosen file is read
        /// against the current Dats, and its filters are imported into the selected filter group,
        /// or with null when no filter group is selected.
        /// </summary>
        void ImportFilters()
        {
            Dats dats = GetCurrentDats();
            OpenFileDialog dlg = CBFile.CreateFilterDialog(UserPreferencesDat.ExportDatPath);
            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                FilterExportDat filterExport = new FilterExportDat(dats, dlg.FileName);
                FilterGroupTreeNode fgtn = tvw.SelectedNode as FilterGroupTreeNode;
                filterExport.Import(fgtn);
            }
        }
        #endregion

        #region Connect
        /// <summary>
        /// Called when a connection attempt fails. It reopens the connect dialog with the failing
        /// cfg and exception. On OK it resyncs the tree with the dat, finds the node for the chosen
        /// server and connects it. The wait cursor is restored in finally even if the refresh or
        /// the connect throws.
        /// </summary>
        public void IpcServerConnectFailed(IpcServerCfg cfg, Exception ex)
        {
            IpcServerConnectForm dlg = new IpcServerConnectForm(cfg, ex);
            if (DialogResult.OK == dlg.ShowDialog())
            {
                SetWaitCursor();
                try
                {
                    // The refresh runs before the lookup, so any server in IpcServersDat that has
                    // no node yet gets one and can be found below.
                    RefreshIpcServers();
                    IpcServerTreeNode tn = GetIpcServerTreeNode(dlg.Value);
                    if (tn != null) 
                    {
                        tn.Connect(true);
                    }
                }
                finally
                {
                    SetDefaultCursor();
                }
            }
        }

        #region IpcServersTreeNode
        /// <summary>
        /// Linear scan of the root nodes, matching by Cfg.Id, that returns null when none match.
        /// The foreach casts every root node to IpcServerTreeNode, so a root of any other type
        /// would throw an InvalidCastException.
        /// </summary>
        IpcServerTreeNode GetIpcServerTreeNode(IpcServerCfg cfg)
        {
            foreach (IpcServerTreeNode tn in tvw.Nodes)
            {
                if (tn.Cfg.Id == cfg.Id)
                {
                    return tn;
                }
            }
            return null;
        }

        /// <summary>
        /// Synchronizes the Ipc Server Nodes with the DAT file, where the DAT file is the master record. Any IPC Servers
        /// TreeNodes that were removed from the tree without deleting them from the DAT are added to the tree. Any IPC server
        /// TreeNodes that you deleted by updating the DAT file, such as what happens when you delete IPC Servers, will get
        /// removed from the tree. This will happen each time you refresh the Explorer (past the initial time it loads).
        /// </summary>
        void RefreshIpcServers()
        {
            // The list is created only when a stale node is found. Removal is deferred to a second
            // loop so the collection being enumerated is not changed during the enumeration.
            List<uint> ipcServersThatNeedToBeRemoved = null;

            //This is what we can't see.  Remove TreeNodes that no longer exist in the DAT file after it is refreshed
            //which happens when you re-connect toa service or go into the IPC Servers and delete some.
            foreach (IpcServerTreeNode tn in ipcServerTreeNodes.Values)
            {
                // A null from GetItem means the dat no longer holds this server id, so its node is
                // stale.
                if (IpcServersDat.GetItem(tn.Cfg.Id) == null)
                {
                    if (ipcServersThatNeedToBeRemoved == null)
                    {
                        ipcServersThatNeedToBeRemoved = new List<uint>();
                    }
                    ipcServersThatNeedToBeRemoved.Add(tn.Cfg.Id);
                }
            }
            if (ipcServersThatNeedToBeRemoved != null)
            {
                foreach (uint id in ipcServersThatNeedToBeRemoved)
                {
                    IpcServerTreeNode tn = ipcServerTreeNodes[id];
                    // Disconnect the node before it leaves the tree, so nothing it opened, its
                    // connection included, outlives the server it belonged to.
                    tn.Disconnect();
                    // The node is removed from both the tree and the map, keeping the two in step.
                    tvw.Nodes.Remove(tn);
                    ipcServerTreeNodes.Remove(id);
                }
            }

            //Loop thru dat and add to tree anything that's not there already.  Loop Thru IpcServers that ARE there and synch w/dat
            //if this is a re-connect, which happens when you connect to a new IpcServer. Technically it should'nt need it to re-synch
            // but we're playing it safe.
            foreach (IpcServerCfg cfg in IpcServersDat.Items)
            {
                // Servers new to the dat get a fresh root node. Servers already present only
                // resynchronise their pointer object with the dat.
                if (!ipcServerTreeNodes.ContainsKey(cfg.Id))
                {
                    IpcServerTreeNode tn = new IpcServerTreeNode(this, cfg);
                    AddRootNode(tn);
                }
                else
                {
                    ipcServerTreeNodes[cfg.Id].SynchronizePointerObject();
                }
            }
        }
        #endregion

        /// <summary>
        /// Determines whether to enable or disable the disconnect button on toolbar
        /// </summary>
        public void SetDisconnectServiceButton()
        {
            // The button is enabled only when the selected node belongs to an IPC server that
            // reports IsConnected. Any other case disables it, including no selection or a
            // selection that is not a BaseTreeNode. An exception is shown in a message box instead
            // of propagating to the caller.
            try
            {
                BaseTreeNode tn = tvw.SelectedNode as BaseTreeNode;
                if (tn != null)
                {
                    IpcServerTreeNode ipcServerTreeNode = tn.IpcServerTreeNode;
                    if (ipcServerTreeNode != null && ipcServerTreeNode.IsConnected)
                    {
                        EnableDisconnectServiceButton(true);
                        return;
                    }
                }
                EnableDisconnectServiceButton(false);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #region NewServerManagerConnection
        /// <summary>
        /// Unlike ConnectToService, this never prefills from the selection. It passes a new cfg
        /// whose Host is set to an empty string.
        /// </summary>
        void NewServerManagerConnection()
        {
            IpcServerCfg cfg = new IpcServerCfg();
            cfg.Host = string.Empty;
            ShowConnectToServiceDialogAndConnect(cfg);
        }
        #endregion

        /// <summary>
        /// Passes the selected server's cfg to the dialog, or null when the selection belongs to no
        /// IPC server.
        /// </summary>
        void ConnectToService()
        {
            IpcServerCfg cfg = null;
            IpcServerTreeNode tn = CurrentIpcServerTreeNode;
            if (tn != null)
            {
                cfg = tn.Cfg;
            }
            ShowConnectToServiceDialogAndConnect(cfg);
        }

        /// <summary>
        /// On OK, a server id not yet in ipcServerTreeNodes gets a new root node. A known id reuses
        /// its node, which is disconnected first. Either way the node then takes the dialog's cfg,
        /// becomes the selection and refreshes its children. Cancelling changes nothing.
        /// </summary>
        void ShowConnectToServiceDialogAndConnect(IpcServerCfg cfg)
        {
            IpcServerConnectForm dlg = new IpcServerConnectForm(cfg);
            if (DialogResult.OK == dlg.ShowDialog())
            {
                SetWaitCursor();
                IpcServerTreeNode tn;
                if (!ipcServerTreeNodes.ContainsKey(dlg.Value.Id))
                {
                    tn = new IpcServerTreeNode(this, dlg.Value);
                    AddRootNode(tn);
                }
                else
                {
                    tn = ipcServerTreeNodes[dlg.Value.Id];
                    // The existing node is disconnected before its Cfg is replaced, so
                    // RefreshChildren starts from a disconnected node that carries the new
                    // settings.
                    tn.Disconnect();
                }

                tn.Cfg = dlg.Value;
                tvw.SelectedNode = tn;
                tn.RefreshChildren();
            }
        }

        void DisconnectFromService()
        {
            IpcServerTreeNode tn = CurrentIpcServerTreeNode;
            if (tn != null)
            {
                tn.Disconnect();
            }
        }
        #endregion

        #region CurrentBranch
        /// <summary>
        /// Returns the Branch of the selected node, or null when nothing is selected or the
        /// selection is not a BaseTreeNode.
        /// </summary>
        public TreeNode CurrentBranch
        {
            get
            {
                BaseTreeNode tn = tvw.SelectedNode as BaseTreeNode;
                return (tn != null) ? tn.Branch : null;
            }
        }
        #endregion

        #region CurrentIpcServerTreeNode
        /// <summary>
        /// Returns null when the selection is not a BaseTreeNode. Otherwise it returns that node's
        /// IpcServerTreeNode, which may itself be null.
        /// </summary>
        IpcServerTreeNode CurrentIpcServerTreeNode
        {
            get
            {
                BaseTreeNode tn = tvw.SelectedNode as BaseTreeNode;
                if (tn == null) return null;
                return tn.IpcServerTreeNode;
            }
        }
        #endregion

        #region GetCurrentDats
        /// <summary>
        /// Returns the Dats only when the selected node's server has a connected IpcClient. When
        /// the client is disconnected but holds a LastException, that exception is rethrown. Every
        /// other case throws STR_NOT_CONNECTED, including no selection, no server node, a null Dats
        /// or a null client. Callers rely on this throw to stop before opening any dialog.
        /// </summary>
        public Dats GetCurrentDats()
        {
            BaseTreeNode tvn = tvw.SelectedNode as BaseTreeNode;
            if (tvn != null)
            {
                IpcServerTreeNode tn = tvn.IpcServerTreeNode;
                if (tn != null)
                {
                    Dats dats = tn.Dats;
                    if (dats != null && dats.IpcClient != null)
                    {
                        if (dats.IpcClient.IsConnected)
                        {
                            return tn.Dats;
                        }
                        else if (dats.IpcClient.LastException != null)
                        {
                            throw dats.IpcClient.LastException;
                        }
                    }
                }
            }
            throw new Exception(Properties.Resources.STR_NOT_CONNECTED);
        }
        #endregion

        #region New Report
        /// <summary>
        /// The report type is chosen first. Cancelling that dialog creates nothing, and the tree is
        /// not expanded.
        /// </summary>
        void NewReport()
        {
            Dats dats = GetCurrentDats();
            ReportGroupTreeNode tn = tvw.SelectedNode as ReportGroupTreeNode;
            SelectReportTypeForm reportsTypesForm = new SelectReportTypeForm(dats);
            if (DialogResult.OK == reportsTypesForm.ShowDialog())
            {
                ReportCfgDocumentViewCtrl ctrl = new ReportCfgDocumentViewCtrl();
                ReportCfg cfg = new ReportCfg(dats);
                // CreateBaseCfg fills the new cfg with the base settings of the chosen report
                // type.
                ReportFactory.CreateBaseCfg(reportsTypesForm.Def.Type, cfg);
                // The name embeds the type's display name. For example, a Def.Name of "Disk" gives
                // the base "New Disk Report", which GetNextAvailableName then makes unique within
                // ReportsDat.
                cfg.Name = dats.ReportsDat.GetNextAvailableName(string.Format("New {0} Report", reportsTypesForm.Def.Name));

                if (tn != null)
                {
                    cfg.GroupAssignmentsCfg.MoveGroup(tn.GroupId);
                }

                // As in NewAutoConfig, the report is only opened in an editing view, not saved
                // here.
                AddDocumentView(cfg.PropertiesDocumentViewKey, cfg.Name, Properties.Resources.report, ctrl);
                ctrl.Initialize(cfg.Dats, cfg);
                if (tvw.SelectedNode != null)
                {
                    tvw.SelectedNode.Expand();
                }
            }
        }
        #endregion

        #region New Report Group
        /// <summary>
        /// Same pattern as NewActionGroup, stored in ReportGroupsDat.
        /// </summary>
        void NewReportGroup(Dats dats)
        {
            ReportGroupTreeNode tn = tvw.SelectedNode as ReportGroupTreeNode;
            AddGroupForm addGroupForm = new AddGroupForm();
            if (DialogResult.OK == addGroupForm.ShowDialog(this))
            {
                ReportGroupCfg cfg = new ReportGroupCfg(dats, addGroupForm.GroupName);
                if (tn != null) { cfg.ParentId = tn.GroupId; }
                dats.ReportGroupsDat.AddItem(cfg, true);
                if (tn != null)
                {
                    tn.Expand();
                }
            }
        }
        #endregion

        #region SynchronizeReportViews
        /// <summary>
        /// When the report data goes back to the Executive Service, then any new report have IDs now assigned to them.
        /// We need to tell any report views to refresh their PkIds so we can properly update them from the GUI, in case
        /// someone pulls a bonehead move and drops a new report to a task and hits OK WITHOUT saving the report (which we
        /// allow).  
        /// So after execution, we need to make sure we just always call sych on all opened Report Dat Files and synch 
        /// them given the new IDs that are in the report file.
        /// </summary>
        public void SynchronizeReportViews()
        {
            //This loop iterates thru every OPEN report document.  If report is NOT open, then it's just skipped,
            //because when it's opened again with new data, it will get the new Pk Ids when it makes a new view.
            foreach (ToolWindow toolWindow in dockManager.ToolWindows)
            {
                // Only the first control of each tool window is checked, and windows with no
                // controls are skipped. A single control can be both a report view and an
                // IOnReportsUpdated, in which case both calls are made.
                if (toolWindow.Controls.Count > 0)
                {
                    BaseReportDocumentViewCtrl view = toolWindow.Controls[0] as BaseReportDocumentViewCtrl;
                    if (view != null)
                    {
                        view.SynchronizePointerObject();
                    }

                    IOnReportsUpdated onReportsUpdated = toolWindow.Controls[0] as IOnReportsUpdated;
                    if (onReportsUpdated != null)
                    {
                        onReportsUpdated.OnReportsDatUpdated();
                    }
                }
            }
        }
        #endregion

        #region NotifyReportCfgUpdated
        /// <summary>
        /// When the user saves a report, go find any reports in his Explorer and notify them that the report has been updated.
        /// </summary>
        public void NotifyReportCfgUpdated(ReportCfg cfg)
        {
            // The view is looked up by the cfg's ExplorerDocumentViewKey. Nothing happens when no
            // such view is open or when the view found is not a report view.
            BaseReportDocumentViewCtrl report = GetDocumentView(cfg.ExplorerDocumentViewKey, false) as BaseReportDocumentViewCtrl;
            if (report != null)
            {
                report.NotifyReportCfgUpdated(cfg);
            }
        }
        #endregion

        #region New Schedules
        /// <summary>
        /// Same flow as NewAction. ScheduleCfgForm gets the group id, which is 0 unless a
        /// ScheduleGroupTreeNode is selected.
        /// </summary>
        void NewSchedule()
        {
            Dats dats = GetCurrentDats();
            uint groupId = 0;
            ScheduleGroupTreeNode tn = tvw.SelectedNode as ScheduleGroupTreeNode;
            if (tn != null) { groupId = tn.GroupId; }
            ScheduleCfgForm cfgForm = new ScheduleCfgForm(dats, groupId);
            if (DialogResult.OK == cfgForm.ShowDialog(this))
            {
                if (tn != null)
                {
                    tn.Expand();
                }
            }
        }
        #endregion

        #region New ScheduleGroups
        /// <summary>
        /// Same pattern as NewActionGroup, stored in ScheduleGroupsDat.
        /// </summary>
        void NewScheduleGroup(Dats dats)
        {
            ScheduleGroupTreeNode tn = tvw.SelectedNode as ScheduleGroupTreeNode;
            AddGroupForm addGroupForm = new AddGroupForm();
            if (DialogResult.OK == addGroupForm.ShowDialog(this))
            {
                ScheduleGroupCfg cfg = new ScheduleGroupCfg(dats, addGroupForm.GroupName);
                if (tn != null) { cfg.ParentId = tn.GroupId; }
                dats.ScheduleGroupsDat.AddItem(cfg, true);
                if (tn != null)
                {
                    tn.Expand();
                }
            }
        }
        #endregion
        #endregion
    }
}
