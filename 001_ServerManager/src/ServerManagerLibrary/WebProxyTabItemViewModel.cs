namespace ServerManagerLibrary
{
    /// <summary>
    /// Tab wrapper whose dirty state is delegated to the shared WebProxyViewModel.
    /// </summary>
    public class WebProxyTabItemViewModel : TabItemViewModel
    {
        #region Public Fields

        /// <summary>
        /// The Web Proxy View Model.
        /// </summary>
        public WebProxyViewModel VM;

        #endregion Public Fields

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="vm"></param>
        public WebProxyTabItemViewModel(WebProxyViewModel vm) : base(Resources.WEB_PROXY_TITLE, vm)
        {
            // The same view model is passed to the base class and kept here, so the tab and its
            // owner observe the same instance.
            VM = vm;
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Gets or sets whether the docs are dirty.
        /// </summary>
        public override bool IsDirty
        {
            get => VM.IsDirty;
            set { VM.IsDirty = value; }            
        }

        #endregion Public Properties
    }
}
