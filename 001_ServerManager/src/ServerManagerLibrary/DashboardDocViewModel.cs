/*
 * Builds a dashboard tab document: the constructor copies Text from the given dashboard view
 * model, hides the subtitle and spinner, then adds five tabs in a fixed order, taking the service
 * host and both log repository providers from the shared MainViewModel.Instance.
 */
namespace ServerManagerLibrary
{
    public class DashboardDocViewModel : TabDocumentViewModel
    {
        #region constructor/destructor

        public DashboardDocViewModel(DashboardViewModel vm)
        {
            Text = vm.Text;
            this.DisplaySubTitle = false;
            this.DisplaySpinner = false;
            TabItemViewModels.Add(new DashboardGeneralTabViewModel(this));
            TabItemViewModels.Add(new HostLogSummaryTabViewModel(Resources.DASHBOARD_LOG_TAB_LABEL, 
                MainViewModel.Instance.ServiceHost));
            // The same summary tab type is added twice, once with the primary and once with the
            // archive repository provider, each under its own label.
            TabItemViewModels.Add(
                new DashboardLogRepositorySummaryTabViewModel(this, 
                    Resources.DASHBOARD_PRIMARY_LOG_REPOSITORY_SUMMARY_TAB, 
                    MainViewModel.Instance.LogRepositoryDataProviderModel));
            TabItemViewModels.Add(
                new DashboardLogRepositorySummaryTabViewModel(this,
                    Resources.DASHBOARD_ARCHIVE_LOG_REPOSITORY_SUMMARY_TAB,
                    MainViewModel.Instance.ArchiveLogRepositoryDataProviderModel));
            TabItemViewModels.Add(new DashboardHostInventoryTabViewModel(this));
        }

        ~DashboardDocViewModel()
        {
        }

        #endregion

        #region public accessors

        public string ImageLargeStyle { get { return "DashboardDocumentStyle"; } }
        /// <summary>
        /// Reads Text on each get, so it follows later changes to Text.
        /// </summary>
        public string DetailTitle { get { return Text; } }
        public string DetailSubTitle { get { return Resources.DASHBOARD_SUB_TITLE; } }
        #endregion
    }
}
