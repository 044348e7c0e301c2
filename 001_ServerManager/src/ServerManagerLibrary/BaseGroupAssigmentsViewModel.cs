/*
 * Keeps the explorer tree for one kind of object in step with incoming models. It stores group
 * models and object models by Id, and for each Id it keeps a list of every tree node that
 * currently shows it. Bulk loads go through PopulateChildren, which merges groups before objects.
 * Single changes go through the OnSet overloads, OnGroupDeleted and OnDeleted: each updates the
 * stored model in place, removes stale nodes and adds the model under every node that should hold
 * it. Expanding a group node calls LoadChildren, which builds missing child nodes from the stored
 * models. This instance is itself the root node for parent Id 0, and OnTreeUpdated is raised after
 * most changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using XPlatformShared;

namespace ServerManagerLibrary
{
    /// <summary>
    /// OM is the object model type and OVM the node type that shows one. GVM is the group node type
    /// whose OnCreated attaches child groups below parents other than the root.
    /// </summary>
    public abstract class BaseGroupAssigmentsViewModel<OM, OVM, GVM> : GroupViewModel, IObjectViewModels 
        where OM : BaseGroupAssignmentModel
        where OVM : BaseGroupAssigmentViewModel<OM>
        where GVM : GroupViewModel
    {
        #region Abstract Methods

        /// <summary>
        /// Callers pass null as parentVM for a free-standing node, with isLastNode true. Inside a
        /// group they pass the negation of the group's DisplayChildren. Most callers skip results
        /// that are not an OVM, but CreateBoundObjectViewModel throws instead.
        /// </summary>
        public abstract TreeNodeViewModel CreateObjectViewModel(TreeNodeViewModel parentVM, BaseGroupAssignmentModel model, bool isLastNode);

        public abstract GroupModel GetGroupModel(uint? id);

        #endregion

        #region Base Class Methods

        /// <summary>
        /// OnSet for objects raises this only when its flag asks for it, and OnDeleted raises it
        /// only when at least one node was removed.
        /// </summary>
        public event TreeUpdated OnTreeUpdated;

        /// <summary>
        /// Holds one stored model per object Id. Updates copy into the stored instance rather than
        /// replacing it, so existing references to that instance see current data.
        /// </summary>
        protected Dictionary<UInt32, OM> objectModels = new Dictionary<UInt32, OM>();
        /// <summary>
        /// Holds every node that currently shows an object, keyed by object Id. An object assigned
        /// to several groups can have one node per visible parent, and a key is dropped when its
        /// list empties.
        /// </summary>
        protected Dictionary<UInt32, List<OVM>> objectVMs = new Dictionary<UInt32, List<OVM>>();

        /// <summary>
        /// Group models keyed by Id and updated in place like objectModels. ReferenceModels or
        /// ReferenceGroupModels can make this the same dictionary as another instance's.
        /// </summary>
        protected Dictionary<UInt32, GroupModel> groupModels = new Dictionary<UInt32, GroupModel>();
        /// <summary>
        /// Holds every node that shows a group, keyed by group Id. Key 0 may hold root-level nodes
        /// in addition to this instance, as GetGroupViewModels shows.
        /// </summary>
        protected Dictionary<UInt32, List<GroupViewModel>> groupVMs = new Dictionary<UInt32, List<GroupViewModel>>();

        /// <summary>
        /// The explorer type of this tree. OnSet and GetParentViewModels ignore group models of any
        /// other type.
        /// </summary>
        private readonly ExplorerObjectTypes type;

        /// <summary>
        /// Passes a null parent to the base, so this node is the tree root that stands for group Id
        /// 0.
        /// </summary>
        public BaseGroupAssigmentsViewModel(ExplorerObjectTypes type) : base(null, type)
        {
            this.type = type;
            ImplementsRename = false;
        }

        /// <summary>
        /// Clears all four maps after base disposal. Dictionaries shared through ReferenceModels
        /// are the same objects, so clearing them here also empties them for the other instance.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            this.groupModels.Clear();
            this.groupVMs.Clear();

            this.objectModels.Clear();
            this.objectVMs.Clear();
        }

        /// <summary>
        /// Derived trees override this hook. Returning true keeps an object out of
        /// GetChildObjectViewModels and PopulateChild, but the model stays in objectModels.
        /// </summary>
        public virtual bool FilterOutModel(OM model)
        {
            return false;
        }

        public async Task DeleteModel(OM model)
        {
            await MainViewModel.Instance.DeleteModel<OM>(model);
        }

        #region Populate Models

        /// <summary>
        /// Makes this instance use the same group and object model dictionaries as vm, so a model
        /// merged through either instance is seen by both. The node registries stay separate.
        /// </summary>
        public void ReferenceModels(BaseGroupAssigmentsViewModel<OM, OVM, GVM> vm)
        {
            groupModels = vm.groupModels;
            objectModels = vm.objectModels;
        }

        /// <summary>
        /// Shares only the group model dictionary; object models stay private to this instance.
        /// </summary>
        public void ReferenceGroupModels(BaseGroupAssigmentsViewModel<OM, OVM, GVM> vm)
        {
            groupModels = vm.groupModels;
        }

        /// <summary>
        /// Groups are merged first so that, when objects are placed, GetParentViewModels can find
        /// their group nodes in groupVMs.
        /// </summary>
        public void PopulateChildren(OM[] models, GroupModel[] groupModels)
        {
            PopulateGroups(groupModels);
            PopulateObjects(models);
        }



        #endregion

        #region Load Children

        /// <summary>
        /// Fills an expanded group node. Child groups are always added, and objects are added only
        /// when the node displays objects.
        /// </summary>
        public void LoadChildren(GroupViewModel groupVM)
        {
            PopulateGroups(groupVM);
            if (groupVM.DisplayObjects)
            {
                PopulateObjects(groupVM);
            }
        }

        #endregion

        #region Search Children

        /// <summary>
        /// Scans the direct children and compares Id only among children of type T. A child of
        /// another type with the same Id does not count.
        /// </summary>
        public static bool Contains<T>(TreeNodeViewModel parentVM, T vm) where T : TreeNodeViewModel
        {
            foreach (TreeNodeViewModel itemVM in parentVM.Children)
            {
                T findItemVM = itemVM as T;
                if (findItemVM != null)
                {
                    if (findItemVM.Id == vm.Id)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the existing child of type T that has vm's Id, or null. vm serves only as the
        /// key for the comparison.
        /// </summary>
        public static T Get<T>(TreeNodeViewModel parentVM, T vm) where T : TreeNodeViewModel
        {
            foreach (TreeNodeViewModel itemVM in parentVM.Children)
            {
                T findItemVM = itemVM as T;
                if (findItemVM != null)
                {
                    if (findItemVM.Id == vm.Id)
                    {
                        return findItemVM;
                    }
                }
            }
            return null;
        }

        #endregion

        #region Event Handlers


        /// <summary>
        /// Merges one group model into the tree. A parent change removes the node under the old
        /// parent, then the stored model is updated in place and renamed nodes get their new text.
        /// Finally the group is added under each node of its current parent. Example: group 5 moves
        /// from parent 2 to parent 3. Its node under group 2 is removed, its ParentId becomes 3,
        /// and a node is added under each loaded node of group 3.
        /// </summary>
        public void OnSet(GroupModel model, bool sort)
        {
            // Groups of another explorer type belong to a different tree.
            if (model.Type != type)
            {
                return;
            }

            if (groupModels.ContainsKey(model.Id))
            {
                GroupModel currentModel = groupModels[model.Id];

                // remove existing group
                if ((currentModel.ParentId != model.ParentId) && groupVMs.ContainsKey(model.Id))
                {
                    // Only the node under the old parent is removed. The loop breaks right after
                    // changing _groupVMs, because continuing to enumerate a modified List throws.
                    List<GroupViewModel> _groupVMs = groupVMs[model.Id];
                    foreach (GroupViewModel groupVM in _groupVMs)
                    {
                        if (groupVM.Parent.Id == currentModel.ParentId)
                        {
                            if (Logger.Instance.LogDebug) { Logger.Instance.Log(Level.Debug, "Removed Group (OnSet): " + groupVM.GetBreadCrumb()); }

                            groupVM.Remove();
                            _groupVMs.Remove(groupVM);
                            if (_groupVMs.Count == 0)
                            {
                                groupVMs.Remove(model.Id);
                            }
                            break;
                        }
                    }
                }
                // Copies into the stored instance so that every holder of that instance sees the
                // update.
                currentModel.Copy(model);
            }
            else
            {
                groupModels.Add(model.Id, model);
            }
            // From here on, model refers to the stored instance, not the argument.
            model = groupModels[model.Id];

            if (groupVMs.ContainsKey(model.Id))
            {
                foreach (GroupViewModel groupVM in groupVMs[model.Id])
                {
                    // Only a changed name triggers a Text notification and, when sort is set, a
                    // resort of the parent's children.
                    if (groupVM.Text != model.Name)
                    {
                        groupVM.Text = model.Name;
                        groupVM.NotifyPropertyChanged("Text");

                        if (sort == true)
                        {
                            groupVM.Parent?.SortChildren();
                        }
                    }
                }
            }

            // This is null when the parent's group model is known but none of its nodes exist, so
            // nothing is added until that parent is loaded.
            IEnumerable<TreeNodeViewModel> parentVMs = GetParentViewModels(model);
            if (parentVMs != null)
            {
                PopulateChild(parentVMs, model, sort);
            }

            OnTreeUpdated?.Invoke();
        }

        /// <summary>
        /// Performs the same update as OnSet but is an iterator, so nothing runs until the result
        /// is enumerated. The removal, merge and additions complete only if the caller enumerates
        /// to the end. On a parent change it yields the old parent Id and the model of the node it
        /// takes out.
        /// </summary>
        public IEnumerable<Tuple<uint, GroupModel>> OnSetEx(GroupModel model, bool sort)
        {
            if (model.Type != type)
            {
                yield break;
            }
            
            if (groupModels.ContainsKey(model.Id))
            {
                GroupModel currentModel = groupModels[model.Id];
                
                // remove existing group
                if ((currentModel.ParentId != model.ParentId) && groupVMs.ContainsKey(model.Id))
                {
                    List<GroupViewModel> _groupVMs = groupVMs[model.Id];
                    foreach (GroupViewModel groupVM in _groupVMs)
                    {
                        if (groupVM.Parent.Id == currentModel.ParentId)
                        {
                            if (Logger.Instance.LogDebug) { Logger.Instance.Log(Level.Debug, "Removed Group (OnSet): " + groupVM.GetBreadCrumb()); }

                            // Yielded before Remove, so the consumer sees the node while it is
                            // still attached.
                            yield return new Tuple<uint, GroupModel>(groupVM.Parent.Id, groupVM.Model);

                            groupVM.Remove();
                            _groupVMs.Remove(groupVM);
                            if (_groupVMs.Count == 0)
                            {
                                groupVMs.Remove(model.Id);
                            }
                            break;
                        }
                    }
                }
                currentModel.Copy(model);
            }
            else
            {
                groupModels.Add(model.Id, model);
            }
            model = groupModels[model.Id];

            if (groupVMs.ContainsKey(model.Id))
            {
                foreach (GroupViewModel groupVM in groupVMs[model.Id])
                {
                    if (groupVM.Text != model.Name)
                    {
                        groupVM.Text = model.Name;
                        groupVM.NotifyPropertyChanged("Text");

                        if (sort == true)
                        {
                            groupVM.Parent?.SortChildren();
                        }
                    }
                }
            }

            IEnumerable<TreeNodeViewModel> parentVMs = GetParentViewModels(model);
            if (parentVMs != null)
            {
                PopulateChild(parentVMs, model, sort);
            }

            OnTreeUpdated?.Invoke();
        }

        /// <summary>
        /// Drops the group model, detaches every node for it and returns those nodes. Child groups
        /// and objects assigned to the group are not touched here. OnTreeUpdated fires even when no
        /// node existed.
        /// </summary>
        public IEnumerable<GroupViewModel> OnGroupDeleted(GroupModel group)
        {
            List<GroupViewModel> groupViewModels = new List<GroupViewModel>();

            groupModels.Remove(group.Id);

            if (groupVMs.ContainsKey(group.Id))
            {
                foreach (GroupViewModel groupViewModel in groupVMs[group.Id])
                {
                    if (Logger.Instance.LogDebug) { Logger.Instance.Log(Level.Debug, "Removed Group (OnGroupDeleted): " + groupViewModel.GetBreadCrumb()); }

                    groupViewModel.Remove();
                    groupViewModels.Add(groupViewModel);
                }
                groupVMs.Remove(group.Id);
            }

            OnTreeUpdated?.Invoke();

            return groupViewModels;
        }

        /// <summary>
        /// Appends only to an existing list, so a group with no registered nodes stays
        /// unregistered. AddObjectViewModel, by contrast, creates the list.
        /// </summary>
        public void AddGroupViewModel(GroupViewModel vm)
        {
            if (groupVMs.ContainsKey(vm.Id))
            {
                groupVMs[vm.Id].Add(vm);
            }
        }

        /// <summary>
        /// Removes the key once its last node is gone, so groupVMs holds no empty lists.
        /// </summary>
        public void RemoveGroupViewModel(GroupViewModel vm)
        {
            if (groupVMs.ContainsKey(vm.Id))
            {
                groupVMs[vm.Id].Remove(vm);
                if (groupVMs[vm.Id].Count == 0)
                {
                    groupVMs.Remove(vm.Id);
                }
            }
        }

        /// <summary>
        /// A match needs both the same runtime type and the same Id. A model of another subclass
        /// with the same Id counts as absent.
        /// </summary>
        private bool Contains(GroupModel[] newGroupModels, GroupModel previousGroupModel)
        {
            foreach (GroupModel model in newGroupModels)
            {
                if (previousGroupModel.GetType() == model.GetType() && previousGroupModel.Id == model.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null Id gives null, and Id 0 gives a new root GroupModel of the given type on each
        /// call. Any other Id gives the stored model, or null when it is unknown.
        /// </summary>
        public GroupModel GetGroupModel(uint? id, ExplorerObjectTypes type)
        {
            if (id == null)
            {
                return null;
            }

            if (id.Value == 0)
            {
                return new GroupModel(type, 0);
            }
            else if (groupModels.ContainsKey(id.Value))
            {
                return groupModels[id.Value];
            }

            return null;
        }

        /// <summary>
        /// For Id 0 the result is a new list holding this root plus any nodes registered under 0.
        /// For other Ids it is the stored list itself, so later changes to groupVMs show through
        /// it. Unknown Ids give null.
        /// </summary>
        public IEnumerable<GroupViewModel> GetGroupViewModels(UInt32 id)
        {
            if (id == 0)
            {
                List<GroupViewModel> children = new List<GroupViewModel>();

                children.Add(this);
                if (groupVMs.ContainsKey(id))
                {
                    children.AddRange(groupVMs[id]);
                }
                return children;
            }
            else if (groupVMs.ContainsKey(id))
            {
                return groupVMs[id];
            }

            return null;
        }

        /// <summary>
        /// Collects a node for each stored group whose ParentId equals groupVM's Id. A registered
        /// node whose parent is groupVM is reused; otherwise a node is created with groupVM's
        /// checkbox settings and registered. Created nodes are not attached to groupVM here, and
        /// the result is ordered by Name.
        /// </summary>
        private IEnumerable<GroupViewModel> GetChildGroupViewModels(GroupViewModel groupVM)
        {
            List<GroupViewModel> childGroupVM = new List<GroupViewModel>();

            foreach (KeyValuePair<uint, GroupModel> pair in groupModels)
            {
                if (pair.Value.ParentId == groupVM.Id)
                {
                    GroupModel groupModel = pair.Value;
                    if (groupVMs.ContainsKey(pair.Value.Id))
                    {
                        List<GroupViewModel> vms = groupVMs[groupModel.Id];
                        bool found = false;
                        foreach (GroupViewModel vm in vms)
                        {
                            if (vm.Parent.Id == groupVM.Id)
                            {
                                childGroupVM.Add(vm);
                                found = true;
                            }
                        }

                        // No node of this group sits under groupVM yet, although nodes elsewhere
                        // exist, so the new node joins the same list.
                        if (!found)
                        {
                            GroupViewModel newVM = CreateGroupViewModel(groupVM, groupModel);
                            newVM.DisplayCheckBox = groupVM.DisplayCheckBox;
                            newVM.DisplayObjectCheckBoxes = groupVM.DisplayObjectCheckBoxes;
                            vms.Add(newVM);
                            childGroupVM.Add(newVM);
                        }
                    }
                    else
                    {
                        List<GroupViewModel> vms = new List<GroupViewModel>();
                        GroupViewModel newVM = CreateGroupViewModel(groupVM, groupModel);
                        newVM.DisplayCheckBox = groupVM.DisplayCheckBox;
                        newVM.DisplayObjectCheckBoxes = groupVM.DisplayObjectCheckBoxes;
                        vms.Add(newVM);
                        childGroupVM.Add(newVM);
                        groupVMs.Add(groupModel.Id, vms);
                    }
                }
            }

            return childGroupVM.OrderBy(x => x.Name);
        }

        /// <summary>
        /// Picks the nodes that should hold the group. The root is used for ParentId 0, and every
        /// node of the parent is used when some exist. The root is also used when the parent model
        /// is unknown, so orphaned groups still show. A known parent with no nodes, or a group of
        /// another type, gives null.
        /// </summary>
        private IEnumerable<TreeNodeViewModel> GetParentViewModels(GroupModel model)
        {
            List<TreeNodeViewModel> parentVMs = null;
            if (model.Type == type)
            {
                if (model.ParentId == 0)
                {
                    if (parentVMs == null)
                    {
                        parentVMs = new List<TreeNodeViewModel>();
                    }
                    parentVMs.Add(this);
                }
                else if (groupVMs.ContainsKey(model.ParentId))
                {
                    if (parentVMs == null)
                    {
                        parentVMs = new List<TreeNodeViewModel>();
                    }
                    parentVMs.AddRange(groupVMs[model.ParentId]);
                }
                else if (!groupModels.ContainsKey(model.ParentId))
                {
                    if (parentVMs == null)
                    {
                        parentVMs = new List<TreeNodeViewModel>();
                    }
                    parentVMs.Add(this);
                }
            }

            return parentVMs;
        }

        /// <summary>
        /// Merges groups in bulk in three passes. Stored groups missing from newGroupModels are
        /// dropped with their nodes, and incoming models of this tree's type are copied or added.
        /// Then OnSet runs for each stored group without sorting, and the root is sorted once at
        /// the end. Each of these OnSet calls also raises OnTreeUpdated.
        /// </summary>
        private void PopulateGroups(GroupModel[] newGroupModels)
        {
            // Removals are collected into a list first, because a Dictionary cannot be changed
            // while it is being enumerated.
            List<GroupModel> removeGroupModels = null;

            // Find the group models that need to be removed.
            foreach (KeyValuePair<uint, GroupModel> pair in groupModels)
            {
                if (!Contains(newGroupModels, pair.Value))
                {
                    if (removeGroupModels == null)
                    {
                        removeGroupModels = new List<GroupModel>();
                    }
                    removeGroupModels.Add(pair.Value);
                }
            }

            // Remove the group models that need to be removed.
            if (removeGroupModels != null)
            {
                foreach (GroupModel model in removeGroupModels)
                {
                    groupModels.Remove(model.Id);
                    if (groupVMs.ContainsKey(model.Id))
                    {
                        foreach (GroupViewModel groupVM in groupVMs[model.Id])
                        {
                            if (Logger.Instance.LogDebug) { Logger.Instance.Log(Level.Debug, "Removed Group (PopulateGroups): " + groupVM.GetBreadCrumb()); }
                            groupVM.Remove();
                        }
                        groupVMs.Remove(model.Id);
                    }
                }
            }

            // Add new groups to the collection.
            foreach (GroupModel model in newGroupModels)
            {
                if (model.Type == this.Model.Type)
                {
                    if (groupModels.ContainsKey(model.Id))
                    {
                        groupModels[model.Id].Copy(model);
                    }
                    else
                    {
                        groupModels.Add(model.Id, model);
                    }
                }
            }

            // Add new groups to the collection.
            foreach (KeyValuePair<uint, GroupModel> pair in groupModels)
            {
                if (pair.Value.Type == this.type)
                {
                    // Passing sort false leaves sorting to the single SortChildren call below.
                    this.OnSet(pair.Value, false);
                }
            }

            this.SortChildren();

            OnTreeUpdated?.Invoke();
        }

        /// <summary>
        /// Adds to groupVM each child group node from GetChildGroupViewModels that is not yet among
        /// its children, in Text order. It then sorts groupVM's children once.
        /// </summary>
        private void PopulateGroups(GroupViewModel groupVM)
        {
            List<GroupViewModel> removeGroupVMs = null;

            // Find the groups that are missing from the view.
            foreach (GroupViewModel childVM in GetChildGroupViewModels(groupVM))
            {
                if (!groupVM.Contains(childVM))
                {
                    if (removeGroupVMs == null)
                    {
                        removeGroupVMs = new List<GroupViewModel>();
                    }
                    removeGroupVMs.Add(childVM);
                }
            }

            // Add the missing groups.
            if (removeGroupVMs != null)
            {
                foreach (GroupViewModel vm in removeGroupVMs.OrderBy(i => i.Text))
                {
                    PopulateChild(groupVM, vm.Model, false);
                }
                groupVM.SortChildren();
            }
        }

        /// <summary>
        /// At the root, a candidate node is built and compared by Id with the existing children. A
        /// new node is registered and added, while an existing one is registered only when the
        /// group has no list yet. Below the root, the node returned by the parent group's OnCreated
        /// is appended to the group's list. Any other parent type is ignored.
        /// </summary>
        private void PopulateChild(TreeNodeViewModel parentVM, GroupModel model, bool sort)
        {
            if (this == parentVM)
            {
                GroupViewModel newGroupVM = CreateGroupViewModel(this, model);
                newGroupVM.DisplayCheckBox = this.DisplayCheckBox;
                newGroupVM.DisplayObjectCheckBoxes = this.DisplayObjectCheckBoxes;
                // The candidate serves only as an Id key when the group already has a child node
                // here.
                GroupViewModel foundGroupVM = Get(parentVM, newGroupVM);
                if (foundGroupVM == null)
                {
                    if (!groupVMs.ContainsKey(model.Id))
                    {
                        List<GroupViewModel> vms = new List<GroupViewModel>() { newGroupVM };
                        groupVMs.Add(newGroupVM.Id, vms);
                    }
                    else
                    {
                        groupVMs[model.Id].Add(newGroupVM);
                    }
                    AddChild(newGroupVM, sort);
                    return;
                }
                else
                {
                    if (!groupVMs.ContainsKey(model.Id))
                    {
                        List<GroupViewModel> vms = new List<GroupViewModel>() { foundGroupVM };
                        groupVMs.Add(model.Id, vms);
                    }
                    return;
                }
            }
            else if (parentVM is GVM)
            {
                GVM groupVM = parentVM as GVM;
                GVM foundGroupVM = (GVM)groupVM.OnCreated(model, sort);
                if (!groupVMs.ContainsKey(foundGroupVM.Id))
                {
                    List<GroupViewModel> vms = new List<GroupViewModel>() { foundGroupVM };
                    groupVMs.Add(foundGroupVM.Id, vms);
                }
                else
                {
                    groupVMs[foundGroupVM.Id].Add(foundGroupVM);
                }
            }
        }

        /// <summary>
        /// Adds the group under each parent node in turn.
        /// </summary>
        private void PopulateChild(IEnumerable<TreeNodeViewModel> parentVMs, GroupModel model, bool sort)
        {
            foreach (TreeNodeViewModel parentVM in parentVMs)
            {
                PopulateChild(parentVM, model, sort);
            }
        }

        /// <summary>
        /// Tells whether parentVM is a group or root node of the object's own kind: host models
        /// pair with host nodes, template models with template nodes and report models with report
        /// nodes. Any other model type counts as a match.
        /// </summary>
        private bool IsChildManagedType(TreeNodeViewModel parentVM, OM childModel)
        {
            if (childModel is HostModel)
            {
                return (parentVM is HostGroupViewModel || parentVM is HostsViewModel);
            }
            else if (childModel is TemplateModel)
            {
                return (parentVM is TemplateGroupViewModel || parentVM is TemplatesViewModel);
            }
            else if (childModel is ReportModel)
            {
                return (parentVM is ReportGroupViewModel || parentVM is ReportsViewModel);
            }
            return true;
        }

        /// <summary>
        /// Merges one object model. When its group assignments changed, nodes under matching group
        /// nodes whose Id is no longer assigned are removed, and the stored model is updated in
        /// place. Nodes with an invalid parent are dropped and the rest refresh. The object is then
        /// added under each assigned parent, always sorting on insertion; the sort argument only
        /// controls resorting existing parents. Example: assignments {2, 4} become {4, 6}. The node
        /// under group 2 is removed, the node under group 4 refreshes, and a node is added under
        /// loaded nodes of group 6.
        /// </summary>
        public void OnSet(OM model, bool tiggerNotificationUpdates, bool sort)
        {
            if (objectModels.ContainsKey(model.Id))
            {
                OM currentModel = objectModels[model.Id];

                // Remove the group assignments that no longer match the model
                if (!model.GroupAssignmentsModel.Equals(currentModel.GroupAssignmentsModel))
                {
                    if (objectVMs.ContainsKey(model.Id))
                    {
                        List<OVM> _objectVMs = objectVMs[model.Id];
                        // Collected first and removed by RemoveItems after the loop, since
                        // _objectVMs cannot change while it is being enumerated.
                        List<OVM> itemsToRemove = null;
                        foreach (OVM objectVM in _objectVMs)
                        {
                            if (objectVM.Parent is GroupViewModel)
                            {
                                if (IsChildManagedType(objectVM.Parent, model))
                                {
                                    if (!model.GroupAssignmentsModel.ContainsId(objectVM.Parent.Id))
                                    {
                                        if (itemsToRemove == null) { itemsToRemove = new List<OVM>(); }
                                        itemsToRemove.Add(objectVM);
                                    }
                                }
                            }
                        }

                        RemoveItems(_objectVMs, itemsToRemove);
                    }
                }
                currentModel.Copy(model);
                // From here on, model refers to the stored instance.
                model = objectModels[model.Id];
            }
            else
            {
                objectModels.Add(model.Id, model);
            }

            if (objectVMs.ContainsKey(model.Id))
            {
                List<OVM> _objectVMs = objectVMs[model.Id];
                List<OVM> itemsToRemove = null;
                foreach (OVM vm in _objectVMs)
                {
                    // A node whose parent is no longer valid is removed rather than refreshed.
                    if (!vm.IsParentValid())
                    {
                        if (itemsToRemove == null) { itemsToRemove = new List<OVM>(); }
                        itemsToRemove.Add(vm);
                        continue;
                    }

                    // Raised by property name so that bindings re-read these values from the
                    // updated model.
                    vm.NotifyPropertyChanged("ImageStyle");
                    vm.NotifyPropertyChanged("Text");
                    vm.NotifyPropertyChanged("Tooltip");
                    vm.NotifyPropertyChanged("Opacity");

                    if (sort == true)
                    {
                        vm.Parent?.SortChildren();
                    }
                }

                RemoveItems(_objectVMs, itemsToRemove);
            }

            IEnumerable<TreeNodeViewModel> parentVMs = GetParentViewModels(model);
            if (parentVMs != null)
            {
                PopulateChild(parentVMs, model, true);
            }

            if (tiggerNotificationUpdates)
            {
                OnTreeUpdated?.Invoke();
            }
        }

        /// <summary>
        /// The iterator form of OnSet for objects, so nothing runs until the result is enumerated.
        /// Sorting is on only for a new object or a changed name. When group assignments changed,
        /// it yields the parent Id and model of every node that has a parent, including nodes that
        /// stay, before the stale ones are removed. Unlike OnSet, it always raises OnTreeUpdated.
        /// </summary>
        public IEnumerable<Tuple<uint, OM>> OnSetEx(OM model)
        {
            bool sort;
            if (objectModels.ContainsKey(model.Id))
            {
                OM currentModel = objectModels[model.Id];
                
                // Example: a stored name Alpha and an incoming name Beta give sort true. An
                // unchanged name gives false, so existing parents are not resorted.
                sort = currentModel.Name != model.Name;

                // Remove the group assignments that no longer match the model
                if (!model.GroupAssignmentsModel.Equals(currentModel.GroupAssignmentsModel))
                {
                    if (objectVMs.ContainsKey(model.Id))
                    {
                        List<OVM> _objectVMs = objectVMs[model.Id];
                        List<OVM> itemsToRemove = null;
                        foreach (OVM objectVM in _objectVMs)
                        {
                            if (objectVM.Parent is GroupViewModel)
                            {
                                // Skipping here also skips the yield below for this node.
                                if (!IsChildManagedType(objectVM.Parent, model))
                                {
                                    continue;
                                }

                                if (!model.GroupAssignmentsModel.ContainsId(objectVM.Parent.Id))
                                {
                                    if (itemsToRemove == null) { itemsToRemove = new List<OVM>(); }
                                    itemsToRemove.Add(objectVM);
                                }

                            }

                            if (objectVM.Parent != null)
                            {
                                yield return new Tuple<uint, OM>(objectVM.Parent.Id, objectVM.Model);
                            }
                        }

                        RemoveItems(_objectVMs, itemsToRemove);
                    }
                }
                currentModel.Copy(model);
                model = objectModels[model.Id];
            }
            else
            {
                objectModels.Add(model.Id, model);
                sort = true;
            }

            if (objectVMs.ContainsKey(model.Id))
            {
                List<OVM> _objectVMs = objectVMs[model.Id];
                List<OVM> itemsToRemove = null;
                foreach (OVM vm in _objectVMs)
                {
                    if (!vm.IsParentValid())
                    {
                        if (itemsToRemove == null) { itemsToRemove = new List<OVM>(); }
                        itemsToRemove.Add(vm);
                        continue;
                    }

                    vm.NotifyPropertyChanged("ImageStyle");
                    vm.NotifyPropertyChanged("Text");
                    vm.NotifyPropertyChanged("Tooltip");
                    vm.NotifyPropertyChanged("Opacity");

                    if (sort == true)
                    {
                        vm.Parent?.SortChildren();
                    }
                }

                RemoveItems(_objectVMs, itemsToRemove);
            }

            IEnumerable<TreeNodeViewModel> parentVMs = GetParentViewModels(model);
            if (parentVMs != null)
            {
                PopulateChild(parentVMs, model, true);
            }

            OnTreeUpdated?.Invoke();
        }

        /// <summary>
        /// Removes each node from its list, drops the registry key when the list empties and then
        /// detaches the node from the tree. A null itemsToRemove means there is nothing to do.
        /// </summary>
        protected void RemoveItems(List<OVM> _objectVMs, List<OVM> itemsToRemove)
        {
            if (itemsToRemove != null)
            {
                foreach (OVM objectVM in itemsToRemove)
                {
                    if (Logger.Instance.LogDebug) { Logger.Instance.Log(Level.Debug, "Removed Object (OnSet): " + objectVM.GetBreadCrumb()); }
                    _objectVMs.Remove(objectVM);
                    if (_objectVMs.Count == 0)
                    {
                        objectVMs.Remove(objectVM.Id);
                    }
                    objectVM.Remove();
                }
            }
        }

        /// <summary>
        /// Applies the same steps to group nodes and the groupVMs registry.
        /// </summary>
        protected void RemoveItems(List<GroupViewModel> _groupVMs, List<GroupViewModel> itemsToRemove)
        {
            if (itemsToRemove != null)
            {
                foreach (GroupViewModel groupVM in itemsToRemove)
                {
                    if (Logger.Instance.LogDebug) { Logger.Instance.Log(Level.Debug, "Removed Object (OnSet): " + groupVM.GetBreadCrumb()); }
                    _groupVMs.Remove(groupVM);
                    if (_groupVMs.Count == 0)
                    {
                        groupVMs.Remove(groupVM.Id);
                    }
                    groupVM.Remove();
                }
            }      
        }

        /// <summary>
        /// Stores vm under its Id and creates the list on first use. vm must be an OVM, otherwise
        /// the cast throws InvalidCastException.
        /// </summary>
        public void AddObjectViewModel(IObjectViewModel vm)
        {
            if (objectVMs.ContainsKey(vm.Id))
            {
                objectVMs[vm.Id].Add((OVM)vm);
            }
            else
            {
                objectVMs.Add(vm.Id, new List<OVM>(new OVM[] { (OVM)vm }));
            }
        }

        /// <summary>
        /// Undoes AddObjectViewModel and removes the key once its list is empty.
        /// </summary>
        public void RemoveObjectViewModel(IObjectViewModel vm)
        {
            if (objectVMs.ContainsKey(vm.Id))
            {
                objectVMs[vm.Id].Remove((OVM)vm);
                if (objectVMs[vm.Id].Count == 0)
                {
                    objectVMs.Remove(vm.Id);
                }
            }
        }

        /// <summary>
        /// Forgets the object, detaches all its nodes and returns them. An unknown Id gives an
        /// empty list, and OnTreeUpdated fires only if some node was removed.
        /// </summary>
        public virtual IEnumerable<OVM> OnDeleted(UInt32 objectId)
        {
            List<OVM> removedVMs = new List<OVM>();
            if (objectModels.ContainsKey(objectId))
            {
                objectModels.Remove(objectId);
            }

            if (objectVMs.ContainsKey(objectId))
            {
                foreach (OVM vm in objectVMs[objectId])
                {
                    if (Logger.Instance.LogDebug) { Logger.Instance.Log(Level.Debug, "Removed Object (OnDeleted): " + vm.GetBreadCrumb()); }
                    vm.Remove();
                    removedVMs.Add(vm);
                }
                objectVMs.Remove(objectId);
            }

            if (removedVMs.Count > 0)
            {
                OnTreeUpdated?.Invoke();
            }

            return removedVMs;
        }

        #endregion

        #region Generic Object Methods

        /// <summary>
        /// Counts stored object models, not nodes.
        /// </summary>
        public int Count => objectModels.Count;

        /// <summary>
        /// ToList returns a snapshot, so callers can iterate it while the dictionary changes.
        /// </summary>
        public IEnumerable<OM> GetObjectModels()
        {
            return objectModels.Values.ToList();
        }

        /// <summary>
        /// Id 0 is the root group Id, so it never names an object here. Null and unknown Ids also
        /// give null.
        /// </summary>
        public virtual OM GetObjectModel(uint? id)
        {
            if (id != null)
            {
                if (id.Value > 0 && objectModels.ContainsKey(id.Value))
                {
                    return objectModels[id.Value];
                }
            }
            return null;
        }

        /// <summary>
        /// Performs the same lookup as GetObjectModel but is typed as BaseModel. It reads the
        /// dictionary directly, so overrides of the virtual GetObjectModel do not apply here.
        /// </summary>
        public BaseModel GetBaseObjectModel(uint? id)
        {
            if (id != null)
            {
                if (id.Value > 0 && objectModels.ContainsKey(id.Value))
                {
                    return objectModels[id.Value];
                }
            }
            return null;
        }

        /// <summary>
        /// Goes through the name lookup, so the match ignores case.
        /// </summary>
        public bool Contains(string name)
        {
            return (GetObjectModel(name) != null);
        }

        /// <summary>
        /// Returns the first stored model whose name matches, ignoring case under the invariant
        /// culture, in dictionary enumeration order. Null or empty names give null.
        /// </summary>
        public virtual OM GetObjectModel(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            foreach (var pair in objectModels.Values)
            {
                if (pair.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return pair;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a new node with no parent on each call. It is not registered in objectVMs, so
        /// OnSet will not update it. The checkbox flag comes from the argument, or from
        /// DisplayObjectCheckBoxes when the argument is null.
        /// </summary>
        public OVM GetObjectViewModel(UInt32? id, bool? displayCheckbox = null)
        {
            if (id == null)
            {
                return null;
            }

            if (objectModels.ContainsKey((uint)id))
            {
                if (CreateObjectViewModel(null, objectModels[(uint)id], true) is OVM ovm)
                {
                    ovm.DisplayCheckBox = displayCheckbox ?? DisplayObjectCheckBoxes;
                    return ovm;
                }
            }
            return null;
        }

        /// <summary>
        /// Non-generic form for IObjectViewModels callers; the uint converts to uint? implicitly.
        /// </summary>
        public TreeNodeViewModel GetBaseObjectViewModel(uint id, bool displayCheckBox)
        {
            return GetObjectViewModel(id, displayCheckBox);
        }

        /// <summary>
        /// Matches using String.Compare with ignoreCase, which compares under the current culture,
        /// unlike GetObjectModel(string). Returns a new, unregistered node for the first match.
        /// </summary>
        public OVM GetObjectViewModel(string name)
        {
            foreach (KeyValuePair<uint, OM> pair in objectModels)
            {
                if (String.Compare(pair.Value.Name, name, true) == 0)
                {
                    if (CreateObjectViewModel(null, pair.Value, true) is OVM vm)
                    {
                        vm.DisplayCheckBox = DisplayObjectCheckBoxes;
                        return vm;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A match needs both the same runtime type and the same Id.
        /// </summary>
        private bool Contains(OM[] newObjectModels, OM previousObjectModel)
        {
            foreach (OM model in newObjectModels)
            {
                if (previousObjectModel.GetType() == model.GetType() && previousObjectModel.Id == model.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the live list of nodes, or null when none are registered.
        /// </summary>
        public IEnumerable<OVM> GetObjectViewModels(UInt32 id)
        {
            if (objectVMs.ContainsKey(id))
            {
                return objectVMs[id];
            }
            return null;
        }

        /// <summary>
        /// True when any stored object is assigned to the group or, recursively, to any group below
        /// it. Example: an object sits in group 7, whose ParentId is 3. The check on group 3 finds
        /// no direct assignment, but succeeds through the recursive call for group 7.
        /// </summary>
        private bool ContainsChildObjectModels(GroupModel model)
        {
            foreach (KeyValuePair<uint, OM> objectModelPair in this.objectModels)
            {
                if (objectModelPair.Value.GroupAssignmentsModel.ContainsId(model.Id))
                {
                    return true;
                }
            }
            foreach (KeyValuePair<uint, GroupModel> groupModelPair in groupModels)
            {
                if (groupModelPair.Value.ParentId == model.Id)
                {
                    if (ContainsChildObjectModels(groupModelPair.Value))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Works from the stored models only, so objects in groups that have no nodes still count.
        /// </summary>
        public bool ContainsChildObjectViewModels(GroupViewModel groupVM)
        {
            return ContainsChildObjectModels(groupVM.Model);
        }

        /// <summary>
        /// Builds fresh, unregistered nodes for every object assigned to groupVM or to any group
        /// below it. Child groups become temporary group nodes only so their Id can drive the
        /// recursion. An object assigned to several groups in that subtree appears once per
        /// assignment.
        /// </summary>
        public List<OVM> GetChildObjectViewModelsForUpdate(GroupViewModel groupVM)
        {
            List<OVM> _objectVMs = new List<OVM>();

            foreach (KeyValuePair<uint, OM> objectModelPair in this.objectModels)
            {
                if (objectModelPair.Value.GroupAssignmentsModel.ContainsId(groupVM.Id))
                {
                    if (CreateObjectViewModel(groupVM, objectModelPair.Value, true) is OVM vm)
                    {
                        _objectVMs.Add(vm);
                    }
                }
            }
            foreach (KeyValuePair<uint, GroupModel> groupModelPair in groupModels)
            {
                if (groupModelPair.Value.ParentId == groupVM.Id)
                {
                    GroupViewModel childGroupVM = CreateGroupViewModel(null, groupModelPair.Value);
                    if (childGroupVM != null)
                    {
                        List<OVM> _childVMs = GetChildObjectViewModelsForUpdate(childGroupVM);
                        if (_childVMs != null && _childVMs.Count > 0)
                        {
                            _objectVMs.AddRange(_childVMs);
                        }
                    }
                }
            }

            return _objectVMs;
        }

        /// <summary>
        /// Returns a node under groupVM for each object that is not filtered out and is assigned to
        /// groupVM; under the root, Id 0, every object qualifies. Registered nodes whose parent is
        /// groupVM are reused. Otherwise a node is created and registered but not attached, with
        /// makeLastNode true when the group does not display children. The result is ordered by
        /// Text.
        /// </summary>
        public IEnumerable<OVM> GetChildObjectViewModels(GroupViewModel groupVM)
        {
            List<OVM> childObjectVMs = new List<OVM>();
            bool makeLastNode = !groupVM.DisplayChildren;

            foreach (KeyValuePair<uint, OM> objectModelPair in this.objectModels)
            {
                OM objectModel = objectModelPair.Value;
                if (FilterOutModel(objectModel))
                {
                    continue;
                }

                if (groupVM.Id == 0 || objectModel.GroupAssignmentsModel.ContainsId(groupVM.Id))
                {
                    if (objectVMs.ContainsKey(objectModel.Id))
                    {
                        List<OVM> vms = objectVMs[objectModel.Id];
                        bool found = false;
                        foreach (OVM vm in vms)
                        {
                            if (vm.Parent != null)
                            {
                                if (vm.Parent.Id == groupVM.Id)
                                {
                                    childObjectVMs.Add(vm);
                                    found = true;
                                }
                            }
                        }

                        if (!found)
                        {
                            if (CreateObjectViewModel(groupVM, objectModel, makeLastNode) is OVM newVM)
                            {
                                newVM.DisplayCheckBox = DisplayObjectCheckBoxes;
                                vms.Add(newVM);
                                childObjectVMs.Add(newVM);
                            }
                        }
                    }
                    else
                    {
                        List<OVM> vms = new List<OVM>();
                        if (CreateObjectViewModel(groupVM, objectModel, makeLastNode) is OVM newVM)
                        {
                            newVM.DisplayCheckBox = DisplayObjectCheckBoxes;
                            vms.Add(newVM);
                            childObjectVMs.Add(newVM);
                            objectVMs.Add(objectModel.Id, vms);
                        }
                    }
                }
            }

            return childObjectVMs.OrderBy(x => x.Text);
        }

        /// <summary>
        /// Applies the group parent rules to each assigned group Id. Id 0 and unknown groups map to
        /// the root, loaded groups to all their nodes, and known but unloaded groups to nothing.
        /// The list is never null and can hold the root twice, for example for {0, 99} when group
        /// 99 is unknown. PopulateChild's Contains check then prevents a second root node.
        /// </summary>
        private IEnumerable<TreeNodeViewModel> GetParentViewModels(OM model)
        {
            List<TreeNodeViewModel> parentVMs = new List<TreeNodeViewModel>();
            foreach (UInt32 id in model.GroupAssignmentsModel.Ids)
            {
                if (id == 0)
                {
                    parentVMs.Add(this);
                }
                else if (groupVMs.ContainsKey(id))
                {
                    parentVMs.AddRange(groupVMs[id]);
                }
                else if (!groupModels.ContainsKey(id))
                {
                    parentVMs.Add(this);
                }
            }

            return parentVMs;
        }

        /// <summary>
        /// Finds or adds the object's node under parentVM. An existing child with the same Id gets
        /// the new model and a Text refresh, and null is returned so callers know nothing was
        /// added. Otherwise a node is created, attached and returned. A creation failure is logged
        /// and gives null.
        /// </summary>
        private OVM OnCreated(GroupViewModel parentVM, OM model, bool sort = false)
        {
            OVM foundObjectVM;
            foreach (TreeNodeViewModel vm in parentVM.Children)
            {
                foundObjectVM = vm as OVM;
                if (foundObjectVM != null)
                {
                    if (foundObjectVM.Id == model.Id)
                    {
                        foundObjectVM.Model = model;
                        foundObjectVM.NotifyPropertyChanged("Text");

                        return null;
                    }
                }
            }

            try
            {
                OVM vm = CreateObjectViewModel(parentVM, model, !parentVM.DisplayChildren) as OVM;
                if (vm != null)
                {
                    vm.DisplayCheckBox = DisplayObjectCheckBoxes;
                    parentVM.AddChild(vm, sort);
                    return vm;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
            return null;
        }

        /// <summary>
        /// Merges objects in bulk, mirroring PopulateGroups. Missing objects are dropped with their
        /// nodes, and incoming ones are copied or added without a type filter. Then OnSet runs for
        /// each stored object without raising OnTreeUpdated per item. The root is sorted once, and
        /// the event is raised once.
        /// </summary>
        private void PopulateObjects(OM[] newObjectModels)
        {
            // Collected first, because objectModels cannot change while it is being enumerated.
            List<OM> removeObjectModels = null;

            // Find the object models that need to be removed.
            foreach (KeyValuePair<uint, OM> pair in objectModels)
            {
                if (!Contains(newObjectModels, pair.Value))
                {
                    if (removeObjectModels == null)
                    {
                        removeObjectModels = new List<OM>();
                    }
                    removeObjectModels.Add(pair.Value);
                }
            }

            // Remove the object models that need to be removed.
            if (removeObjectModels != null)
            {
                foreach (OM model in removeObjectModels)
                {
                    objectModels.Remove(model.Id);
                    if (objectVMs.ContainsKey(model.Id))
                    {
                        foreach (OVM objectVM in objectVMs[model.Id])
                        {
                            if (Logger.Instance.LogDebug) { Logger.Instance.Log(Level.Debug, "Removed Object (PopulateObjects): " + objectVM.GetBreadCrumb()); }
                            objectVM.Remove();
                        }
                        objectVMs.Remove(model.Id);
                    }
                }
            }

            // Add new object models to the collection.
            foreach (OM model in newObjectModels)
            {
                if (objectModels.ContainsKey(model.Id))
                {
                    objectModels[model.Id].Copy(model);
                }
                else
                {
                    objectModels.Add(model.Id, model);
                }
            }

            // Add new object models to the collection.
            foreach (KeyValuePair<uint, OM> pair in objectModels)
            {
                this.OnSet(pair.Value, false, false);
            }

            this.SortChildren();

            OnTreeUpdated?.Invoke();
        }

        /// <summary>
        /// Adds to groupVM each object node from GetChildObjectViewModels that is not yet among its
        /// children, in Text order. It then sorts groupVM's children once.
        /// </summary>
        private void PopulateObjects(GroupViewModel groupVM)
        {
            List<OVM> removeObjectVMs = null;

            // Find the object vm's that are missing from the view.
            foreach (OVM objectVM in GetChildObjectViewModels(groupVM))
            {
                if (!groupVM.Contains(objectVM))
                {
                    if (removeObjectVMs == null)
                    {
                        removeObjectVMs = new List<OVM>();
                    }
                    removeObjectVMs.Add(objectVM);
                }
            }

            // Add the missing vm's.
            if (removeObjectVMs != null)
            {
                foreach (OVM objectVM in removeObjectVMs.OrderBy(i => i.Text))
                {
                    this.PopulateChild(groupVM, objectVM.Model, false);
                }
                groupVM.SortChildren();
            }
        }

        /// <summary>
        /// Filtered models are never placed. At the root, a candidate node is made with isLastNode
        /// false and added only if no OVM child has its Id. Under a group node, OnCreated does the
        /// work, and only a newly created node is registered, because OnCreated returns null for an
        /// existing one. Other parent types are ignored.
        /// </summary>
        private void PopulateChild(TreeNodeViewModel parentVM, OM model, bool sort)
        {
            if (FilterOutModel(model))
            {
                return;
            }

            if (this == parentVM)
            {

                OVM newVM = CreateObjectViewModel(this, model, false) as OVM;
                if (newVM != null)
                {
                    newVM.DisplayCheckBox = DisplayObjectCheckBoxes;
                    if (!Contains(parentVM, newVM))
                    {
                        if (!objectVMs.ContainsKey(model.Id))
                        {
                            List<OVM> vms = new List<OVM>() { newVM };
                            objectVMs.Add(newVM.Id, vms);
                        }
                        else
                        {
                            objectVMs[model.Id].Add(newVM);
                        }
                        AddChild(newVM, sort);
                    }
                }
            }
            else
            {
                GroupViewModel groupVM = parentVM as GroupViewModel;
                if (groupVM != null)
                {
                    OVM ovm = this.OnCreated(groupVM, model, sort);
                    if (ovm != null)
                    {
                        if (!objectVMs.ContainsKey(ovm.Id))
                        {
                            List<OVM> vms = new List<OVM>() { ovm };
                            objectVMs.Add(ovm.Id, vms);
                        }
                        else
                        {
                            objectVMs[ovm.Id].Add(ovm);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A failure for one parent is swallowed, so the remaining parents are still filled.
        /// </summary>
        private void PopulateChild(IEnumerable<TreeNodeViewModel> parentVMs, OM model, bool sort)
        {
            foreach (TreeNodeViewModel parentVM in parentVMs)
            {
                try
                {
                    PopulateChild(parentVM, model, sort);
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        #region Menu Item

        /// <summary>
        /// Builds a new menu list on every read. Every tree except the monitor hierarchy gets New,
        /// and every tree gets New group. The hosts tree always gets host properties, framed by
        /// null entries. Hosts, templates and reports add Enable/Disable only when the matching
        /// tree in MainViewModel has objects under this root. Reports then also get Execute all.
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                List<MenuItemModel> menuItems = new List<MenuItemModel>();

                if (!(this is MonitorHierarchysViewModel))
                {
                    menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_NEW, "VectorPlusMenuItemStyle", new Command(New)));
                }
                menuItems.Add(new MenuItemModel(Resources.NEW_GROUP, "VectorFolderPlusMenuItemStyle", new Command(NewGroup)));

                if (this is HostsViewModel)
                {
                    menuItems.Add(null);
                    menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_HOST_PROPERTIES, null, new AsyncCommand(HostPropertiesAsync)));
                    menuItems.Add(null);

                    if (MainViewModel.Instance.HostVMs.ContainsChildObjectViewModels(this))
                    {
                        menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_ENABLE_DISABLE, null, new Command(EnableDisable)));
                    }
                }
                if (this is TemplatesViewModel)
                {
                    if (MainViewModel.Instance.TemplateVMs.ContainsChildObjectViewModels(this))
                    {
                        menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_ENABLE_DISABLE, null, new Command(EnableDisable)));
                    }
                }
                if (this is ReportsViewModel)
                {
                    if (MainViewModel.Instance.ReportVMs.ContainsChildObjectViewModels(this))
                    {
                        menuItems.Add(null);
                        menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_ENABLE_DISABLE, null, new Command(EnableDisable)));
                        menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_EXECUTE_ALL, "VectorRefreshMenuItemStyle", new AsyncCommand(ExecuteAll)));
                    }
                }
                return new ObservableCollection<MenuItemModel>(menuItems);
            }
        }

        private Task ExecuteAll()
        {
            return MainViewModel.Instance.ExecuteAll(this);
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Returns the first stored object whose name contains searchString, compared in the
        /// current culture. The comparison ignores case unless matchCase is set. A null or empty
        /// search gives null.
        /// </summary>
        public OM Get(string searchString, bool matchCase, bool useRegEx)
        {
            if (String.IsNullOrEmpty(searchString))
            {
                return null;
            }
            foreach (var pair in objectModels.Values)
            {
                if (CultureInfo.CurrentCulture.CompareInfo.IndexOf(pair.Name, searchString, matchCase ? CompareOptions.None : CompareOptions.IgnoreCase) >= 0)
                {
                    return pair;
                }
            }
            return null;
        }

        /// <summary>
        /// Delegates to BasePkNameModel, passing all stored object models.
        /// </summary>
        public string GetNextAvailableName(string name)
        {
            return BasePkNameModel.GetNextAvailableName(objectModels.Values, name);
        }
        #endregion

        #region Bindable Object Methods

        /// <summary>
        /// Creates a free-standing node for a stored object and registers it in objectVMs, so later
        /// OnSet calls notify it until ReleaseBoundObjectViewModel removes it. An unknown or zero
        /// Id gives null. When the created node is not an OVM, it throws KeyNotFoundException.
        /// </summary>
        public OVM CreateBoundObjectViewModel(uint id)
        {
            OM model = this.GetObjectModel(id);
            if (model == null)
            {
                return null;
            }

            if (CreateObjectViewModel(null, model, true) is OVM vm)
            {
                List<OVM> vms;
                if (objectVMs.ContainsKey(id))
                {
                    vms = objectVMs[id];
                }
                else
                {
                    vms = new List<OVM>();
                    objectVMs.Add(id, vms);
                }

                vms.Add(vm);
                return vm;
            }
            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Unregisters the node and drops the key if it was the last one.
        /// </summary>
        public void ReleaseBoundObjectViewModel(OVM vm)
        {
            if (objectVMs.ContainsKey(vm.Id))
            {
                List<OVM> vms = objectVMs[vm.Id];

                vms.Remove(vm);
                if (vms.Count == 0)
                {
                    objectVMs.Remove(vm.Id);
                }
            }
        }
        #endregion

        #endregion

        public override string ToString()
        {
            return this.Text;
        }
    }
}
