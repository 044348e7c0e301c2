/*
 * Backs the hosts branch of the explorer tree: it builds host and host-group nodes and keeps the
 * templates and reports assigned to host groups in step with the rest of the explorer. Change
 * notifications arrive keyed by host id, and the handlers look up that host's view models in
 * objectVMs and forward the change to each one. For template-group and report-group nodes, the
 * change is also pushed to the matching group view models in MainViewModel.Instance.TemplateVMs or
 * ReportVMs, so both sides of an assignment show it. Children load when a node expands, and only
 * if the root displays children.
 */
namespace ServerManagerLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class HostsViewModel : BaseGroupAssigmentsViewModel<HostModel, HostViewModel, HostGroupViewModel>
    {
        /// <summary>
        /// Passing ExplorerObjectTypes.hosts tells the base class which kind of explorer object
        /// this branch holds; GetGroupModel below passes the same type.
        /// </summary>
        public HostsViewModel() : base(ExplorerObjectTypes.hosts)
        {
            ImageStyle = "HostsTreeNodeStyle";
            Text = Resources.HOSTS;
        }

        /// <summary>
        /// Opens host configuration for this branch. Any exception is only written to the console
        /// and is not rethrown, so callers never see a failure here.
        /// </summary>
        public override void New(object sender)
        {
            try
            {
                Commands.ConfigureHost((HostsViewModel)this);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// The base deletion runs first, and then the matching assignment is removed. Each type
        /// test is separate, so a view model that matches more than one pattern gets every matching
        /// unassignment. The first two pass the deleted object, and the last four detach this host
        /// group from the deleted target group.
        /// </summary>
        public override async Task Delete(BaseViewModel vm)
        {
            await base.Delete(vm);

            if (vm is TemplateViewModel tVM)
            {
                await MainViewModel.Instance.UnassignTemplateFromHostGroup(tVM, this);
            }

            if (vm is ReportViewModel rVM)
            {
                await MainViewModel.Instance.UnassignReportFromHostGroup(rVM, this);
            }

            if (vm is TemplateGroupViewModel tgVM)
            {
                await MainViewModel.Instance.UnassignHostGroupFromTargetGroup(this, tgVM);
            }

            if (vm is TemplatesViewModel tsVM)
            {
                await MainViewModel.Instance.UnassignHostGroupFromTargetGroup(this, tsVM);
            }

            if (vm is ReportGroupViewModel rgVM)
            {
                await MainViewModel.Instance.UnassignHostGroupFromTargetGroup(this, rgVM);
            }

            if (vm is ReportsViewModel rsVM)
            {
                await MainViewModel.Instance.UnassignHostGroupFromTargetGroup(this, rsVM);
            }
        }

        public override GroupModel GetGroupModel(uint? id)
        {
            return GetGroupModel(id, ExplorerObjectTypes.hosts);
        }

        /// <summary>
        /// Returns early if HostVMs has no model for hostId. For template-group and report-group
        /// nodes, it first tells every view model of that group about the host. Then it adds the
        /// node only to this host's view models whose DisplayChildren is true.
        /// </summary>
        public void OnChildCreated(uint hostId, NodeModel nodeModel)
        {
            HostModel hostModel = MainViewModel.Instance.HostVMs.GetObjectModel(hostId);
            if (hostModel == null)
            {
                return;
            }
            // Node types other than the two groups skip the switch and only reach the host view
            // models below.
            switch (nodeModel.Type)
            {
                case NodeTypes.templateGroup:
                    var tgModel = MainViewModel.Instance.TemplateVMs.GetGroupModel(nodeModel.Id);
                    if (tgModel != null)
                    {
                        // GetGroupViewModels returns a collection, and each entry is told about
                        // the host. A subgroup node and a top-level TemplatesViewModel node are
                        // handled through their own types.
                        IEnumerable<GroupViewModel> tgVMs = MainViewModel.Instance.TemplateVMs.GetGroupViewModels(nodeModel.Id);
                        if (tgVMs != null)
                        {

                            foreach (GroupViewModel tgVM in tgVMs)
                            {
                                if (tgVM is TemplateGroupViewModel tgVM1)
                                {
                                    tgVM1.OnChildCreated(hostModel);
                                }
                                if (tgVM is TemplatesViewModel tsVM1)
                                {
                                    tsVM1.OnChildCreated(hostModel);
                                }
                            }
                        }
                    }
                    break;
                case NodeTypes.reportGroup:
                    var rgModel = MainViewModel.Instance.ReportVMs.GetGroupModel(nodeModel.Id);
                    if (rgModel != null)
                    {
                        IEnumerable<GroupViewModel> rgVMs = MainViewModel.Instance.ReportVMs.GetGroupViewModels(nodeModel.Id);
                        if (rgVMs != null)
                        {

                            foreach (GroupViewModel rgVM in rgVMs)
                            {
                                if (rgVM is ReportGroupViewModel rgVM1)
                                {
                                    rgVM1.OnChildCreated(hostModel);
                                }
                                if (rgVM is ReportsViewModel rsVM1)
                                {
                                    rsVM1.OnChildCreated(hostModel);
                                }
                            }
                        }
                    }
                    break;
            }
            // A host with no view models in this branch stops here, after the group notifications
            // above have already run.
            if (!objectVMs.ContainsKey(hostId))
            {
                return;
            }
            foreach (HostViewModel hVM in objectVMs[hostId])
            {
                if (hVM.DisplayChildren)
                {
                    hVM.AddChild(nodeModel);
                }
            }
        }

        public void OnChildCreated(TemplateModel templateModel)
        {
            // The result is null when no node was created. A template shown under a host group is
            // set not to display children, so later AddChild calls that check DisplayChildren skip
            // it.
            var childModel = OnChildCreated<TemplateModel, TemplateViewModel>(templateModel, MainViewModel.Instance.TemplateVMs, true, false);
            if (childModel != null)
            {
                childModel.DisplayChildren = false;
            }
        }

        public void OnChildCreated(ReportModel reportModel)
        {
            var childModel = OnChildCreated<ReportModel, ReportViewModel>(reportModel, MainViewModel.Instance.ReportVMs, true, false);
            if (childModel != null)
            {
                childModel.DisplayChildren = false;
            }
        }

        public void OnChildDeleted(TemplateModel templateModel)
        {
            // Only the first template child with a matching Id is removed. It is unregistered from
            // TemplateVMs before leaving the tree. The break leaves the loop right after
            // RemoveChild, so enumeration does not continue over a changed Children collection.
            foreach (TreeNodeViewModel child in Children)
            {
                if (child is TemplateViewModel templateVM && templateVM.Id == templateModel.Id)
                {
                    MainViewModel.Instance.TemplateVMs.RemoveObjectViewModel(templateVM);
                    RemoveChild(templateVM);
                    break;
                }
            }
        }

        /// <summary>
        /// Mirrors the host-based OnChildCreated. The difference is that DeleteChild runs on every
        /// view model of the host, whatever its DisplayChildren value.
        /// </summary>
        public void OnChildDeleted(uint hostId, NodeModel nodeModel)
        {
            HostModel hostModel = MainViewModel.Instance.HostVMs.GetObjectModel(hostId);
            if (hostModel == null)
            {
                return;
            }
            switch (nodeModel.Type)
            {
                case NodeTypes.templateGroup:
                    var tgModel = MainViewModel.Instance.TemplateVMs.GetGroupModel(nodeModel.Id);
                    if (tgModel != null)
                    {
                        IEnumerable<GroupViewModel> tgVMs = MainViewModel.Instance.TemplateVMs.GetGroupViewModels(nodeModel.Id);
                        if (tgVMs != null)
                        {

                            foreach (GroupViewModel tgVM in tgVMs)
                            {
                                if (tgVM is TemplateGroupViewModel tgVM1)
                                {
                                    tgVM1.OnChildDeleted(hostModel);
                                }
                                if (tgVM is TemplatesViewModel tsVM1)
                                {
                                    tsVM1.OnChildDeleted(hostModel);
                                }
                            }
                        }
                    }
                    break;
                case NodeTypes.reportGroup:
                    var rgModel = MainViewModel.Instance.ReportVMs.GetGroupModel(nodeModel.Id);
                    if (rgModel != null)
                    {
                        IEnumerable<GroupViewModel> rgVMs = MainViewModel.Instance.ReportVMs.GetGroupViewModels(nodeModel.Id);
                        if (rgVMs != null)
                        {

                            foreach (GroupViewModel rgVM in rgVMs)
                            {
                                if (rgVM is ReportGroupViewModel rgVM1)
                                {
                                    rgVM1.OnChildDeleted(hostModel);
                                }
                                if (rgVM is ReportsViewModel rsVM1)
                                {
                                    rsVM1.OnChildDeleted(hostModel);
                                }
                            }
                        }
                    }
                    break;
            }
            if (!objectVMs.ContainsKey(hostId))
            {
                return;
            }
            foreach (HostViewModel hVM in objectVMs[hostId])
            {
                hVM.DeleteChild(nodeModel);
            }
        }

        public void OnChildDeleted(ReportModel reportModel)
        {
            // Same steps as the template overload: unregister from ReportVMs, remove from the
            // tree, and stop at the first match.
            foreach (TreeNodeViewModel child in Children)
            {
                if (child is ReportViewModel reportVM && reportVM.Id == reportModel.Id)
                {
                    MainViewModel.Instance.ReportVMs.RemoveObjectViewModel(reportVM);
                    RemoveChild(reportVM);
                    break;
                }
            }
        }

        protected override void OnIsExpanded()
        {
            // Children are loaded when the node is expanded, not when it is built.
            LoadChildrenEx();
        }

        public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parentVM, GroupModel model)
        {
            return new HostGroupViewModel(parentVM, model);
        }

        /// <summary>
        /// Picks the node type in a fixed order. First, if the parent has a TemplateViewModel
        /// ancestor, the node wraps a MonitorModel that pairs this host with that template. Second,
        /// under a DataProvidersViewModel root with a DataProviderViewModel above this node, it
        /// creates a log-repository host node. Otherwise it creates a plain host node. The first
        /// test searches from parentVM, while the second searches from this.
        /// </summary>
        public override TreeNodeViewModel CreateObjectViewModel(TreeNodeViewModel parentVM, BaseGroupAssignmentModel model, bool isLastNode)
        {
            if (parentVM != null)
            {
                TemplateViewModel tVM = parentVM.FindAncestor<TemplateViewModel>();
                if (tVM != null)
                {
                    var monitorModel = new MonitorModel((HostModel)model, tVM.Model);
                    return new HostViewModel(parentVM, monitorModel);
                }
            }
            if (Root is DataProvidersViewModel)
            {
                DataProviderViewModel dpVM = this.FindAncestor<DataProviderViewModel>();
                if(dpVM != null)
                {
                    return new LogRepositoryHostViewModel(parentVM, dpVM, default, (HostModel)model, null);
                }
            }
            HostViewModel vm = new HostViewModel(parentVM, (HostModel)model, isLastNode);
            // Only a HostModelEx carries Status, so a plain HostModel node is left without a
            // state, tooltip or running flag.
            if(model is HostModelEx hModel)
            {
                vm.MonitorState = hModel.Status.State;
                // An enabled host shows its status message; a disabled one shows the localized
                // Disabled state instead.
                if (vm.Enabled)
                {
                    vm.Tooltip = hModel.Status.Message;
                }
                else
                {
                    vm.Tooltip = ResultState.Disabled.ToCurrentCultureString();
                }
                vm.IsRunning = hModel.Status.IsRunning;
            }
            return vm;
        }

        protected override void LoadChildrenEx()
        {
            // When the root hides children, nothing is populated. Otherwise group assignments load
            // first, followed by the templates and reports assigned directly.
            if (Root.DisplayChildren)
            {
                this.PopulateGroups(MainViewModel.Instance.GetAssignedHostGroupTemplateGroupModels(this), MainViewModel.Instance.TemplateVMs);
                this.PopulateGroups(MainViewModel.Instance.GetAssignedHostGroupReportGroupModels(this), MainViewModel.Instance.ReportVMs);
                this.PopulateObjects<TemplateModel, TemplateViewModel>(MainViewModel.Instance.GetHostGroupTemplates(this), MainViewModel.Instance.TemplateVMs, true);
                this.PopulateObjects<ReportModel, ReportViewModel>(MainViewModel.Instance.GetHostGroupReports(this), MainViewModel.Instance.ReportVMs, true);
            }
        }

        public void OnMonitorRunningStateUpdated(uint hostId, uint templateId, MonitorStatusModel status)
        {
            // Forwards the template-specific running state to every view model of this host.
            // Unknown host ids are ignored.
            if (objectVMs.ContainsKey(hostId))
            {
                foreach (HostViewModel hVM in objectVMs[hostId])
                {
                    hVM.OnMonitorRunningStateUpdated(templateId, status);
                }
            }
        }

        public void OnStateUpdated(uint hostId, MonitorStatusModel status)
        {
            // Passes null as the second argument, so each host view model gets the host-level
            // status alone.
            if (objectVMs.ContainsKey(hostId))
            {
                foreach (HostViewModel tkVM in objectVMs[hostId])
                {
                    tkVM.OnStateUpdated(status, null);
                }
            }
        }

        public void OnMonitorChildCreated(uint hostId, NodeModel nodeModel)
        {
            // Unlike OnChildCreated, this adds the node to every view model of the host, whatever
            // its DisplayChildren value, and notifies no template or report groups.
            if (objectVMs.ContainsKey(hostId))
            {
                foreach (HostViewModel hVM in objectVMs[hostId])
                {
                    hVM.AddChild(nodeModel);
                }
            }
        }

        public void OnMonitorChildDeleted(uint hostId, NodeModel nodeModel)
        {
            // Removes the monitor node from every view model of the host. Unknown host ids are
            // ignored.
            if (objectVMs.ContainsKey(hostId))
            {
                foreach (HostViewModel hVM in objectVMs[hostId])
                {
                    hVM.DeleteChild(nodeModel);
                }
            }
        }

        /// <summary>
        /// Hosts that share a name with another id appear only once. For example, ids 1:"a", 2:"b",
        /// 3:"a" give ["a","b"] before sorting. The Contains check scans the list for each host.
        /// </summary>
        public IEnumerable<string> GetDistinctHostNames()
        {
            List<string> names = new List<string>();
            foreach (KeyValuePair<uint, HostModel> model in objectModels)
            {
                if (!names.Contains(model.Value.Name))
                {
                    names.Add(model.Value.Name);
                }
            }
            // BubbleSort orders the list in place before it is returned.
            names.BubbleSort();
            return names;
        }
    }
}
