/*
 * Partial MainViewModel covering hosts, templates, reports and filters. Most members are thin
 * client calls: each passes InvokeMethodAsync an object id read from cd (null when cd is null), an
 * IHosts, ITemplates, IReports or ILogRepository member name taken with nameof, and an argument
 * array that starts with this; the boxed result is then cast to the type the caller expects. The
 * tree builders copy the top-level groups and objects of the shared HostVMs, TemplateVMs and
 * ReportVMs lists into new picker trees with their own checkbox settings. The ViewDoc overloads
 * either reuse an open document through ViewDetail, ViewDoc<T> or GetDocument, or add a new one
 * with AddDocView.
 */
#region Imports

using Gartaro.Shared;
using Gartaro.Shared.Models;
using Gartaro.Shared.Models.Hosts;
using Gartaro.Shared.Models.Reports;
using Gartaro.Shared.Models.Reports.EventLog;
using Gartaro.Shared.Models.Reports.GraphAuditLog;
using Gartaro.Shared.Models.Reports.HashCheck;
using Gartaro.Shared.Models.Reports.Syslog;
using Gartaro.Shared.Models.Reports.TextLogChange;
using Gartaro.Shared.Models.Templates;
using Gartaro.Shared.Models.Templates.HashCheck;
using Gartaro.Shared.Models.Templates.LogConsolidation;
using Gartaro.Shared.Models.Templates.SnmpTrapForwarding;
using Gartaro.Shared.Response;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using XPlatformShared.Data;
using XPlatformShared.Protocols;
#endregion

namespace ServerManagerLibrary
{
    public partial class MainViewModel : BaseViewModel
    {

        #region Properties

