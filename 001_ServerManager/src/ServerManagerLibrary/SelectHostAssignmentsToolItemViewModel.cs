/*
 * Assignments tool item that edits, for one or more hosts, their host group memberships and their
 * template, template group, report and report group assignments. Each of the five selectors
 * receives one FkIdsModel per host, so a choice made in it applies to all selected hosts. Host
 * group data comes straight from each host model, while the other four lists are fetched from
 * MainViewModel only when the AssignableHostModel has none yet and are then kept on it, so
 * reopening the tool reuses earlier edits.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class SelectHostAssignmentsToolItemViewModel : ToolItemViewModel
    {
        #region Interface

        public SelectHostGroupsViewModel SelectHostGroupsVM { get; private set; }

        public SelectTemplatesViewModel SelectTemplatesVM { get; private set; }

        public SelectTemplateGroupsViewModel SelectTemplateGroupsVM { get; private set; }

        public SelectReportsViewModel SelectReportsVM { get; private set; }

        public SelectReportGroupsViewModel SelectReportGroupsVM { get; private set; }

        #endregion

        /// <summary>
        /// Replaced by either constructor; holds the hosts whose assignments are edited.
        /// </summary>
        List<AssignableHostModel> models = new List<AssignableHostModel>();

        public SelectHostAssignmentsToolItemViewModel(AssignableHostModel model)
        {
            this.Title = Resources.TAB_ASSIGNMENTS;
            IsOpen = true;

            models = new List<AssignableHostModel> { model };
        }

        public SelectHostAssignmentsToolItemViewModel(List<AssignableHostModel> models)
        {
            this.Title = Resources.TAB_ASSIGNMENTS;
            IsOpen = true;

            this.models = models;
        }

        public override void Dispose()
        {
            // The null-conditional calls cover disposal before InitializationComplete has created
            // the selectors.
            SelectHostGroupsVM?.Dispose();
            SelectTemplatesVM?.Dispose();
            SelectTemplateGroupsVM?.Dispose();
            SelectReportsVM?.Dispose();
            SelectReportGroupsVM?.Dispose();

            base.Dispose();
        }

        public override void InitializationComplete()
        {
            // The Initialized guard makes this run once, so a repeated call neither rebuilds the
            // selectors nor discards their state.
            if (!Initialized)
            {
                base.InitializationComplete();

                InitializeHostGroups();

                InitializeTemplates();

                InitializeTemplateGroups();

                InitializeReports();
                InitializeReportGroups();
            }
        }

        private void InitializeHostGroups()
        {
            // One entry per host, in host order, taken directly from its GroupAssignmentsModel
            // without any lookup.
            List<FkIdsModel> models = new List<FkIdsModel>();

            foreach (var model in this.models)
            {
                models.Add(model.Model.GroupAssignmentsModel);
            }

            SelectHostGroupsVM = new SelectHostGroupsViewModel(models, Resources.HOST_GROUPS) { AutoSize = true };

            NotifyPropertyChanged("SelectHostGroupsVM");
        }

        private void InitializeTemplates()
        {
            List<FkIdsModel> models = new List<FkIdsModel>();

            foreach (var model in this.models)
            {
                // Fetched only when missing and then stored on the host, so later calls use the
                // stored list instead of querying again; the template group, report and report
                // group builders below follow the same pattern.
                if (model.TemplatesModel == null)
                {
                    model.TemplatesModel = MainViewModel.Instance.GetAssignedTemplateIdsFromHost(model.Model);
                }

                models.Add(model.TemplatesModel);
            }

            SelectTemplatesVM = new SelectTemplatesViewModel(models, Resources.TEMPLATES) { AutoSize = true };

            // Each selector is announced after it is created, so bound views pick up the new
            // instance.
            NotifyPropertyChanged("SelectTemplatesVM");
        }

        private void InitializeTemplateGroups()
        {
            List<FkIdsModel> models = new List<FkIdsModel>();

            foreach (var model in this.models)
            {
                if (model.TemplateGroupsModel == null)
                {
                    model.TemplateGroupsModel = MainViewModel.Instance.GetTemplateGroupIdsFromHost(model.Model);
                }

                models.Add(model.TemplateGroupsModel);
            }

            SelectTemplateGroupsVM = new SelectTemplateGroupsViewModel(models, Resources.TEMPLATE_GROUPS) { AutoSize = true };

            NotifyPropertyChanged("SelectTemplateGroupsVM");
        }

        private void InitializeReports()
        {
            List<FkIdsModel> models = new List<FkIdsModel>();

            foreach (var model in this.models)
            {
                if (model.ReportsModel == null)
                {
                    model.ReportsModel = MainViewModel.Instance.GetAssignedReportIdsFromHost(model.Model);
                }

                models.Add(model.ReportsModel);
            }

            SelectReportsVM = new SelectReportsViewModel(models, Resources.REPORTS) { AutoSize = true };

            NotifyPropertyChanged("SelectReportsVM");
        }

        private void InitializeReportGroups()
        {
            List<FkIdsModel> models = new List<FkIdsModel>();

            foreach (var model in this.models)
            {
                if (model.ReportGroupsModel == null)
                {
                    model.ReportGroupsModel = MainViewModel.Instance.GetReportGroupIdsFromHost(model.Model);
                }

                models.Add(model.ReportGroupsModel);
            }

            SelectReportGroupsVM = new SelectReportGroupsViewModel(models, Resources.REPORT_GROUPS) { AutoSize = true };

            NotifyPropertyChanged("SelectReportGroupsVM");
        }
    }
}
