/*
 * Final startup wizard page that supplies the completion title and text from resources and, on
 * save, leaves the wizard for the dashboard.
 */
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class CompletePageViewModel : BasePageViewModel
    {
        public string Title
        {
            get
            {
                return Resources.STARTUP_WIZARD_COMPLETE_TITLE;
            }
        }

        public string Content
        {
            get
            {
                return Resources.STARTUP_WIZARD_COMPLETE_CONTENT;
            }
        }

        public CompletePageViewModel(StartupWizardDocViewModel parentVM) : base(parentVM)
        {
        }

        public override async Task<bool> Save()
        {
            // Switches the main detail view to the dashboard; this page has nothing to persist, so
            // Save always reports true.
            MainViewModel.Instance.ViewDetail(MainViewModel.Instance.DashboardVM, false);
            await Task.CompletedTask;
            return true;
        }
    }
}
