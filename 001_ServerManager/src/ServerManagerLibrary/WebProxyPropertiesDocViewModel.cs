using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Document that loads the web proxy options from the server and saves them back.
    /// </summary>
    public class WebProxyPropertiesDocViewModel : PropertiesDocViewModel
    {
        #region Public Properties

        /// <summary>
        /// The web proxy view model.
        /// </summary>
        public WebProxyViewModel VM { get; private set; }

        /// <summary>
        /// Gets the command to save the document to the config object.
        /// </summary>
        public override ICommand SaveCommand => new AsyncCommand(Save);

        /// <summary>
        /// Gets the style used for the large image on the detail page.
        /// </summary>
        public string ImageLargeStyle => "WebProxyDocStyle";

        /// <summary>
        /// Gets the details title.
        /// </summary>
        public string DetailTitle => Resources.WEB_PROXY_TITLE;

        /// <summary>
        /// Gets the details subtitle.
        /// </summary>
        public string DetailSubTitle => Resources.OPTIONS_WEB_PROXY_DETAIL_SUB_TITLE;

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public WebProxyPropertiesDocViewModel()
        {
            VM = new WebProxyViewModel();
            Title = Resources.WEB_PROXY_TITLE;
        }

        /// <summary>
        /// Disposes of this object.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // The base class is disposed before VM, and VM is then cleared so that later reads of
            // IsDirty fail fast.
            VM?.Dispose();
            VM = null;
        }

        /// <summary>
        /// Set things that depends on other things being fully loaded.
        /// </summary>
        public override void InitializationComplete()
        {
            base.InitializationComplete();

            // Get the web proxy values from the server and populate the VM.
            Initialize().FireAndForget();
        }

        /// <summary>
        /// Asynchronous initialization.
        /// </summary>
        /// <returns></returns>
        private async Task Initialize()
        {
            // This guard prevents overlapping loads, and it also prevents a load while a save is
            // in progress.
            if (IsWaitingForResult)
            {
                return;
            }

            IsWaitingForResult = true;
            try
            {
                await VM.GetModelFromServer();
                IsWaitingForResult = false;
            }
            catch (System.Exception e)
            {
                IsWaitingForResult = false;
                Commands.DisplayException(e);
            }
        }

        /// <summary>
        /// Gets or sets whether the docs are dirty.
        /// </summary>
        public override bool IsDirty
        {
            get => VM.IsDirty;
            set { VM.IsDirty = value; }
        }

        #endregion Public Methods

        #region Public Methods

        /// <summary>
        /// Sends the requests to the server to update the state of the each registered server.
        /// </summary>
        /// <returns></returns>
        public override async Task Save()
        {
            // Get specific validation errors to notify the user.
            if (!VM.Validate())
            {
                // The exception leaves before the busy flag is touched, so a running load or save
                // keeps it.
                throw new System.Exception(Resources.VALIDATION_ERRORS);
            }

            // Don't submit the request if we're already waiting for the server to process a previous one.
            if (IsWaitingForResult)
            {
                // A save requested while a load or another save is in progress is dropped
                // silently, not queued.
                return;
            }

            // Model cannot be null.
            if (VM.Model == null)
            {
                return;
            }

            IsWaitingForResult = true;
            try
            {
                await MainViewModel.Instance.SetWebProxyOptions(VM.Model);
            }
            finally
            {
                // Only this call set the flag, so only it clears it, on success or failure.
                IsWaitingForResult = false;
            }
        }

        #endregion Public Methods
    }
}
