namespace ServerManagerLibrary
{
    /// <summary>
    /// The Service Logon As document view model.
    /// </summary>
    public class ServiceLogonAsDocViewModel : DocumentViewModel
    {
        /// <summary>
        /// Gets the HelpTopic.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                return "Assign Service Logon As Credentials";
            }
        }

        public HostWindowsTabViewModel VM { get; private set; }

        /// <summary>
        /// Gets the ImageLargeStyle.
        /// </summary>
        public string ImageLargeStyle
        {
            get
            {
                return "OptionsDocStyle";
            }
        }

        /// <summary>
        /// Gets the DetailTitle.
        /// </summary>
        public string DetailTitle
        {
            get
            {
                return Resources.SERVICE_PROPERTIES_TITLE;
            }
        }

        /// <summary>
        /// Gets the DetailSubTitle.
        /// </summary>
        public string DetailSubTitle
        {
            get
            {
                return Resources.SERVICE_PROPERTIES_SUBTITLE;
            }
        }

        /// <summary>
        /// The constructor sets the data.
        /// </summary>
        public ServiceLogonAsDocViewModel()
        {
            Title = Resources.SERVICE_LOGON_AS_TITLE;
            DisplaySpinner = false;
            // The tab targets the host named by the IPC host name from the main view model.
            VM = new HostWindowsTabViewModel(this, new HostModel(MainViewModel.Instance.IpcHostName));
        }

        /// <summary>
        /// Disposes of the local and remote objects.
        /// </summary>
        public override void Dispose()
        {
            // The tab is disposed before the base document and then cleared so a repeat Dispose
            // does nothing to it.
            VM?.Dispose();
            VM = null;
            base.Dispose();
        }
    }
}
