/*
 * Tree node for templates organised through group assignments, optionally narrowed to one template
 * type or subtype. Child creation and deletion events arrive by template id and are routed through
 * MainViewModel.Instance to the host group view models in HostVMs and to every view model
 * registered in objectVMs for that template. When a template node sits under a host, its view
 * model is built from a MonitorModel that pairs the host with the template. Monitor events are
 * fanned out through the same objectVMs dictionary. When DisplayChildren is true, assigned host
 * groups and hosts are loaded beneath the node.
 */
using Newtonsoft.Json.Linq;
using ServerManagerLibrary.Extensions;
using ServerManagerLibrary.Interfaces;
using ServerManagerLibrary.Models;
using ServerManagerLibrary.Properties;
using ServerManagerLibrary.ViewModels;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class TemplatesViewModel : BaseGroupAssigmentsViewModel<TemplateModel,TemplateViewModel,TemplateGroupViewModel>
    {
        /// <summary>
        /// Group lookups are always made against the templates explorer type.
        /// </summary>
        public override GroupModel GetGroupModel(uint? id) => GetGroupModel(id, ExplorerObjectTypes.templates);

        #region Construction and Initialization

        /// <summary>
        /// Each constructor sets at most one of these filters, and the parameterless one sets
        /// neither. When both are null, FilterOutModel keeps every template.
        /// </summary>
        readonly TemplateTypes? filterByType;
        readonly TemplateSubTypes? filterBySubType;

        public TemplatesViewModel() : base(ExplorerObjectTypes.templates) => Initialize();        

        /// <summary>
        /// The filtered constructors turn DisplayChildren off, so LoadChildrenEx adds no host
        /// groups or hosts under a filtered list.
        /// </summary>
        public TemplatesViewModel(TemplateSubTypes? filterBy = TemplateSubTypes.All) : base(ExplorerObjectTypes.templates) 
        {
            DisplayChildren = false;
            filterBySubType = filterBy;
            Initialize();
        }        

        public TemplatesViewModel(TemplateTypes? filterBy = TemplateTypes.All) : base(ExplorerObjectTypes.templates)
        {
            DisplayChildren = false;
            filterByType = filterBy;
            Initialize();
        }

        void Initialize()
        {
            ImageStyle = "TemplateTreeNodeStyle";
            Text = Resources.TEMPLATES;
        }

        #endregion

        #region Customization

        public override void New(object sender) => Commands.ConfigureTemplate.Invoke(this);
        /// <summary>
        /// The base deletion runs first. Then the runtime type of vm picks the unassignment on
        /// MainViewModel, and host groups and the hosts root both go through the host-group call.
        /// The checks are independent ifs, not else-ifs.
        /// </summary>
        public override async Task Delete(BaseViewModel vm)
        {
            await base.Delete(vm);

            if (vm is HostViewModel hostVM)
                await MainViewModel.Instance.UnassignHostFromTemplateGroup(hostVM, this);
            if (vm is HostGroupViewModel hostGroupVM)
                await MainViewModel.Instance.UnassignHostGroupFromTargetGroup(hostGroupVM, this);
            if (vm is HostsViewModel hostsVM)   
                await MainViewModel.Instance.UnassignHostGroupFromTargetGroup(hostsVM, this);
        }  

        #endregion

        #region Child Event Handlers

        /// <summary>
        /// Returns early when the template id is unknown. For a host-group node, each view model of
        /// that group in HostVMs is told about the template first. Then the node is added only to
        /// template view models whose DisplayChildren is true.
        /// </summary>
        public void OnChildCreated(uint templateId, NodeModel nodeModel)
        {
            var templateModel = MainViewModel.Instance.TemplateVMs.GetObjectModel(templateId);
            if (templateModel == null)
                return;

            if (nodeModel.Type == NodeTypes.hostGroup)
            {
                if (MainViewModel.Instance.HostVMs.GetGroupModel(nodeModel.Id) != null)
                {
                    var vms = MainViewModel.Instance.HostVMs.GetGroupViewModels(nodeModel.Id);
                    if (vms != null)
                    {
                        foreach (var groupVM in vms)
                        {
                            if (groupVM is HostGroupViewModel hostGroupVM)
                                hostGroupVM.OnChildCreated(templateModel);
                            if (groupVM is HostsViewModel groupsVM)
                                groupsVM.OnChildCreated(templateModel);
                        }
                    }
                }
            }

            if (!objectVMs.ContainsKey(templateId))
                return;

            // ToList iterates a snapshot, so changes to this entry's collection during AddChild
            // cannot break the enumeration.
            foreach(var templateVM in objectVMs[templateId].ToList())
            {
                if (templateVM.DisplayChildren)
                    templateVM.AddChild(nodeModel);
            }
        }

        /// <summary>
        /// Registers the host's view model under this node through HostVMs. When one is returned,
        /// its DisplayChildren is switched off.
        /// </summary>
        public void OnChildCreated(HostModel hostModel)
        { 
            var hostVM = OnChildCreated<HostModel, HostViewModel>(hostModel, MainViewModel.Instance.HostVMs, true, false);
            if (hostVM != null)
                if (hostVM is HostViewModel vm)
                    vm.DisplayChildren = false;
        }

        /// <summary>
        /// Mirrors OnChildCreated. A host node also closes the history for that host and template
        /// pair. Unlike creation, the node is removed from every template view model, whatever its
        /// DisplayChildren setting.
        /// </summary>
        public void OnChildDeleted(uint templateId, NodeModel nodeModel)
        {
            var templateModel = MainViewModel.Instance.TemplateVMs.GetObjectModel(templateId);
            if (templateModel == null)
                return;          

            switch (nodeModel.Type)
            {
                case NodeTypes.hostGroup:
                    if (MainViewModel.Instance.HostVMs.GetGroupModel(nodeModel.Id) != null)
                    {
                        var vms = MainViewModel.Instance.HostVMs.GetGroupViewModels(nodeModel.Id);
                        if (vms != null)
                        {
                            foreach (var groupVM in vms)
                            {
                                if (groupVM is HostGroupViewModel hostGroupVM)
                                    hostGroupVM.OnChildDeleted(templateModel);
                                if (groupVM is HostsViewModel groupsVM)
                                    groupsVM.OnChildDeleted(templateModel);
                            }
                        }
                    }
                    break;
                case NodeTypes.host:
                    MainViewModel.Instance.CloseHistory(nodeModel.Id, templateModel);
                    break;
            }

            if (!objectVMs.ContainsKey(templateId))
                return;

            foreach (var templateVM in objectVMs[templateId])
                templateVM.DeleteChild(nodeModel);
        }

        /// <summary>
        /// Scans the direct children for the host view model with the matching id. It drops that
        /// view model from the HostVMs registry and from this node, and stops at the first match.
        /// </summary>
        public void OnChildDeleted(HostModel hostModel)
        {
            foreach (var templateVM in Children)
            {
                if (templateVM is HostViewModel hostVM && hostVM.Id == hostModel.Id) {
                    MainViewModel.Instance.HostVMs.RemoveObjectViewModel(hostVM);
                    RemoveChild(hostVM);
                    break;
                }
            }
        }

        #endregion

        #region Factory Methods

        public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parentVM, GroupModel model) => new TemplateGroupViewModel(parentVM, model);

        /// <summary>
        /// If parentVM has a HostViewModel ancestor, the template is wrapped with that host's model
        /// into a MonitorModel, and isLastNode is not used. Otherwise a plain template view model
        /// is built. In both branches, model must be a TemplateModel or the cast throws
        /// InvalidCastException.
        /// </summary>
        public override TreeNodeViewModel CreateObjectViewModel(TreeNodeViewModel parentVM, BaseGroupAssignmentModel model, bool isLastNode) 
        {
            HostViewModel hostVM = parentVM?.FindAncestor<HostViewModel>();
            if (hostVM != null)
            {
                MonitorModel monModel = new MonitorModel(hostVM.Model, (TemplateModel)model);

                return new TemplateViewModel(parentVM, monModel);
            }

            return new TemplateViewModel(parentVM, (TemplateModel)model, isLastNode);
        }        

        #endregion

        #region Population

        /// <summary>
        /// Groups are populated before individual hosts, and both are registered in HostVMs.
        /// </summary>
        protected override void LoadChildrenEx()
        {
            if (DisplayChildren)
            {
                this.PopulateGroups<HostGroupViewModel>(MainViewModel.Instance.GetAssignedHostGroupTemplateGroupModels(this),
                    MainViewModel.Instance.HostVMs);

                this.PopulateObjects<HostModel, HostViewModel>(MainViewModel.Instance.GetTemplateGroupHosts(this), MainViewModel.Instance.HostVMs, true);
            }
        }

        #endregion

        #region Filtering

        /// <summary>
        /// Returning true excludes the template. The subtype filter takes precedence, and the type
        /// filter is only consulted when no subtype filter is set.
        /// </summary>
        public override bool FilterOutModel(TemplateModel model) {
            if (filterBySubType.HasValue)
                return FilterOutSubTypeModel(model);
            if (filterByType.HasValue)
                return FilterOutTypeModel(model);
            return false;
        }

        bool FilterOutSubTypeModel(TemplateModel model) {

            // No filter.
            if (filterBySubType == TemplateSubTypes.All)
                return false;
            // When a specific subtype is requested, a template with no TypeModel is always
            // excluded.
            if (model.TypeModel == null)
                return true;

            // Worked case: a filter of TemplateSubTypes.All returns false earlier. Any other
            // filter excludes the model unless TypeModel.SubType equals it exactly.
            return filterBySubType != model.TypeModel.SubType;
        }
        bool FilterOutTypeModel(TemplateModel model) {

            // No filter.
            if (filterByType == TemplateTypes.All)
                return false;

            // Worked case: with filterByType set to TemplateTypes.All, nothing is excluded. With
            // any other value, a template is excluded unless its Type equals that value.
            return model.Type != filterByType;
        }
        #endregion

        #region Monitor Events

        /// <summary>
        /// The status goes to every view model of the template, and hostId is passed along with it.
        /// Unknown template ids are ignored.
        /// </summary>
        public void OnMonitorRunningStateUpdated(uint hostId, uint templateId, MonitorStatusModel status)
        {
            if(objectVMs.ContainsKey(templateId))
            {
                foreach(var vm in objectVMs[templateId])
                {
                    vm.OnMonitorRunningStateUpdated(hostId, status);
                }
            }
        }

        /// <summary>
        /// Looks up objectVMs by the host id and adds the node to each view model found there. Ids
        /// with no entry are ignored.
        /// </summary>
        public void OnMonitorChildCreated(uint hostId, NodeModel nodeModel)
        {
            if (!objectVMs.ContainsKey(hostId))
                return;

            foreach (var _vm in objectVMs[hostId])
                 _vm.AddChild(nodeModel);
        }

        /// <summary>
        /// Uses the same host-id lookup as OnMonitorChildCreated, removing the node from each view
        /// model found. Ids with no entry are ignored.
        /// </summary>
        public void OnMonitorChildDeleted(uint hostId, NodeModel nodeModel)
        {
            if (!objectVMs.ContainsKey(hostId))
                return;

            foreach (var vm in objectVMs[hostId])
                vm.DeleteChild(nodeModel);
        }

        #endregion
    }
}
