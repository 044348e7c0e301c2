/*
 * Runs a first-start wizard as a document holding seven pages in fixed order: welcome, service,
 * email, data provider, data provider archive, download and complete. StartupWizardDocViewModel
 * tracks the current index. Next validates and saves the current page before moving on, while Back
 * moves without saving. While a save or the email page's load runs, the document's
 * IsWaitingForResult flag is set and both navigation commands do nothing. The email page loads the
 * email options into its editor and writes them back on save. The download page can run the local
 * host's event log consolidation template, waiting for it to finish and reporting progress to its
 * verbose view.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public class DownloadPageViewModel : BasePageViewModel
    {
        public string ImageLargeColorStyle => "LargeDownloadImageStyle";
        public string DetailTitle => Resources.STARTUP_WIZARD_DOWNLOAD_TITLE;
        public string DetailSubTitle => Resources.STARTUP_WIZARD_DOWNLOAD_CONTENT;

        /// <summary>
        /// Checked by default. When it is cleared, Save does nothing and returns false.
        /// </summary>
        public bool DownloadEventLogs
        {
            get;
            set;
        } = true;

        public BaseVerboseViewModel VerboseVM
        {
            get;
            private set;
        }

        public DownloadPageViewModel(StartupWizardDocViewModel parentVM)
            : base(parentVM)
        {
            VerboseVM = new BaseVerboseViewModel();
        }

        #region Save

        /// <summary>
        /// Returns true once the monitor run has finished, which makes the wizard pause for a
        /// second before advancing.
        /// </summary>
        public override async Task<bool> Save()
        {
            if (DownloadEventLogs)
            {
                var hostVM = MainViewModel.Instance.GetLocalHostViewModel();
                // Searches the local host's templates for the first log consolidation template
                // whose inner type is event log consolidation. Only that one template is run.
                var templateModels = MainViewModel.Instance.GetHostTemplates(hostVM);
                foreach (var templateModel in templateModels)
                {
                    var logConsolidationModel = templateModel.TypeModel as LogConsolidationModel;
                    if (logConsolidationModel != null)
                    {
                        var eventLogConsolidationModel = logConsolidationModel.TypeModel as EventLogConsolidationModel;
                        if (eventLogConsolidationModel != null)
                        {
                            await MainViewModel.Instance.ExecuteMonitorAndWait(hostVM.Model, templateModel, VerboseVM.OnProgress);
                            return true;
                        }
                    }
                }
                // Reached when no template on the local host matches. The exception propagates out
                // of Save to the wizard's Next.
                throw new Exception(Resources.LOG_CONSOLIDATION_TEMPLATE_NOT_FOUND);
            }
            return false;
        }

        #endregion
    }

    public class EmailPageViewModel : BasePageViewModel
    {
        public EmailPropertiesViewModel VM
        {
            get;
            private set;
        }
        public string ImageLargeColorStyle => "LargeEmailPropertiesImageStyle";
        public string DetailTitle => Resources.EMAIL_PROPERTIES;
        public string DetailSubTitle => Resources.EMAIL_PROPERTIES_DETAIL;

        #region Constructors

        public EmailPageViewModel(StartupWizardDocViewModel parentVM)
            : base(parentVM)
        {
            VM = new EmailPropertiesViewModel(this);
        }
        /// <summary>
        /// Options load without being awaited, and the parent wizard stays in its waiting state
        /// until loading ends.
        /// </summary>
        public override void InitializationComplete()
        {
            base.InitializationComplete();
            Initialize().FireAndForget();
        }

        async Task Initialize()
        {
            // Set on the parent so the wizard's Back and Next are ignored while options load. It
            // is cleared on both success and failure.
            parentVM.IsWaitingForResult = true;
            try
            {
                var options = await MainViewModel.Instance.GetEmailOptions();
                VM.SetModel(options);
                parentVM.IsWaitingForResult = false;
            }
            catch (Exception ex)
            {
                parentVM.IsWaitingForResult = false;
                Commands.DisplayException(ex);
            }
        }
        #endregion

        #region IsDirty

        public override bool IsDirty
        {
            get
            {
                return VM.IsDirty;
            }
        }
        #endregion


        #region Save

        /// <summary>
        /// Writes the options only when the model is dirty. It returns false, so the wizard
        /// advances without a pause.
        /// </summary>
        public override async Task<bool> Save()
        {
            if (VM.Model.IsDirty)
            {
                await MainViewModel.Instance.SetEmailOptions(this.VM.Model);
            }
            return false;
        }

        #endregion
    }

    public class ServicePageViewModel : BasePageViewModel
    {
        public string ImageLargeColorStyle => "LargeServiceImageStyle";
        public string DetailTitle => Resources.SERVICE_PROPERTIES_TITLE;
        public string DetailSubTitle => Resources.SERVICE_PROPERTIES_SUBTITLE;

        #region Constructors

        public ServicePageViewModel(StartupWizardDocViewModel parentVM)
            : base(parentVM)
        {
        }
        #endregion

        #region Save

        /// <summary>
        /// Nothing to save here. Returning false means no pause before the next page.
        /// </summary>
        public override async Task<bool> Save()
        {
            await Task.CompletedTask;
            return false;
        }

        #endregion
    }

    public class StartupWizardDocViewModel : DocumentViewModel
    {
        /// <summary>
        /// Index into PageVMs of the page being shown. Back and Next keep it between 0 and
        /// PageVMs.Length - 1.
        /// </summary>
        int currentPage = 0;

        public BasePageViewModel[] PageVMs
        {
            get;
            private set;
        }

        public BasePageViewModel SelectedPageVM
        {
            get;
            private set;
        }

        #region Commands

        /// <summary>
        /// Each read returns a new Command bound to Back or Next.
        /// </summary>
        public ICommand BackCommand => new Command(Back);
        public ICommand NextCommand => new Command(Next);

        #endregion

        #region IsBackEnabled

        public bool IsBackEnabled
        {
            get
            {
                return currentPage > 0;
            }
        }
        #endregion

        #region IsNextEnabled

        public bool IsNextEnabled
        {
            get
            {
                // With seven pages this is true for indexes 0 through 5, so the complete page has
                // no Next.
                return currentPage < PageVMs.Length - 1;
            }
        }
        #endregion

        #region Constructors

        public StartupWizardDocViewModel()
        {
            Text = Resources.STARTUP_WIZARD_TITLE;

            PageVMs = new BasePageViewModel[]
            {
                new WelcomePageViewModel(this),
                new ServicePageViewModel(this),
                new EmailPageViewModel(this),
                new DataProviderPageViewModel(this),
                new DataProviderArchivePageViewModel(this),
                new DownloadPageViewModel(this),
                new CompletePageViewModel(this)
            };
            SelectedPageVM = PageVMs[currentPage];
        }

        /// <summary>
        /// After a reconnect, the email page reloads its options if it is the page being shown.
        /// Other pages are left as they are.
        /// </summary>
        public override void OnReconnected()
        {
            base.OnReconnected();
            if(SelectedPageVM is EmailPageViewModel)
            {
                var emailPageVM = (EmailPageViewModel)SelectedPageVM;
                emailPageVM.InitializationComplete();
            }
        }

        #endregion

        #region Image Styles

        public string ImageLargeStyle => "StartupWizardDocumentStyle";

        #endregion

        #region Detail Properties

        public string DetailTitle => Resources.STARTUP_WIZARD_WELCOME_TITLE;
        public string DetailSubTitle => Resources.STARTUP_WIZARD_DOC_SUB_TITLE;

        #endregion

        #region Back / Next / Cancel

        void Back(object sender)
        {
            if(IsWaitingForResult)
            {
                return;
            }

            if (currentPage > 0)
            {
                currentPage--;
                SelectedPageVM = PageVMs[currentPage];
                NotifyPropertiesChagned();
            }
        }

        void Next(object sender)
        {
            Next().FireAndForget();
        }

        /// <summary>
        /// A validation failure throws before the waiting flag is set and leaves the page
        /// unchanged. Otherwise the flag blocks repeat clicks while the page saves.
        /// </summary>
        async Task Next()
        {
            if (IsWaitingForResult)
            {
                return;
            }

            if (currentPage < PageVMs.Length - 1)
            {
                if(!SelectedPageVM.Validate())
                {
                    throw new Exception(Resources.VALIDATION_ERRORS);
                }

                IsWaitingForResult = true;
                try
                {
                    if (await SelectedPageVM.Save())
                    {
                        // A save that returns true gets a one-second pause before the next page
                        // appears.
                        await Task.Delay(1000);
                    }
                    // Not reached if Save throws, so the wizard stays on that page, and the
                    // finally block still clears the waiting flag.
                    currentPage++;
                    SelectedPageVM = PageVMs[currentPage];
                    NotifyPropertiesChagned();
                }
                finally
                {
                    IsWaitingForResult = false;
                }
            }
        }

        /// <summary>
        /// Leaving from the download or complete page also opens the dashboard detail. Leaving from
        /// an earlier page just closes the wizard.
        /// </summary>
        public override void Cancel(object sender)
        {
            MainViewModel.Instance.CloseDocumentView(this);
            if(SelectedPageVM is DownloadPageViewModel || SelectedPageVM is CompletePageViewModel)
            {
                MainViewModel.Instance.ViewDetail(MainViewModel.Instance.DashboardVM, false);
            }
        }

        /// <summary>
        /// Called after every page change so that the two enabled flags and the displayed page
        /// update together.
        /// </summary>
        void NotifyPropertiesChagned()
        {
            NotifyPropertyChanged(nameof(IsBackEnabled));
            NotifyPropertyChanged(nameof(IsNextEnabled));
            NotifyPropertyChanged(nameof(SelectedPageVM));
        }

        #endregion
    }

    public class WelcomePageViewModel : BasePageViewModel
    {
        public string Title => Resources.STARTUP_WIZARD_WELCOME_TITLE;
        public string Content => Resources.STARTUP_WIZARD_WELCOME_CONTENT;
        public string IntegratesWith => Resources.STARTUP_WIZARD_WELCOME_INTEGRATES_WITH_EX;

        #region Constructors

        public WelcomePageViewModel(StartupWizardDocViewModel parentVM)
            : base(parentVM)
        {
        }
        #endregion

        #region Save

        public override async Task<bool> Save()
        {
            await Task.CompletedTask;
            return false;
        }       
        #endregion
    }
}
