/*
 * Assignments tab of an auto-config document, which edits a HostAssignmentsModel through child
 * selectors for excluded host names, host groups, template groups, report groups, templates and
 * reports. SetModel builds each selector from the matching part of the model and announces it.
 * SynchronizeHostGroups reads and writes the model directly. Host names for the exclusion list are
 * fetched from MainViewModel.Instance only when the selector asks for them.
 */
using System.Collections.ObjectModel;
using Obvozo.ServerManager.Resources;
using XPlatformShared.Data;
using XPlatformShared.Layout;
using XPlatformShared.Licensing;

namespace ServerManagerLibrary
{
    public class AutoConfigHostAssignmentsTabViewModel : TabItemViewModel, IHelpTopic
    {
        /// <summary>
        /// Null after the parameterless constructor until SetModel runs. SynchronizeHostGroups
        /// dereferences it, so reading or writing that property before then throws.
        /// </summary>
        private HostAssignmentsModel model;
        public string HelpTopic => "Auto Config Host Assignments";
        public SelectStringListModelViewModel2 ExclusionsVM { get; private set; }
        public SelectHostGroupsViewModel SelectHostGroupsVM { get; set; }
        public SelectTemplateGroupsViewModel SelectTemplateGroupsVM { get; set; }
        public SelectReportGroupsViewModel SelectReportGroupsVM { get; set; }
        public SelectTemplatesViewModel SelectTemplatesVM { get; private set; }
        public SelectReportsViewModel SelectReportsVM { get; private set; }

        public AutoConfigHostAssignmentsTabViewModel() : base(Resources.TAB_ASSIGNMENTS)
        {
        }

        public AutoConfigHostAssignmentsTabViewModel(HostAssignmentsModel model) : base(Resources.TAB_ASSIGNMENTS)
        {
            SetModel(model);
        }

        public override void Dispose()
        {
            SelectHostGroupsVM?.Dispose();
            SelectHostGroupsVM = null;
            SelectTemplateGroupsVM?.Dispose();
            SelectTemplateGroupsVM = null;
            SelectReportGroupsVM?.Dispose();
            SelectReportGroupsVM = null;
            SelectTemplatesVM?.Dispose();
            SelectTemplatesVM = null;
            SelectReportsVM?.Dispose();
            SelectReportsVM = null;
            base.Dispose();
        }

        /// <summary>
        /// Called through QueryAvailableItems, so the distinct host names are taken from HostVMs at
        /// the time of the query, not when the tab is built.
        /// </summary>
        private ObservableCollection<string> AvailableItems()
        {
            return new ObservableCollection<string>(MainViewModel.Instance.HostVMs.GetDistinctHostNames());
        }

        /// <summary>
        /// Can be called again to switch models. Each selector is replaced by a new one, and its
        /// change is raised so bindings pick it up.
        /// </summary>
        public void SetModel(HostAssignmentsModel model)
        {
            this.model = model;

            ExclusionsVM = new SelectStringListModelViewModel2(model.Exclusions, null)
            {
                LabelContent = Resources.AUTO_CONFIG_IGNORE_HOSTS,
                QueryAvailableItems = AvailableItems
            };
            NotifyPropertyChanged(nameof(ExclusionsVM));


            SelectHostGroupsVM = new SelectHostGroupsViewModel(model.HostGroupsModel, Resources.HOST_GROUPS);
            NotifyPropertyChanged(nameof(SelectHostGroupsVM));
            SelectTemplateGroupsVM =
                new SelectTemplateGroupsViewModel(model.TemplateGroupsModel, Resources.TEMPLATE_GROUPS);
            NotifyPropertyChanged(nameof(SelectTemplateGroupsVM));
            SelectReportGroupsVM =
                new SelectReportGroupsViewModel(model.ReportGroupsModel, Resources.REPORT_GROUPS);
            NotifyPropertyChanged(nameof(SelectReportGroupsVM));
            SelectTemplatesVM = new SelectTemplatesViewModel(model.TemplatesModel, Resources.TEMPLATES);
            NotifyPropertyChanged(nameof(SelectTemplatesVM));
            SelectReportsVM = new SelectReportsViewModel(model.ReportsModel, Resources.REPORTS);
            NotifyPropertyChanged(nameof(SelectReportsVM));
        }

        public bool SynchronizeHostGroups
        {
            get { return model.SynchronizeHostGroups; }
            set
            {
                if (model.SynchronizeHostGroups != value)
                {
                    model.SynchronizeHostGroups = value;
                    OnPropertyChanged(nameof(SynchronizeHostGroups));
                }
            }
        }
    }
}
