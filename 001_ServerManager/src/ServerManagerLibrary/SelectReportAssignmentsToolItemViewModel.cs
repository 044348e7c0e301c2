/*
 * For a set of reports, collects each report's assigned host ids, host-group ids and report-group
 * ids, one list entry per report in Models order. From these it builds the three selection view
 * models, announcing each one as it is set. Host and host-group ids are fetched from MainViewModel
 * only when missing and are then cached on the model. Group ids are read directly from the report
 * model.
 */
using System.Collections.Generic;
namespace ServerManagerLibrary
{
    public class SelectReportAssignmentsToolItemViewModel : SelectAssignmentsToolItemViewModel<ReportModel>
    {
        public SelectReportAssignmentsToolItemViewModel(List<AssignableExecutableModel<ReportModel>> models) : base(models) { }

        protected override void InitializeHosts()
        {
            var hostIds = new List<FkIdsModel>();
            foreach (var model in Models)
            {
                // Fetched only when the cache is null, so a second initialization reuses the ids
                // already stored.
                if (model.HostsModel == null) model.HostsModel = MainViewModel.Instance.GetAssignedHostIdsFromReport(model.Model);
                hostIds.Add(model.HostsModel);
            }
            SelectHostsVM = new SelectHostsViewModel(hostIds, Resources.HOSTS) { AutoSize = true };
            NotifyPropertyChanged(nameof(SelectHostsVM));
        }

        protected override void InitializeHostGroups()
        {
            var hostGroupIds = new List<FkIdsModel>();
            foreach (var model in Models)
            {
                // Same caching rule as for hosts: an id set already on the model is not fetched
                // again.
                if (model.HostGroupsModel == null) model.HostGroupsModel = MainViewModel.Instance.GetHostGroupIdsFromReport(model.Model);
                hostGroupIds.Add(model.HostGroupsModel);
            }
            SelectHostGroupsVM = new SelectHostGroupsViewModel(hostGroupIds, Resources.HOST_GROUPS) { AutoSize = true };
            NotifyPropertyChanged(nameof(SelectHostGroupsVM));
        }

        protected override void InitializeGroups()
        {
            var groupIds = new List<FkIdsModel>();
            foreach (var model in Models)
            {
                // Group ids come from the report model itself, so no fetch or caching is needed.
                groupIds.Add(model.Model.GroupAssignmentsModel);
            }
            SelectGroupsVM = new SelectReportGroupsViewModel(groupIds, Resources.REPORT_GROUPS) { AutoSize = true };
            NotifyPropertyChanged(nameof(SelectGroupsVM));
        }
    }
}
