/*
 * Base for startup wizard pages: each keeps its parent wizard view model and must implement an
 * asynchronous Save.
 */
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public abstract class BasePageViewModel : BaseViewModel
    {
        protected StartupWizardDocViewModel parentVM;

        protected BasePageViewModel(StartupWizardDocViewModel parentVM)
        {
            this.parentVM = parentVM;
        }

        public abstract Task<bool> Save();
    }
}
