/*
 * Builds the hosts branch of a log repository tree: log-repository host nodes placed under host
 * group nodes, taken from the connection's host and group models. The base class creates the nodes
 * through CreateGroupViewModel and CreateObjectViewModel and keeps per-Id lists of group and host
 * nodes, which the Remove overloads prune. ExpandAsync expands the branch and passes an index that
 * has already been fetched down to groups and hosts. OnChildCreated and OnChildDeleted walk the
 * tree and forward log events to each host node whose name matches.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class LogRepositoryHostsViewModel : BaseGroupAssigmentsViewModel<HostModel, LogRepositoryHostViewModel, HostGroupViewModel>
    {
        private DataProviderViewModel DataProviderVM;
        private LogTypes? LogType;

        public LogRepositoryHostsViewModel(DataProviderViewModel dataProviderVM, LogTypes? logType)
            : base(ExplorerObjectTypes.hosts)
        {
            DataProviderVM = dataProviderVM;
            LogType = logType;
            ImageStyle = "HostsTreeNodeStyle";
            Text = Resources.HOSTS;
            IsReadOnly = true;
        }

        public async Task ExpandAsync(LogIndexModel[] models)
        {
            // Expand(false) must build the children first, so that the index can then reach each
            // direct group and host; the group expansions are awaited one after another.
            await Expand(false);
            foreach (TreeNodeViewModel vm in Children)
            {
                HostGroupViewModel hostGroupVM = vm as HostGroupViewModel;
                if (hostGroupVM != null)
                    await hostGroupVM.Expand(models);
                else
                {
                    LogRepositoryHostViewModel hostVM = vm as LogRepositoryHostViewModel;
                    if (hostVM != null)
                        hostVM.Expand(models);
                }
            }
        }

        protected override Task LoadChildren()
        {
            // Children are filled only while the loading placeholder is present, so a repeated
            // load does not rebuild the tree. The data comes from connection data already held, so
            // nothing is awaited.
            if (ContainsLoadingNode)
            {
                ConnectionData data = MainViewModel.Instance.CD;
                HostModel[] hostModels = data.HostModels;
                PopulateChildren(hostModels, data.GroupModels);
            }
            return Task.CompletedTask;
        }

        public override GroupModel GetGroupModel(uint? id)
        {
            return GetGroupModel(id, ExplorerObjectTypes.hosts);
        }

        public void OnChildCreated(LogRepositoryLogModel logModel)
        {
            foreach (TreeNodeViewModel vm in Children)
                OnChildCreatedRecursive(vm, logModel);
        }

        /// <summary>
        /// Names match case-insensitively, and every matching node gets the event, including the
        /// same host placed in several groups. The walk goes down only into group and host
        /// children.
        /// </summary>
        private void OnChildCreatedRecursive(TreeNodeViewModel vm, LogRepositoryLogModel logModel)
        {
            LogRepositoryHostViewModel hostVM = vm as LogRepositoryHostViewModel;
            if (hostVM != null)
            {
                if (string.Compare(hostVM.Model.Name, logModel.Host, true) == 0)
                    hostVM.OnChildCreatedEvent(logModel);
            }
            else
            {
                foreach (TreeNodeViewModel childVM in vm.Children)
                {
                    if (childVM is GroupViewModel || childVM is LogRepositoryHostViewModel)
                        OnChildCreatedRecursive(childVM, logModel);
                }
            }
        }

        public void OnChildDeleted(LogRepositoryLogModel logModel)
        {
            foreach (TreeNodeViewModel vm in Children)
                OnChildDeletedRecursive(vm, logModel);
        }

        private void OnChildDeletedRecursive(TreeNodeViewModel vm, LogRepositoryLogModel logModel)
        {
            LogRepositoryHostViewModel hostVM = vm as LogRepositoryHostViewModel;
            if (hostVM != null)
            {
                if (string.Compare(hostVM.Model.Name, logModel.Host, true) == 0)
                    hostVM.OnChildDeletedEvent(logModel);
            }
            else
            {
                foreach (TreeNodeViewModel childVM in vm.Children)
                {
                    if (childVM is GroupViewModel || childVM is LogRepositoryHostViewModel)
                        OnChildDeletedRecursive(childVM, logModel);
                }
            }
        }

        public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parentVM, GroupModel model)
        {
            // Groups in this branch are created editable, unlike the read-only branch root.
            return new HostGroupViewModel(parentVM, model) { IsReadOnly = false };
        }

        public override TreeNodeViewModel CreateObjectViewModel(TreeNodeViewModel parentVM, BaseGroupAssignmentModel model, bool isLastNode)
        {
            // Every host node gets this branch's provider and log type filter.
            return new LogRepositoryHostViewModel(parentVM, DataProviderVM, LogType, (HostModel)model);
        }

        #region Delete

        /// <summary>
        /// Drops only this host's nodes whose parent is a group with groupId; nodes of the same
        /// host in other groups stay. Nothing is done when the host has no nodes.
        /// </summary>
        public void Remove(uint groupId, HostModel model)
        {
            if (objectVMs.ContainsKey(model.Id))
            {
                List<LogRepositoryHostViewModel> viewModels = objectVMs[model.Id];
                List<LogRepositoryHostViewModel> itemsToRemove = null;

                foreach (LogRepositoryHostViewModel hostVM in viewModels)
                {
                    if (hostVM.Parent is GroupViewModel && hostVM.Parent.Id == groupId)
                    {
                        if (itemsToRemove == null)
                            itemsToRemove = new List<LogRepositoryHostViewModel>();
                        itemsToRemove.Add(hostVM);
                    }
                }
                RemoveItems(viewModels, itemsToRemove);
            }
        }

        /// <summary>
        /// Works like the host overload but for nested groups, matched on the Id of the parent
        /// group.
        /// </summary>
        public void Remove(uint parentGroupId, GroupModel hostGroupModel)
        {
            if (groupVMs.ContainsKey(hostGroupModel.Id))
            {
                List<GroupViewModel> viewModels = groupVMs[hostGroupModel.Id];
                List<GroupViewModel> itemsToRemove = null;

                foreach (GroupViewModel hostVM in viewModels)
                {
                    if (hostVM.Parent is GroupViewModel && hostVM.Parent.Id == parentGroupId)
                    {
                        if (itemsToRemove == null)
                            itemsToRemove = new List<GroupViewModel>();
                        itemsToRemove.Add(hostVM);
                    }
                }
                RemoveItems(viewModels, itemsToRemove);
            }
        }

        #endregion
    }
}