        /// <summary>
        /// Passes the method name "Unassign" as a literal string rather than through nameof, along
        /// with the monitor model's key and the group's Id.
        /// </summary>
        public async Task UnassignMonitorFromGroup(MonitorHierarchyViewModel objectVM, GroupViewModel groupVM)
        {
            await InvokeMethodAsync(cd?.MonitorHierarchysOid, "Unassign", new object[] { this, objectVM.Model.Key, groupVM.Id }, null, null);
        }
        /// <summary>
        /// Builds a new HostModel on every read from the IPC server settings' host and copies the
        /// user, password and domain onto it, so edits to a returned instance are not seen by later
        /// reads; null while cd is null.
        /// </summary>
        public HostModel IpcHost => this.cd == null ? null : new HostModel(this.cd.IpcServerModel.Host)
        {
            UserName = this.cd.IpcServerModel.User,
            Pswd = this.cd.IpcServerModel.Pswd,
            Domain = this.cd.IpcServerModel.Domain
        };
        /// <summary>
        /// Looks the IPC host up by name in HostVMs; if it is not listed, falls back to a new
        /// HostModel that carries only the name, so this never yields null itself.
        /// </summary>
        public HostModel ServiceHost => this.HostVMs.GetObjectModel(IpcHostName) ?? new HostModel(IpcHostName);
        /// <summary>
        /// Because ServiceHost.Name is always the IPC host name, this relies on GetHostViewModel's
        /// fallback and returns a view model even when the host is not in HostVMs.
        /// </summary>
        public HostViewModel GetLocalHostViewModel()
        {
            return GetHostViewModel(ServiceHost.Name);
        }
        /// <summary>
        /// Read through CD rather than cd; null whenever CD is null.
        /// </summary>
        public string ServerLocalHostname => this.CD?.ServerLocalHostName;
        /// <summary>
        /// Resolves a host by name. If the list has no match, only the service host's name,
        /// compared case-insensitively, gets a fallback: for example, "SRV01" matches a service
        /// host named "srv01" and gets a new HostViewModel parented to HostVMs. That fallback is
        /// built again on each call and is not stored here. Any other unknown name, and a null
        /// name, returns null.
        /// </summary>
        public HostViewModel GetHostViewModel(string host)
        {
            if (host == null) return null;
            HostViewModel hostVM = this.HostVMs.GetObjectViewModel(host);
            if (hostVM == null && host.Equals(ServiceHost.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                hostVM = new HostViewModel(this.HostVMs, this.ServiceHost);
            }
            return hostVM;
        }
        /// <summary>
        /// Only the service host gets the fallback, so this returns null when the server's local
        /// name is neither listed nor equal to the service host name.
        /// </summary>
        public HostViewModel GetServerLocalHostnameViewModel()
        {
            return GetHostViewModel(ServerLocalHostname);
        }

        #endregion

        #region Methods
        #region Hosts
        /// <summary>
        /// Sends only the wrapped models, not the view models. The result cast yields null for a
        /// null reply and throws InvalidCastException if the reply is not a HostModel array.
        /// </summary>
        public async Task<HostModel[]> AddNetworkResourceModels(uint parentGroupId, List<NetworkResourceViewModel> vms)
        {
            var mdls = vms.Select(i => i.Model).ToArray();
            var result = (HostModel[])await InvokeMethodAsync(cd?.HostsOid, nameof(IHosts.AddNetworkResourceModels), new object[] { this, parentGroupId, mdls }, null, null);
            return result;
        }
        /// <summary>
        /// Convenience overload that passes 0 as the parent group id.
        /// </summary>
        public Task<HostModel[]> AddDirectoryEntryModels(List<DirectoryEntryViewModel> vms)
        {
            return AddDirectoryEntryModels(0, vms);
        }
        public async Task<HostModel[]> AddDirectoryEntryModels(uint parentGroupId, List<DirectoryEntryViewModel> vms)
        {
            var mdls = vms.Select(i => i.Model).ToArray();
            var result = (HostModel[])await InvokeMethodAsync(cd?.HostsOid, nameof(IHosts.AddDirectoryEntryModels), new object[] { this, parentGroupId, mdls }, null, null);
            return result;
        }
        /// <summary>
        /// ViewDetail returns false when it did not show an existing document, and only then is a
        /// new host properties document added.
        /// </summary>
        public void ViewDoc(HostViewModel vm)
        {
            if (!this.ViewDetail<HostPropertiesDocViewModel>(vm))
            {
                AddDocView(new HostPropertiesDocViewModel(vm.Model));
            }
        }
        /// <summary>
        /// Exactly one host opens the single-host document; zero or several hosts go to the batch
        /// document, so an empty list still creates a batch view.
        /// </summary>
        public void ViewDocs(List<HostViewModel> vms)
        {
            if (vms.Count == 1)
            {
                ViewDoc(vms[0]);
            }
            else
            {
                var vm = new BatchHostPropertiesDocViewModel(vms);
                AddDocView(vm);
            }
        }
        /// <summary>
        /// The four Test methods differ only in the remote method name; each forwards
        /// progressCallback and passes no cancellation source.
        /// </summary>
        public async Task TestWindows(HostModel model, OnProgressDelegate progressCallback)
        {
            await InvokeMethodAsync(cd?.HostsOid, nameof(IHosts.TestWindows), new object[] { this, model }, progressCallback, null);
        }
        public async Task TestSftp(HostModel model, OnProgressDelegate progressCallback)
        {
            await InvokeMethodAsync(cd?.HostsOid, nameof(IHosts.TestSftp), new object[] { this, model }, progressCallback, null);
        }
        public async Task TestFtp(HostModel model, OnProgressDelegate progressCallback)
        {
            await InvokeMethodAsync(cd?.HostsOid, nameof(IHosts.TestFtp), new object[] { this, model }, progressCallback, null);
        }
        public async Task TestSnmp(HostModel model, OnProgressDelegate progressCallback)
        {
            await InvokeMethodAsync(cd?.HostsOid, nameof(IHosts.TestSnmp), new object[] { this, model }, progressCallback, null);
        }
        /// <summary>
        /// Fetches a host's child nodes from the remote GetChildren call.
        /// </summary>
        public async Task<NodeModel[]> GetModels(HostModel m)
        {
            var result = await InvokeMethodAsync(cd?.HostsOid, nameof(IHosts.GetChildren), new object[] { this, m }, null, null);
            return (NodeModel[])result;
        }
        /// <summary>
        /// Builds a detached copy of the host tree for pickers. ReferenceModels links the new root
        /// to HostVMs before any children are added. Top-level groups with Id 0 or below are
        /// skipped along with their contents; each kept group is added first and then filled
        /// recursively by LoadAllGroupAndObjectChildren. Groups show the group checkbox setting and
        /// hosts the object one. Top-level nodes that are neither groups nor hosts are ignored.
        /// </summary>
        public HostsViewModel GetHostTree(bool displayGroupCheckBox, bool displayObjectCheckBox)
        {
            HostsViewModel vm = new HostsViewModel() { DisplayChildren = false, DisplayCheckBox = displayGroupCheckBox, DisplayObjectCheckBoxes = displayObjectCheckBox };
            vm.ReferenceModels(HostVMs);
            foreach (TreeNodeViewModel node in HostVMs.Children)
            {
                if (node is HostGroupViewModel)
                {
                    HostGroupViewModel groupVM = node as HostGroupViewModel;
                    if (node.Id > 0)
                    {
                        var vmChild = new HostGroupViewModel(vm, groupVM.Model, false) { DisplayChildren = false, DisplayCheckBox = displayGroupCheckBox, DisplayObjectCheckBoxes = displayObjectCheckBox };
                        vm.AddChild(vmChild, false);
                        vmChild.LoadAllGroupAndObjectChildren();
                    }
                }
                else if (node is HostViewModel)
                {
                    HostViewModel hostVM = node as HostViewModel;
                    var vmChild = new HostViewModel(vm, hostVM.Model, true) { DisplayCheckBox = displayObjectCheckBox };
                    vm.AddChild(vmChild, false);
                }
            }
            vm.IsExpanded = true;
            return vm;
        }
        /// <summary>
        /// This overload only starts the UI browse command; the async overload below loads the
        /// children of a node.
        /// </summary>
        public void BrowseActiveDirectory(BaseViewModel parentVM = null)
        {
            Commands.BrowseActiveDirectory(parentVM);
        }
        /// <summary>
        /// Expands one directory node on demand with the remote BrowseActiveDirectory call.
        /// </summary>
        public async Task BrowseActiveDirectory(DirectoryEntryViewModel vm)
        {
            try
            {
                // A root node is queried only while its single child is the loading placeholder,
                // so a root that was already expanded is not fetched again. Nodes that have a
                // parent skip this check and are queried on every call.
                if (vm.Parent == null)
                {
                    if (vm.Children.Count != 1 || vm.Children[0] is LoadingViewModel == false) return;
                }
                // The early return above is also inside the try, so finally resets IsRunning on
                // that path as well.
                vm.IsRunning = true;
                DirectoryEntryModel[] models = (DirectoryEntryModel[])await InvokeMethodAsync(cd?.HostsOid, nameof(IHosts.BrowseActiveDirectory), new object[] { this, vm.Model }, null, null);
                foreach (var mdl in models)
                {
                    var child = new DirectoryEntryViewModel(vm, mdl);
                    // Server entries are marked as last nodes, and each child copies the parent's
                    // checked state so a checked branch stays checked as it expands.
                    child.IsLastNode = child.IsServer;
                    child.IsChecked = vm.IsChecked;
                    // Duplicates are skipped through Contains, so repeated browsing adds only
                    // entries that are not already present under the view model's equality.
                    if (!vm.Children.Contains(child))
                    {
                        vm.AddChild(child, false);
                    }
                }
                // An empty reply removes the placeholder so the node stops showing as loading.
                if (models.Count() == 0)
                {
                    vm.RemoveLoadingViewModel();
                }
            }
            finally
            {
                // Runs on success, on an early return and on a failed remote call, so the busy
                // flag is always cleared.
                vm.IsRunning = false;
            }
        }
        public void BrowseNetwork(BaseViewModel parentVM = null)
        {
            Commands.BrowseNetwork( parentVM);
        }
        /// <summary>
        /// Same on-demand expansion as BrowseActiveDirectory, but duplicates are found by child Id
        /// and the parent's checked state is not copied.
        /// </summary>
        public async Task BrowseNetwork(NetworkResourceViewModel vm)
        {
            try
            {
                if (vm.Parent == null)
                {
                    if (vm.Children.Count != 1 || vm.Children[0] is LoadingViewModel == false) return;
                }
                vm.IsRunning = true;
                NetworkResourceModel[] models = (NetworkResourceModel[])await InvokeMethodAsync(cd?.HostsOid, nameof(IHosts.BrowseNetwork), new object[] { this, vm.Model }, null, null);
                foreach (var mdl in models)
                {
                    var child = new NetworkResourceViewModel(vm, mdl);
                    child.IsLastNode = child.IsServer;
                    if (!vm.Contains<NetworkResourceViewModel>(child.Id))
                    {
                        vm.AddChild(child, false);
                    }
                }
                if (models.Count() == 0)
                {
                    vm.RemoveLoadingViewModel();
                }
            }
            finally
            {
                vm.IsRunning = false;
            }
        }
        /// <summary>
        /// Groups-only copy of the host tree for choosing a parent group. Top-level groups with Id
        /// 0 or below are skipped, and kept groups are not filled recursively here.
        /// </summary>
        public HostsViewModel GetHostGroupViewModels()
        {
            HostsViewModel vm = new HostsViewModel() { DisplayChildren = false };
            vm.ReferenceGroupModels(HostVMs);
            foreach (TreeNodeViewModel node in HostVMs.Children)
            {
                HostGroupViewModel groupVM = node as HostGroupViewModel;
                if (groupVM != null && groupVM.Id > 0)
                {
                    vm.AddChild(new HostGroupViewModel(vm, groupVM.Model), false);
                }
            }
            vm.IsExpanded = true;
            return vm;
        }
        /// <summary>
        /// GetInventory, GetInventoryEx and RefreshInventory send only the host Id, whereas
        /// GetDiskSpace takes a HostModel and sends its Id.
        /// </summary>
        public async Task<HostInventoryModel> GetInventory(HostViewModel hostVM)
        {
            var inv = (HostInventoryModel)await InvokeMethodAsync(cd?.HostsOid, nameof(IHosts.GetInventory), new object[] { this, hostVM.Id }, null, null);
            return inv;
        }
        public async Task<DataTableEx[]> GetInventoryEx(HostViewModel hostVM)
        {
            var inv = (DataTableEx[])await InvokeMethodAsync(cd?.HostsOid, nameof(IHosts.GetInventoryEx), new object[] { this, hostVM.Id }, null, null);
            return inv;
        }
        public async Task<DataTableEx[]> RefreshInventory(HostViewModel hostVM)
        {
            var invEx = (DataTableEx[])await InvokeMethodAsync(cd?.HostsOid, nameof(IHosts.RefreshInventory), new object[] { this, hostVM.Id }, null, null);
            return invEx;
        }
        public async Task<DataTableEx> GetDiskSpace(HostModel hostModel)
        {
            var ds = (DataTableEx)await InvokeMethodAsync(cd?.HostsOid, nameof(IHosts.GetDiskSpace), new object[] { this, hostModel.Id }, null, null);
            return ds;
        }
        /// <summary>
        /// Reads inventory without a host argument, returning an array of inventory models.
        /// </summary>
        public async Task<HostInventoryModel[]> ReadInventory()
        {
            var inv = (HostInventoryModel[])await InvokeMethodAsync(cd?.HostsOid, nameof(IHosts.ReadInventory), new object[] { this }, null, null);
            return inv;
        }
        #endregion
        #region Templates
        /// <summary>
        /// Opens a properties document for a new template of the given type. A host view model
        /// passed as sender is stored so the template can be assigned to that host after it is
        /// initialized. Exceptions are shown with Commands.DisplayException rather than thrown to
        /// the caller.
        /// </summary>
        public void CreateTemplate(object sender, TemplateTypes templateType, TemplateSubTypes? subType = null)
        {
            try
            {
                var m = new TemplateModel(templateType);
                // Only log consolidation uses subType: EventLogConsolidation sets LogType to
                // EventLog and SyslogConsolidation sets it to Syslog. Any other value, or null,
                // keeps the LogType that the TemplateModel constructor set.
                if (templateType == TemplateTypes.LogConsolidation)
                {
                    var logModel = m.TypeModel as LogConsolidationModel;
                    if (logModel != null)
                    {
                        switch (subType)
                        {
                            case TemplateSubTypes.EventLogConsolidation: logModel.LogType = LogTypes.EventLog; break;
                            case TemplateSubTypes.SyslogConsolidation: logModel.LogType = LogTypes.Syslog; break;
                            default: break;
                        }
                    }
                }
                TemplateViewModel tviewModel = new TemplateViewModel(TemplateVMs, m, false);
                if (tviewModel != null)
                {
                    var vmh = sender as HostViewModel;
                    if (vmh != null)
                    {
                        tviewModel.AssignToHostAfterInitialization = vmh;
                    }
                    // Calls the ViewDoc(TemplateViewModel) overload, which chooses between a new
                    // and a reused document from the model's IsNew flag.
                    ViewDoc(tviewModel);
                }
                else
                {
                    var vm = sender as TemplateGroupViewModel ?? this.TemplateVMs;
                    this.ViewDoc(new TemplateViewModel(vm, new TemplateModel()));
                }
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        #region Tree
        /// <summary>
        /// Template picker tree limited to one TemplateTypes value. Groups are copied as in
        /// GetHostTree. Top-level templates are kept only when the new root's FilterOutModel,
        /// configured by the type given to its constructor, does not reject them. Nodes that are
        /// neither groups nor templates are skipped.
        /// </summary>
        public TemplatesViewModel GetTemplateTree(bool displayGroupCheckBox, bool displayObjectCheckBox, TemplateTypes type)
        {
            TemplatesViewModel vm = new TemplatesViewModel(type) { DisplayChildren = false, DisplayCheckBox = displayGroupCheckBox, DisplayObjectCheckBoxes = displayObjectCheckBox };
            vm.ReferenceModels(TemplateVMs);
            foreach (TreeNodeViewModel node in TemplateVMs.Children)
            {
                if (node is TemplateGroupViewModel)
                {
                    TemplateGroupViewModel groupVM = node as TemplateGroupViewModel;
                    if (node.Id > 0)
                    {
                        var vmChild = new TemplateGroupViewModel(vm, groupVM.Model, false) { DisplayChildren = false, DisplayCheckBox = displayGroupCheckBox, DisplayObjectCheckBoxes = displayObjectCheckBox };
                        vm.AddChild(vmChild, false);
                        vmChild.LoadAllGroupAndObjectChildren();
                    }
                }
                else
                {
                    TemplateViewModel templateVM = node as TemplateViewModel;
                    if (templateVM != null && !vm.FilterOutModel(templateVM.Model))
                    {
                        var vmChild = new TemplateViewModel(vm, templateVM.Model, true) { DisplayCheckBox = displayObjectCheckBox };
                        vm.AddChild(vmChild, false);
                    }
                }
            }
            vm.IsExpanded = true;
            return vm;
        }
        /// <summary>
        /// Same construction as the overload above, but the filter is set from a TemplateSubTypes
        /// value, which defaults to All.
        /// </summary>
        public TemplatesViewModel GetTemplateTree(bool displayGroupCheckBox, bool displayObjectCheckBox, TemplateSubTypes type = TemplateSubTypes.All)
        {
            TemplatesViewModel vm = new TemplatesViewModel(type) { DisplayChildren = false, DisplayCheckBox = displayGroupCheckBox, DisplayObjectCheckBoxes = displayObjectCheckBox };
            vm.ReferenceModels(TemplateVMs);
            foreach (TreeNodeViewModel node in TemplateVMs.Children)
            {
                if (node is TemplateGroupViewModel)
                {
                    TemplateGroupViewModel groupVM = node as TemplateGroupViewModel;
                    if (node.Id > 0)
                    {
                        var vmChild = new TemplateGroupViewModel(vm, groupVM.Model, false) { DisplayChildren = false, DisplayCheckBox = displayGroupCheckBox, DisplayObjectCheckBoxes = displayObjectCheckBox };
                        vm.AddChild(vmChild, false);
                        vmChild.LoadAllGroupAndObjectChildren();
                    }
                }
                else
                {
                    TemplateViewModel templateVM = node as TemplateViewModel;
                    if (templateVM != null && !vm.FilterOutModel(templateVM.Model))
                    {
                        var vmChild = new TemplateViewModel(vm, templateVM.Model, true) { DisplayCheckBox = displayObjectCheckBox };
                        vm.AddChild(vmChild, false);
                    }
                }
            }
            vm.IsExpanded = true;
            return vm;
        }
        /// <summary>
        /// Groups-only copy of the template tree; top-level groups with Id 0 or below are left out.
        /// Unlike the host version, DisplayChildren keeps its constructor default.
        /// </summary>
        public TemplatesViewModel GetTemplateGroupViewModels()
        {
            TemplatesViewModel vm = new TemplatesViewModel();
            vm.ReferenceGroupModels(TemplateVMs);
            foreach (TreeNodeViewModel node in TemplateVMs.Children)
            {
                TemplateGroupViewModel groupVM = node as TemplateGroupViewModel;
                if (groupVM != null && groupVM.Id > 0)
                {
                    vm.AddChild(new TemplateGroupViewModel(vm, groupVM.Model), false);
                }
            }
            vm.IsExpanded = true;
            return vm;
        }
        #endregion
        #region Associations
        /// <summary>
        /// Fast path: a log shown directly under a template already knows its template. Otherwise
        /// the log repository is asked which template links this host and log. A reply of 0 means
        /// none was found and gives null.
        /// </summary>
        async Task<TemplateViewModel> GetTemplateViewModel(LogRepositoryLogViewModel logVM)
        {
            TemplateViewModel vm = logVM.Parent as TemplateViewModel;
            if (vm != null)
            {
                return vm;
            }
            var id = await GetTemplatelId(logVM);
            return id > 0 ? this.GetTemplateViewModel(id) : null;

        }
        /// <summary>
        /// Same lookup as GetTemplateViewModel, but returns the model from TemplateVMs rather than
        /// the view model.
        /// </summary>
        async Task<TemplateModel> GetTemplateModel(LogRepositoryLogViewModel logVM)
        {
            TemplateViewModel vm = logVM.Parent as TemplateViewModel;
            if (vm != null)
            {
                return vm.Model;
            }
            var id = await GetTemplatelId(logVM);
            var result = id > 0 ? this.TemplateVMs.GetObjectModel(id) : null;
            return result;
        }
        async Task<TemplateModel> GetTemplateModel(LogRepositoryLogModel log)
        {
            // Unboxing to uint succeeds only if the reply is a boxed uint; a null reply throws
            // here.
            uint id = (uint)await InvokeMethodAsync(cd?.LogRepositoryOid, nameof(ILogRepository.GetTemplateFromHostAndLog), new object[] { this, log }, null, null);
            return id > 0 ? this.TemplateVMs.GetObjectModel(id) : null;
        }
        /// <summary>
        /// Wraps the log view model's type, host name and key in a LogRepositoryLogModel with id 0,
        /// so the server matches on those fields. HostModel must be non-null.
        /// </summary>
        public async Task<uint> GetTemplatelId(LogRepositoryLogViewModel logVM)
        {
            LogRepositoryLogModel log = new LogRepositoryLogModel(0, logVM.LogType, logVM.HostModel.Name, logVM.Key);
            return (uint)await InvokeMethodAsync(cd?.LogRepositoryOid, nameof(ILogRepository.GetTemplateFromHostAndLog), new object[] { this, log }, null, null);
        }
        #endregion

        /// <summary>
        /// Unwraps the view model and defers to the model overload.
        /// </summary>
        public Task<NodeModel[]> GetModels(TemplateViewModel vm)
        {
            return GetModels(vm.Model);
        }
        public async Task<NodeModel[]> GetModels(TemplateModel m)
        {
            var result = await InvokeMethodAsync(cd?.TemplatesOid, nameof(ITemplates.GetChildren), new object[] { this, m }, null, null);
            return (NodeModel[])result;
        }
        /// <summary>
        /// A null id returns null without searching TemplateVMs.
        /// </summary>
        public TemplateViewModel GetTemplateViewModel(uint? id)
        {
            if (id == null) return null;
            return TemplateVMs.GetObjectViewModel(id);
        }
        /// <summary>
        /// A call with one argument binds to ViewDoc(TemplateModel) below, not to this overload.
        /// For a new model, a view model with no parent is built, and a host name that resolves
        /// through GetHostViewModel is kept for assignment after initialization. An existing model
        /// is looked up by Id, so the view model from TemplateVMs is the one shown.
        /// </summary>
        public void ViewDoc(TemplateModel m, string host=null)
        {
            if (m.IsNew)
            {
                var vm = new TemplateViewModel(null, m, false);
                if (!string.IsNullOrEmpty(host))
                {
                    var h = GetHostViewModel(host);
                    if (h != null)
                    {
                        vm.AssignToHostAfterInitialization = h;
                    }
                }
                ViewDoc(vm);
                return;
            }
            ViewDoc(this.TemplateVMs.GetObjectViewModel(m.Id) as TemplateViewModel);
        }
        public void ViewDoc(TemplateViewModel vm)
        {
            // New templates skip the reuse lookup, so opening two new templates gives two separate
            // documents.
            if (vm.Model.IsNew)
            {
                AddDocView(new TemplatePropertiesDocViewModel(vm.Model));
            }
            else if (!this.ViewDetail<TemplatePropertiesDocViewModel>(vm))
            {
                AddDocView(new TemplatePropertiesDocViewModel(vm.Model));
            }
        }
        /// <summary>
        /// Same rule as the view-model overload, but an existing document is matched by model
        /// through ViewDoc&lt;T&gt;.
        /// </summary>
        public void ViewDoc(TemplateModel m)
        {
            if (m.IsNew)
            {
                AddDocView(new TemplatePropertiesDocViewModel(m));
            }
            else if (!this.ViewDoc<TemplatePropertiesDocViewModel>(m))
            {
                AddDocView(new TemplatePropertiesDocViewModel(m));
            }
        }
        /// <summary>
        /// Always opens the batch document, even for a single template, unlike the host ViewDocs.
        /// </summary>
        public void ViewDoc(List<TemplateViewModel> vms)
        {
            var vm = new BatchTemplateDocViewModel(vms);
            AddDocView(vm);
        }

        #endregion

        #region Report
        #region Tree
        /// <summary>
        /// The new report goes under the report group passed as sender, or under the root ReportVMs
        /// otherwise. It opens through ViewDoc(ReportViewModel), which sends a non-error report on
        /// to ViewDoc(ReportModel). Failures are displayed rather than thrown.
        /// </summary>
        public void CreateReport(object sender)
        {
            try
            {
                TreeNodeViewModel parent = sender as ReportGroupViewModel ?? this.ReportVMs;
                this.ViewDoc(new ReportViewModel(parent, new ReportModel()));
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }
        /// <summary>
        /// Report picker tree. Top-level groups need Id greater than 0 and are filled recursively;
        /// top-level reports are copied with no filter.
        /// </summary>
        public ReportsViewModel GetReportTree(bool displayGroupCheckBox, bool displayObjectCheckBox)
        {
            ReportsViewModel vm = new ReportsViewModel() { DisplayChildren = false, DisplayCheckBox = displayGroupCheckBox, DisplayObjectCheckBoxes = displayObjectCheckBox };
            vm.ReferenceModels(ReportVMs);
            foreach (TreeNodeViewModel node in ReportVMs.Children)
            {
                if (node is ReportGroupViewModel)
                {
                    ReportGroupViewModel groupVM = node as ReportGroupViewModel;
                    if (node.Id > 0)
                    {
                        var vmChild = new ReportGroupViewModel(vm, groupVM.Model, false) { DisplayChildren = false, DisplayCheckBox = displayGroupCheckBox, DisplayObjectCheckBoxes = displayObjectCheckBox };
                        vm.AddChild(vmChild, false);
                        vmChild.LoadAllGroupAndObjectChildren();
                    }
                }
                else
                {
                    ReportViewModel reportVM = node as ReportViewModel;
                    if (reportVM != null)
                    {
                        var vmChild = new ReportViewModel(vm, reportVM.Model, true) { DisplayCheckBox = displayObjectCheckBox };
                        vm.AddChild(vmChild, false);
                    }
                }
            }
            vm.IsExpanded = true;
            return vm;
        }
        /// <summary>
        /// Unlike the host and template versions, groups are not filtered by Id here, so every
        /// top-level report group is copied.
        /// </summary>
        public ReportsViewModel GetReportGroupViewModels()
        {
            ReportsViewModel vm = new ReportsViewModel();
            vm.ReferenceGroupModels(ReportVMs);
            foreach (TreeNodeViewModel node in ReportVMs.Children)
            {
                ReportGroupViewModel groupVM = node as ReportGroupViewModel;
                if (groupVM != null)
                {
                    vm.AddChild(new ReportGroupViewModel(vm, groupVM.Model), false);
                }
            }
            vm.IsExpanded = true;
            return vm;
        }
        #endregion

        /// <summary>
        /// Makes sure a properties document exists and then runs it.
        /// </summary>
        public async Task ExecuteVerbose(ReportViewModel vm)
        {
            var doc = GetDocument<ReportPropertiesDocViewModel>(vm);
            if (doc == null)
            {
                AddDocView(new ReportPropertiesDocViewModel(vm.Model));
            }
            // AddDocView's result is not used, so the document is looked up again; if that lookup
            // still fails, nothing runs.
            doc = GetDocument<ReportPropertiesDocViewModel>(vm);
            if (doc != null)
                await doc.Execute();
        }
        public ReportModel GetReportModel(uint id)
        {
            return ReportVMs.GetObjectModel(id);
        }
        public ReportViewModel GetReportViewModel(uint id)
        {
            return ReportVMs.GetObjectViewModel(id) as ReportViewModel;
        }
        public ReportsViewModel GetReportViewModels()
        {
            ReportsViewModel vm = new ReportsViewModel();
            // Only top-level reports are listed; report groups at the top level are skipped.
            foreach (ReportViewModel node in ReportVMs.Children.OfType<ReportViewModel>())
            {
                vm.AddChild(new ReportViewModel(vm, node.Model, true), false);
            }
            vm.IsExpanded = true;
            return vm;
        }
        /// <summary>
        /// When a properties document is already open, it is brought to the front and moved back to
        /// its first tab (index 0).
        /// </summary>
        public void ViewDoc(ReportModel m)
        {
            var doc = GetDocument<ReportPropertiesDocViewModel>(m);
            if (doc == null)
            {
                AddDocView(new ReportPropertiesDocViewModel(m));
                return;
            }
            OpenDocumentView(doc);
            doc.SelectedTabIndex = 0;
        }
        /// <summary>
        /// Error reports open their content view; every other report opens its properties document.
        /// </summary>
        public void ViewDoc(ReportViewModel vm)
        {
            var evm = vm as ErrorReportViewModel;
            if (evm != null)
            {
                ViewReport(evm);
            }
            else ViewDoc(vm.Model);
        }
        /// <summary>
        /// Asks the reports service for the children of the report's model.
        /// </summary>
        public async Task<NodeModel[]> GetModels(ReportViewModel vm)
        {
            var result = await InvokeMethodAsync(cd?.ReportsOid, nameof(IReports.GetChildren), new object[] { this, vm.Model }, null, null);
            return (NodeModel[])result;
        }
        #region Content
        /// <summary>
        /// Before creating a content view, open documents are searched for one with the same report
        /// Id; the first match is brought to the front. With refresh set, that document's refresh
        /// starts without being awaited, so this method returns before the refresh finishes.
        /// </summary>
        public void ViewReport(ReportViewModel vm, bool refresh=false)
        {
            var docList = this.DocumentVMs;
            foreach (var doc in docList)
            {
                var cvm = doc as IReportContentViewModel;
                if (cvm != null && cvm.Id == vm.Id)
                {
                    OpenDocumentView(doc);
                    if (refresh)
                    {
                        cvm.RefreshAsync().FireAndForget();
                    }
                    return;
                }
            }
            // The lookup here means a copy from a picker tree is shown through its canonical
            // instance.
            var tvm = this.ReportVMs.GetObjectViewModel(vm.Id) as ReportViewModel;//Base backing view model must be in the report view model list
            AddDocView(CreateReportContentViewModel(tvm));
        }
        /// <summary>
        /// Content view creation is left to ReportFactory, which picks the document type for the
        /// report.
        /// </summary>
        private DocumentViewModel CreateReportContentViewModel(ReportViewModel vm)
        {
            return ReportFactory.CreateReportContentViewModel(vm);
        }
        /// <summary>
        /// functionName is any reports service method named by the caller. Unsaved reports send the
        /// whole model; saved ones send only the Id. The reply is cast to T.
        /// </summary>
        public async Task<T> GetReportContent<T>(ReportModel m, string functionName, OnProgressDelegate progressCallback, System.Threading.CancellationTokenSource cts = null)
            where T : BaseModel
        {
            if (m.IsNew)
                return (T)await InvokeMethodAsync(cd?.ReportsOid, functionName, new object[] { this, m }, progressCallback, cts);
            else
                return (T)await InvokeMethodAsync(cd?.ReportsOid, functionName, new object[] { this, m.Id }, progressCallback, cts);
        }
        /// <summary>
        /// Event log overload, picked at compile time by the static type of readerParams. A model
        /// with Id 0 first gets a temporary id from GetTempId, which is written back into the
        /// model, so a second call sees a non-zero Id and skips that step. Temporary reports send
        /// the full model to the temp-report method; others send only the Id.
        /// </summary>
        public async Task<TableReadResponse> GetReportContent(ReportViewModel vm, OnProgressDelegate progressCallback, EventLogReaderParams readerParams)
        {
            if (vm.Model.Id == 0)
            {
                vm.Model.Id = await GetTempId();
            }
            if (vm.IsTemp)
            {
                return (TableReadResponse)await InvokeMethodAsync(cd?.ReportsOid, nameof(IReports.ViewEventLogTableTempReport), new object[] { this, vm.Model, readerParams }, progressCallback, null);
            }
            else
            {
                return (TableReadResponse)await InvokeMethodAsync(cd?.ReportsOid, nameof(IReports.ViewEventLogTableReport), new object[] { this, vm.Model.Id, readerParams }, progressCallback, null);
            }
        }
        /// <summary>
        /// A readerParams whose static type is ReaderParams binds here, to the syslog methods,
        /// following the same temp-id and IsTemp rules as the event log overload.
        /// </summary>
        public async Task<TableReadResponse> GetReportContent(ReportViewModel vm, OnProgressDelegate progressCallback, ReaderParams readerParams)
        {
            if (vm.Model.Id == 0)
            {
                vm.Model.Id = await GetTempId();
            }
            if (vm.IsTemp)
            {
                return (TableReadResponse)await InvokeMethodAsync(cd?.ReportsOid, nameof(IReports.ViewSyslogTableTempReport), new object[] { this, vm.Model, readerParams }, progressCallback, null);
            }
            else
            {
                return (TableReadResponse)await InvokeMethodAsync(cd?.ReportsOid, nameof(IReports.ViewSyslogTableReport), new object[] { this, vm.Model.Id, readerParams }, progressCallback, null);
            }
        }
        /// <summary>
        /// The text log, Graph audit log, SNMP trap and hash check overloads send only the model Id
        /// and do no temp-id step, so a model with Id 0 is sent unchanged.
        /// </summary>
        public async Task<TableReadResponse> GetReportContent(ReportViewModel vm, OnProgressDelegate progressCallback,TextLogReaderParams readerParams)
        {
            return (TableReadResponse)await InvokeMethodAsync(cd?.ReportsOid, nameof(IReports.ViewTextLogTableReport), new object[] { this, vm.Model.Id, readerParams }, progressCallback, null);
        }
        public async Task<TableReadResponse> GetReportContent(ReportViewModel vm, OnProgressDelegate progressCallback, GraphAuditLogReaderParams readerParams)
        {
            return (TableReadResponse)await InvokeMethodAsync(cd?.ReportsOid, nameof(IReports.ViewGraphAuditLogReport), new object[] { this, vm.Model.Id, readerParams }, progressCallback, null);
        }
        public async Task<TableReadResponse> GetReportContent(ReportViewModel vm, OnProgressDelegate progressCallback, SnmpTrapReaderParams readerParams)
        {
            return (TableReadResponse)await InvokeMethodAsync(cd?.ReportsOid, nameof(IReports.ViewSnmpTrapReport), new object[] { this, vm.Model.Id, readerParams }, progressCallback, null);
        }
        public async Task<TableReadResponse> GetReportContent(ReportViewModel vm, OnProgressDelegate progressCallback, HashCheckReaderParams readerParams)
        {
            return (TableReadResponse)await InvokeMethodAsync(cd?.ReportsOid, nameof(IReports.ViewHashCheckReport), new object[] { this, vm.Model.Id, readerParams }, progressCallback, null);
        }
        #endregion
        /// <summary>
        /// Cancel takes an array of report ids, so the single id is wrapped in a one-element array;
        /// ManualCancel takes a single id.
        /// </summary>
        public async Task Cancel(uint reportId)
        {
            await InvokeMethodAsync(cd?.ReportsOid, nameof(IReports.Cancel), new object[] { this, new uint[] { reportId } }, null, null);
        }
        public async Task ManualCancel(uint reportId)
        {
            await InvokeMethodAsync(cd?.ReportsOid, nameof(IReports.ManualCancel), new object[] { this, reportId }, null, null);
        }
        #endregion

        /// <summary>
        /// The filter's parent is the filter group passed as sender, or the root FilterVMs
        /// otherwise. When the sender is a SelectFiltersViewModel, the new FilterModel takes that
        /// view's FilterType. Errors are displayed, not thrown.
        /// </summary>
        public void CreateFilter(object sender)
        {
            try
            {
                TreeNodeViewModel parent = sender as FilterGroupViewModel ?? this.FilterVMs;
                FilterModel m;
                var vm = sender as SelectFiltersViewModel;
                if (vm != null)
                {
                    m = new FilterModel(vm.FilterType);
                }
                else
                {
                    m = new FilterModel();
                }
                ViewDoc(new FilterViewModel(parent, m, true));
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }
        /// <summary>
        /// Same rule as for templates: new filters always get a fresh properties document, and
        /// existing ones reuse an open document through ViewDetail when there is one.
        /// </summary>
        public void ViewDoc(FilterViewModel vm)
        {
            if (vm.Model.IsNew)
            {
                AddDocView(new FilterPropertiesDocViewModel(vm.Model));
            }
            else if (!this.ViewDetail<FilterPropertiesDocViewModel>(vm))
            {
                AddDocView(new FilterPropertiesDocViewModel(vm.Model));
            }
        }
        #endregion
    }

}
