/*
 * Tree node for a group of hosts. Under the hosts or data-providers root it keeps the inherited
 * image and behaviour; elsewhere it shows a host-folder icon that follows expansion. Under the
 * hosts root it also lists the assigned template groups and report groups and the templates and
 * reports from MainViewModel. It keeps them in step through the OnChildCreated and OnChildDeleted
 * handlers and the unassign calls made in Delete. A group with Id 0 takes its text and image from
 * the global hosts node.
 */
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class HostGroupViewModel : GroupViewModel
    {
        /// <summary>
        /// Unlike the other two constructors, this one does not call SetRoot.
        /// </summary>
        public HostGroupViewModel(TreeNodeViewModel parent)
            : base(parent, ExplorerObjectTypes.hosts)
        {
        }

        public HostGroupViewModel(TreeNodeViewModel parent, GroupModel model)
            : base(parent, model)
        {
            SetRoot();
        }

        public HostGroupViewModel(TreeNodeViewModel parent, GroupModel model, bool displayObjectChildren)
            : base(parent, model, displayObjectChildren)
        {
            SetRoot();
        }

        private void SetRoot()
        {
            // Id 0 marks the root group, which is forced to the hosts type.
            if (Model.Id == 0)
            {
                Model.Type = ExplorerObjectTypes.hosts;

                ImageStyle = MainViewModel.Instance.HostVMs.ImageStyle;
                Text = MainViewModel.Instance.HostVMs.Text;
            }
        }

        public override string ImageStyle
        {
            get
            {
                var root = Root;

                // Under these two roots the inherited style stands; anywhere else the style is
                // computed from IsExpanded.
                if (root is HostsViewModel || root is DataProvidersViewModel)
                {
                    return base.ImageStyle;
                }

                if (!IsExpanded)
                {

                    return "FolderHostTreeNodeStyle";
                }

                return "FolderTreeNodeStyleOpen";
            }
        }

        public async Task Expand(LogIndexModel[] models)
        {
            // Expands this group first, then passes the index models down: nested host groups
            // recurse and log-repository hosts receive them, while other children are left alone.
            await base.Expand(false);

            foreach (var child in Children)
            {
                if (child is HostGroupViewModel be)
                {
                    await be.Expand(models);
                }
                else if (child is LogRepositoryHostViewModel lrh)
                {
                    lrh.Expand(models);
                }
            }
        }

        protected override void OnIsExpanded()
        {
            var root = Root;

            if (root is HostsViewModel || root is DataProvidersViewModel)
            {
                base.OnIsExpanded();
                return;
            }

            // Only swaps between the two folder styles; the assignment goes through the inherited
            // setter.
            if (ImageStyle == "FolderHostTreeNodeStyle" || ImageStyle == "FolderTreeNodeStyleOpen")
            {
                ImageStyle = IsExpanded ? "FolderTreeNodeStyleOpen" : "FolderHostTreeNodeStyle";
            }
        }

        public override async Task Delete(BaseViewModel vm)
        {
            // The base deletion runs first. Each type check after it is independent and undoes the
            // assignment that matches the kind of node removed from this group.
            await base.Delete(vm);

            if (vm is TemplateViewModel timvm)
            {
                await MainViewModel.Instance.UnassignTemplateFromHostGroup(timvm, this);
            }

            if (vm is ReportViewModel rivm)
            {
                await MainViewModel.Instance.UnassignReportFromHostGroup(rivm, this);
            }

            if (vm is TemplateGroupViewModel tgvm)
            {
                await MainViewModel.Instance.UnassignHostGroupFromTargetGroup(this, tgvm);
            }

            if (vm is TemplatesViewModel tvm)
            {
                await MainViewModel.Instance.UnassignHostGroupFromTargetGroup(this, tvm);
            }

            if (vm is ReportGroupViewModel rgvm)
            {
                await MainViewModel.Instance.UnassignHostGroupFromTargetGroup(this, rgvm);
            }

            if (vm is ReportsViewModel rvm)
            {
                await MainViewModel.Instance.UnassignHostGroupFromTargetGroup(this, rvm);
            }
        }

        public void OnChildCreated(TemplateModel templateModel)
        {
            // The shared helper registers the new node with the global template collection. When
            // it returns one, that node's own children are hidden under this group and the list is
            // re-sorted to place it.
            var timvm = this.OnChildCreated<TemplateModel, TemplateViewModel>(templateModel, MainViewModel.Instance.TemplateVMs, true);

            if (timvm != null)
            {
                timvm.DisplayChildren = false;

                SortChildren();
            }
        }

        public void OnChildCreated(ReportModel reportModel)
        {
            // Same as the template case, against the global report collection.
            var rivm = this.OnChildCreated<ReportModel, ReportViewModel>(reportModel, MainViewModel.Instance.ReportVMs, true);

            if (rivm != null)
            {
                rivm.DisplayChildren = false;

                SortChildren();
            }
        }

        public void OnChildDeleted(TemplateModel templateModel)
        {
            // Only the first match is removed; returning right after RemoveChild also stops the
            // loop from going on over a changed Children list.
            foreach (var child in Children)
            {
                if (child is TemplateViewModel tvm && tvm.Id == templateModel.Id)
                {
                    MainViewModel.Instance.TemplateVMs.RemoveObjectViewModel(tvm);
                    RemoveChild(tvm);
                    return;
                }
            }
        }

        public void OnChildDeleted(ReportModel reportModel)
        {
            foreach (var child in Children)
            {
                // Same as the template case, against the global report collection.
                if (child is ReportViewModel tvm && tvm.Id == reportModel.Id)
                {
                    MainViewModel.Instance.ReportVMs.RemoveObjectViewModel(tvm);
                    RemoveChild(tvm);
                    return;
                }
            }
        }

        public override string GetConfirmDeleteMessage()
        {
            // Under the data-providers root, deleting a group concerns host logs, so a different
            // confirmation is used.
            if (Root is DataProvidersViewModel)
            {
                return Resources.DELETE_HOST_LOG_CONFIRM;
            }

            return base.GetConfirmDeleteMessage();
        }

        public override void SortChildren()
        {
            // The selection is read before sorting and set again afterwards.
            var selectedChild = this.GetSelectedVM<TreeNodeViewModel>();

            // not all of these are used in this group but implement all of them to be safe
            Children.Sort((a, b) =>
            {
                // Kind order is reports, then templates, then hosts: (template, host) gives -1 and
                // (host, report) gives 1. Pairs of the same kind, or pairs involving other kinds,
                // fall through to Compare and then to Text.
                if (a is TemplateViewModel)
                {
                    if (b is HostViewModel)
                    {
                        return -1;
                    }
                    if (b is ReportViewModel)
                    {
                        return 1;
                    }
                }

                if (a is HostViewModel)
                {
                    if (b is TemplateViewModel)
                    {
                        return 1;
                    }
                    if (b is ReportViewModel)
                    {
                        return 1;
                    }
                }

                if (a is ReportViewModel)
                {
                    if (b is TemplateViewModel)
                    {
                        return -1;
                    }
                    if (b is HostViewModel)
                    {
                        return -1;
                    }
                }

                var result = Compare(a, b);

                if (result != 0)
                {
                    return result;
                }

                return string.Compare(a.Text, b.Text);
            });

            if (selectedChild != null)
            {
                selectedChild.IsSelected = true;
            }
        }

        public override GroupViewModel CreateGroupViewModel(TreeNodeViewModel parent, GroupModel model)
        {
            // Nested groups are built with the constructor that calls SetRoot.
            return new HostGroupViewModel(parent, model);
        }

        protected override void LoadChildrenEx()
        {
            var hostRoot = Root as HostsViewModel;

            // Assigned template and report groups appear only when this group shows children and
            // sits under the hosts root.
            if (DisplayChildren && hostRoot != null)
            {
                this.PopulateGroups<TemplateGroupViewModel>(MainViewModel.Instance.GetAssignedHostGroupTemplateGroupModels(this), MainViewModel.Instance.TemplateVMs);
                this.PopulateGroups<ReportGroupViewModel>(MainViewModel.Instance.GetAssignedHostGroupReportGroupModels(this), MainViewModel.Instance.ReportVMs);
            }


            // Individual templates and reports depend on the hosts root's DisplayChildren instead
            // of this group's.
            if (hostRoot != null && hostRoot.DisplayChildren)
            {
                this.PopulateObjects<TemplateModel, TemplateViewModel>(MainViewModel.Instance.GetHostGroupTemplates(this), MainViewModel.Instance.TemplateVMs, true);
                this.PopulateObjects<ReportModel, ReportViewModel>(MainViewModel.Instance.GetHostGroupReports(this), MainViewModel.Instance.ReportVMs, true);
            }
        }
    }
}
