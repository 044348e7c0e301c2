/*
 * Base for an assignments tab that edits where one or more assignable executable models apply. It
 * holds selection view models for hosts, host groups and groups, which derived classes create in
 * the three abstract Initialize methods. InitializationComplete runs those methods once, and
 * Dispose tears the three selectors down and drops the model list.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public abstract class SelectAssignmentsToolItemViewModel<T>
        : ToolItemViewModel
        where T : BaseModel
    {
        public SelectHostsViewModel SelectHostsVM
        {
            get;
            protected set;
        }

        public SelectHostGroupsViewModel SelectHostGroupsVM
        {
            get;
            protected set;
        }

        public BaseSelectGroupTreeNodeViewModel<GroupViewModel> SelectGroupsVM
        {
            get;
            protected set;
        }

        protected List<AssignableExecutableModel<T>> Models
        {
            get;
            private set;
        } = new List<AssignableExecutableModel<T>>();

        public SelectAssignmentsToolItemViewModel(AssignableExecutableModel<T> model)
        {
            Title = Resources.TAB_ASSIGNMENTS;
            IsOpen = true;
            // A single model is wrapped in a one-item list, so derived classes always work on
            // Models as a list.
            Models = new List<AssignableExecutableModel<T>> { model };
        }

        public SelectAssignmentsToolItemViewModel(List<AssignableExecutableModel<T>> models)
        {
            Title = Resources.TAB_ASSIGNMENTS;
            IsOpen = true;
            // The caller's list itself is stored, not copied.
            Models = models;
        }

        public override void Dispose()
        {
            if (SelectHostsVM != null)
            {
                SelectHostsVM.Dispose();
                SelectHostsVM = null;
            }

            if (SelectHostGroupsVM != null)
            {
                SelectHostGroupsVM.Dispose();
                SelectHostGroupsVM = null;
            }

            if (SelectGroupsVM != null)
            {
                SelectGroupsVM.Dispose();
                SelectGroupsVM = null;
            }

            // Models is nulled here, so nothing may use it after Dispose.
            Models = null;

            base.Dispose();
        }

        public override void InitializationComplete()
        {
            // The Initialize hooks run only while Initialized is false, after the base call, in
            // the order hosts, host groups, groups.
            if (!Initialized)
            {
                base.InitializationComplete();

                InitializeHosts();
                InitializeHostGroups();
                InitializeGroups();
            }
        }

        protected abstract void InitializeHosts();
        protected abstract void InitializeHostGroups();
        protected abstract void InitializeGroups();

    }
}
