/*
 * Template variant of the assignment tool that builds three multi-model selectors: hosts, host
 * groups and template groups. Each selector gets one FkIdsModel per wrapped model. Host and
 * host-group id sets are fetched from MainViewModel only when a model's own set is still null, and
 * the result is stored on that model. Rebuilding a selector therefore reuses earlier edits instead
 * of reloading them. Template groups always come straight from the template's
 * GroupAssignmentsModel.
 */
using System.Collections.Generic;
using XPlatformShared.Common;

namespace ServerManagerLibrary
{
    public class SelectTemplateAssignmentsToolItemViewModel : SelectAssignmentsToolItemViewModel<TemplateModel>
    {
        public SelectTemplateAssignmentsToolItemViewModel(List<AssignableExecutableModel<TemplateModel>> models) : base(models)
        {
        }
        protected override void InitializeHosts()
        {
            var models = new List<FkIdsModel>();
            foreach (var model in Models)
            {
                // Loaded lazily and cached on the wrapper, so only the first build reads the
                // template's current host assignments.
                if (model.HostsModel == null)
                {
                    model.HostsModel = MainViewModel.Instance.GetAssignedHostIdsFromTemplate(model.Model);
                }
                models.Add(model.HostsModel);
            }
            SelectHostsVM = new SelectHostsViewModel(models, Resources.HOSTS)
            {
                AutoSize = true
            };
            NotifyPropertyChanged("SelectHostsVM");
        }
        protected override void InitializeHostGroups()
        {
            var models = new List<FkIdsModel>();
            foreach (var model in Models)
            {
                // Same lazy load-and-cache as the hosts, for host groups.
                if (model.HostGroupsModel == null)
                {
                    model.HostGroupsModel = MainViewModel.Instance.GetHostGroupIdsFromTemplate(model.Model);
                }
                models.Add(model.HostGroupsModel);
            }
            SelectHostGroupsVM = new SelectHostGroupsViewModel(models, Resources.HOST_GROUPS)
            {
                AutoSize = true
            };
            NotifyPropertyChanged("SelectHostGroupsVM");
        }
        protected override void InitializeGroups()
        {
            var models = new List<FkIdsModel>();
            foreach (var model in Models)
            {
                // No lazy load here: the template model already carries its group assignments.
                models.Add(model.Model.GroupAssignmentsModel);
            }
            SelectGroupsVM = new SelectTemplateGroupsViewModel(models, Resources.TEMPLATE_GROUPS)
            {
                AutoSize = true
            };
            NotifyPropertyChanged("SelectGroupsVM");
        }
    }
}
