/*
 * Acts as the Data Providers group node of the explorer tree. It creates a DataProviderViewModel
 * for each provider model and a DataProviderGroupViewModel for each group through the base class
 * factory overrides, forwarding an optional log type to every provider node. It answers lookups
 * for the Primary and Archive providers by scanning objectModels, and sorts its children by role
 * and name. It also relays host, host-group, log-repository and assignment changes down the tree.
 * Each relay walks through provider and group nodes until it reaches the log-repository nodes that
 * apply the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XPlatformShared.Interface;


namespace ServerManagerLibrary
{
    public class DataProvidersViewModel : BaseGroupAssigmentsViewModel<DataProviderModel, DataProviderViewModel, DataProviderGroupViewModel>
    {
        /// <summary>
        /// Null when built with the parameterless constructor; otherwise it is handed to each
        /// provider node in CreateObjectViewModel.
        /// </summary>
        public LogTypes? filterByType;

        public DataProvidersViewModel()
            : base(ExplorerObjectTypes.dataProviders)
        {
            Initialize();			
        }

        public DataProvidersViewModel(LogTypes filterBy)
            : base(ExplorerObjectTypes.dataProviders)
        {
            filterByType = filterBy;
            Initialize();
        }

        private void Initialize()
        {

            ImageStyle = "DataProviderTreeNodeStyle";
            Text = Resources.NODE_DATA_PROVIDERS_NAME;
            Tooltip = Resources.NODE_DATA_PROVIDERS_TOOLTIP;
        }

       
        public override void New(object sender)
        {
            try
            {
                // Creation is delegated to MainViewModel, and any failure is shown instead of
                // propagated.
                MainViewModel.Instance.CreateDataProvider(this);
            }
            catch(Exception exc)
            {
                Commands.DisplayException(exc);
            }
        }

        public override GroupModel GetGroupModel(uint? id)
        {
            // Group lookups are always scoped to the data provider object type.
            return GetGroupModel(id, ExplorerObjectTypes.dataProviders);
        }

        public DataProviderViewModel GetLogRepositoryDataProviderViewModel()
        {
            // Returns a new, parentless view model on every call for the first Primary provider
            // found in objectModels.Values enumeration order; null if none exists.
            foreach (DataProviderModel model in objectModels.Values)
            {
                if (model.TypeModel.Role == DataProviderRoleTypes.Primary)
                {
                    return new DataProviderViewModel(null, model, false);
                }
            }

            return null;
        }


        public DataProviderModel PrimaryLogRepositoryModel
        {
            get
            {
                // Returns the first Primary model found; if more than one carries that role, the
                // later ones are never returned.
                foreach (DataProviderModel model in objectModels.Values)
                {
                    if (model.TypeModel.Role == DataProviderRoleTypes.Primary)
                    {
                        return model;
                    }
                }

                return null;
            }
        }

        public DataProviderModel AchiveLogRepositoryModel
        {
            get
            {
                // Same scan for the Archive role; null when no provider has it.
                foreach (DataProviderModel model in objectModels.Values)
                {
                    if (model.TypeModel.Role == DataProviderRoleTypes.Archive)
                    {
                        return model;
                    }
                }

                return null;
            }
        }

        public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parentVM, GroupModel model)
        {
            return new DataProviderGroupViewModel(parentVM, model, true);
        }

        public override TreeNodeViewModel CreateObjectViewModel(TreeNodeViewModel parentVM, BaseGroupAssignmentModel model, bool isLastNode)
        {
            // The model is cast to DataProviderModel, and filterByType becomes the new node's
            // LogType.
            return new DataProviderViewModel(parentVM, (DataProviderModel)model, isLastNode, filterByType);
        }

        

        public override void SortChildren()
        {
            // The selected node is captured before reordering and re-selected afterwards.
            TreeNodeViewModel selVM = this.GetSelectedVM<TreeNodeViewModel>();

            Children.Sort((a, b) =>
            {
                // The base comparison decides first; the provider rules below apply only when it
                // reports a tie.
                int cmp = BaseViewModel.Compare(a, b);
                if (cmp != 0) { return cmp; }

                if ((a is DataProviderViewModel aVM) && (b is DataProviderViewModel bVM))
                {
                    // History providers sort after the other provider; for example, a History node
                    // compared with a Primary node returns 1 whatever their RoleIds are.
                    if (aVM.Model.TypeModel.Role == DataProviderRoleTypes.History) { return 1; }
                    if (bVM.Model.TypeModel.Role == DataProviderRoleTypes.History) { return -1; }

                    // Otherwise the lower RoleId comes first: RoleIds 1 and 3 give -2, so the
                    // first node sorts ahead.
                    cmp = aVM.Model.TypeModel.RoleId - bVM.Model.TypeModel.RoleId;
                    if (cmp != 0) { return cmp; }
                }

                // Remaining ties, and pairs that are not both provider nodes, fall back to
                // String.Compare on the displayed text.
                return String.Compare(a.Text, b.Text);
            });

            if (selVM != null)
            {
                selVM.IsSelected = true;
            }
        }


        #region Host Events

        /// <summary>
        /// Relays a changed host into every top-level branch.
        /// </summary>
        public void OnHostSet(HostModel hostModel)
        {   
            foreach (TreeNodeViewModel vm in Children)
            {
                OnHostSetRecursive(vm, hostModel);
            }   
        }

        /// <summary>
        /// Stops at the first LogRepositoryHostsViewModel on each branch and applies the host
        /// there. Only provider and group nodes are descended into, so other node kinds are
        /// skipped.
        /// </summary>
        void OnHostSetRecursive(TreeNodeViewModel vm, HostModel hostModel)
        {
            if (vm is LogRepositoryHostsViewModel logRepositoryVM)
            {
                logRepositoryVM.OnSet(hostModel, false, true);
                return;
            }

            foreach (TreeNodeViewModel tvm in vm.Children)
            {
                if (tvm is DataProviderViewModel || tvm is GroupViewModel)
                {
                    OnHostSetRecursive(tvm, hostModel);
                }
            }
        }


        public void OnHostDeleted(uint hostId)
        {
            foreach (TreeNodeViewModel vm in Children)
            {
                OnHostDeletedRecursive(vm, hostId);
            }
        }

        /// <summary>
        /// Same walk as for a changed host, stopping at each hosts node to apply the deletion by
        /// id.
        /// </summary>
        void OnHostDeletedRecursive(TreeNodeViewModel vm, uint hostId)
        {
            if (vm is LogRepositoryHostsViewModel logRepositoryVM)
            {
                logRepositoryVM.OnDeleted(hostId);
                return;
            }

            foreach (TreeNodeViewModel tvm in vm.Children)
            {
                if (tvm is DataProviderViewModel || tvm is GroupViewModel)
                {
                    OnHostDeletedRecursive(tvm, hostId);
                }
            }
        }


        public void OnHostGroupSet(GroupModel hostGroupModel)
        {
            foreach (TreeNodeViewModel vm in Children)
            {
                OnHostGroupSetRecursive(vm, hostGroupModel);
            }
        }

        void OnHostGroupSetRecursive(TreeNodeViewModel vm, GroupModel hostGroupModel)
        {
            // Unlike the host handlers, this one does not return after reaching a hosts node, so
            // it also walks that node's provider and group children.
            if (vm is LogRepositoryHostsViewModel logRepositoryVM)
            {
                logRepositoryVM.OnSet(hostGroupModel, true);
            }

            foreach (TreeNodeViewModel tvm in vm.Children)
            {
                if (tvm is DataProviderViewModel || tvm is GroupViewModel)
                {
                    OnHostGroupSetRecursive(tvm, hostGroupModel);
                }
            }
        }

        public void OnHostGroupDeleted(GroupModel hostGroupModel)
        {
            foreach (TreeNodeViewModel vm in Children)
            {
                OnHostGroupDeltedRecursive(vm, hostGroupModel);
            }
        }

        void OnHostGroupDeltedRecursive(TreeNodeViewModel vm, GroupModel hostGroupModel)
        {
            // Also continues into the hosts node's children after applying the deletion, as the
            // group-set handler does.
            if (vm is LogRepositoryHostsViewModel logRepositoryVM)
            {
                logRepositoryVM.OnGroupDeleted(hostGroupModel);
            }

            foreach (TreeNodeViewModel tvm in vm.Children)
            {
                if (tvm is DataProviderViewModel || tvm is GroupViewModel)
                {
                    OnHostGroupDeltedRecursive(tvm, hostGroupModel);
                }
            }
        }



        #endregion


        #region LogRespository Events

        public void OnLogRepositoryItemCreated(LogRepositoryLogModel logModel)
        {
            foreach (TreeNodeViewModel vm in Children)
            {
                // Top-level provider nodes with a different Id from the item's DataProviderId are
                // skipped; group nodes are always searched, since they can contain the matching
                // provider.
                if (vm is DataProviderViewModel dataProvider && dataProvider.Id != logModel.DataProviderId)
                {
                    continue;
                }

                OnLogRepositoryItemCreatedRecursive(vm, logModel);
            }
        }

        void OnLogRepositoryItemCreatedRecursive(TreeNodeViewModel vm, LogRepositoryLogModel logModel)
        {
            // Both the hosts node and the all-hosts group node receive the new item, and either
            // one ends the descent on that branch.
            if (vm is LogRepositoryHostsViewModel logRepositoryHostsVM)
            {
                logRepositoryHostsVM.OnChildCreated(logModel);
                return;
            }

            if (vm is LogRepositoryAllHostsGroupViewModel logRepositoryAllHostsGroupVM)
            {
                logRepositoryAllHostsGroupVM.OnChildCreated(logModel);
                return;
            }

            foreach (TreeNodeViewModel tvm in vm.Children)
            {
                // Inside groups, only the provider whose Id matches the item is descended into;
                // group and single-host nodes are always followed.
                if (tvm is DataProviderViewModel dataProvider)
                {
                    if (dataProvider.Id == logModel.DataProviderId)
                    {
                        OnLogRepositoryItemCreatedRecursive(tvm, logModel);
                    }
                }
                else if (tvm is GroupViewModel || tvm is LogRepositoryHostViewModel) 
                {
                    OnLogRepositoryItemCreatedRecursive(tvm, logModel);
                }
            }
        }

        public void OnLogRepositoryItemDeletedEvent(LogRepositoryLogModel model)
        {
            foreach (TreeNodeViewModel vm in Children)
            {
                // Same top-level filtering by DataProviderId as for created items.
                if (vm is DataProviderViewModel dataProvider && dataProvider.Id != model.DataProviderId)
                {
                    continue;
                }

                OnLogRepositoryItemDeletedRecursive(vm, model);
            }
        }

        void OnLogRepositoryItemDeletedRecursive(TreeNodeViewModel vm, LogRepositoryLogModel logModel)
        {
            if (vm is LogRepositoryHostsViewModel logRepositoryHostsVM)
            {
                logRepositoryHostsVM.OnChildDeleted(logModel);
                return; 
            }

            if (vm is LogRepositoryHostViewModel logRepositoryHostVM)
            {
                // A host node handles the deletion only when its host name equals the item's host,
                // ignoring case; the walk then continues into its children.
                if (String.Compare(logRepositoryHostVM.Host.Name, logModel.Host, true) == 0)
                {
                    logRepositoryHostVM.OnChildDeletedEvent(logModel);
                }
            }
            
            // Iterates over a snapshot array, so the loop is not disturbed if a handler removes
            // children during the walk.
            foreach (TreeNodeViewModel tvm in vm.Children.ToArray())
            {
                if (tvm is DataProviderViewModel dataProvider)
                {
                    if (dataProvider.Id == logModel.DataProviderId)
                    {
                        OnLogRepositoryItemDeletedRecursive(tvm, logModel);
                    }
                }
                else if (tvm is GroupViewModel || tvm is LogRepositoryHostViewModel) 
                {
                    OnLogRepositoryItemDeletedRecursive(tvm, logModel);
                }
            }
        }
        #endregion

        #region AssignedServers Events

        public void Remove(uint groupId, HostModel model)
        {
            foreach (TreeNodeViewModel vm in Children)
            {
                RemoveRecursive(vm, groupId, model);
            }
        }

        /// <summary>
        /// Passes groupId and the host to every LogRepositoryHostsViewModel reachable through
        /// provider and group nodes; the walk continues past each hosts node.
        /// </summary>
        void RemoveRecursive(TreeNodeViewModel vm, uint groupId, HostModel model)
        {
            if (vm is LogRepositoryHostsViewModel hostsVM)
            {
                hostsVM.Remove(groupId, model);
            }

            foreach (TreeNodeViewModel tvm in vm.Children)
            {
                if (tvm is DataProviderViewModel || tvm is GroupViewModel)
                {
                    RemoveRecursive(tvm, groupId, model);
                }
            }
        }

        public void Remove(uint groupId, GroupModel hostGroupModel)
        {
            foreach (TreeNodeViewModel vm in Children)
            {
                RemoveRecursive(vm, groupId, hostGroupModel);
            }
        }

        /// <summary>
        /// Same walk as above, for a host group removed from group groupId.
        /// </summary>
        void RemoveRecursive(TreeNodeViewModel vm, uint groupId, GroupModel hostGroupModel)
        {
            if (vm is LogRepositoryHostsViewModel hostsVM)
            {
                hostsVM.Remove(groupId, hostGroupModel);
            }

            foreach (TreeNodeViewModel tvm in vm.Children)
            {
                if (tvm is DataProviderViewModel || tvm is GroupViewModel)
                {
                    RemoveRecursive(tvm, groupId, hostGroupModel);
                }
            }
        }

        #endregion
    }
}
