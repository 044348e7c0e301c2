using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class WebProxyViewModel : BaseViewModel, System.ComponentModel.IDataErrorInfo, IHelpTopic
    {
        /// <summary>
        /// The help topic for this view.
        /// </summary>
        public string HelpTopic => "Options Web Proxy";

        /// <summary>
        /// The web proxy model for this view model.
        /// </summary>
        public WebProxyModel Model = new WebProxyModel();

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public WebProxyViewModel()
        {
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Asynchronously issues a GetOptions request to the server, to return the WebProxyModel since the host doesn't
        /// have a corresponding VM (yet).
        /// </summary>
        /// <returns></returns>
        public async Task GetModelFromServer()
        {
            // The entire options set is fetched, but only its web proxy part is used here.
            var allOptions = await MainViewModel.Instance.GetOptions();

            // The web proxy model is nested within the options returned by the server.
            SetModel(allOptions.WebProxyModel);
        }

        /// <summary>
        /// Sets the web proxy model.
        /// </summary>
        /// <param name="model"></param>
        public void SetModel(WebProxyModel model)
        {
            // The model is stored by reference, so edits write into the options object the server
            // returned.
            Model = model;

            // Some settings depend on others being populated. Call initialization again.
            InitializationComplete();
            NotifyPropertiesChanged();
        }

        #endregion Public Methods

        #region Bound Model Properties

        /// <summary>
        /// Gets or sets whether the web proxy is enabled.
        /// </summary>
        public bool Enabled
        {
            get => Model.Enabled;
            set
            {
                if (Model.Enabled != value)
                {
                    Model.Enabled = value;
                    OnPropertyChanged(nameof(Enabled));
                    // Every property is raised again because the fields that depend on Enabled
                    // need to refresh their state and validation.
                    NotifyPropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the hostname of the proxy server.
        /// </summary>
        public string Host
        {
            get => Model.Host;
            set
            {
                if (Model.Host != value)
                {
                    Model.Host = value;
                    OnPropertyChanged(nameof(Host));
                }
            }
        }

        /// <summary>
        /// Gets or sets the network port of the proxy server to connect to.
        /// </summary>
        public ushort Port
        {
            get => Model.Port;
            set
            {
                if (Model.Port != value)
                {
                    Model.Port = value;
                    OnPropertyChanged(nameof(Port));
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the web proxy server requires authentication.
        /// </summary>
        public bool Authenticate
        {
            get => Model.Authenticate;
            set
            {
                if (Model.Authenticate != value)
                {
                    Model.Authenticate = value;
                    OnPropertyChanged(nameof(Authenticate));
                    // Every property is raised again so that User, Pswd and Domain refresh when
                    // authentication is toggled.
                    NotifyPropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the username required to authenticate with the proxy server.
        /// </summary>
        public string User
        {
            get => Model.User;
            set
            {
                if (Model.User != value)
                {
                    Model.User = value;
                    OnPropertyChanged(nameof(User));
                }
            }
        }

        /// <summary>
        /// Gets or sets the password required to authenticate with the proxy server.
        /// </summary>
        public string Pswd
        {
            get => Model.Pswd;
            set
            {
                if (Model.Pswd != value)
                {
                    Model.Pswd = value;
                    OnPropertyChanged(nameof(Pswd));
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected authentication domain for the proxy server.
        /// </summary>
        public string Domain
        {
            get => Model.Domain;
            set
            {
                if (Model.Domain != value)
                {
                    Model.Domain = value;
                    OnPropertyChanged(nameof(Domain));
                }
            }
        }

        /// <summary>
        /// The available domains.
        /// </summary>
        public List<string> AvailableDomains => DomainUtil.Items;
        

        /// <summary>
        /// Flag indicating whether the data in Model has been modified.
        /// </summary>
        public override bool IsDirty
        {
            get => Model.IsDirty;
            set => Model.IsDirty = value;
        }

        #endregion Bound Model Properties

        #region Private Methods

        /// <summary>
        /// Helper method to notify client the view that all object attributes have changed.
        /// </summary>
        private void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(Enabled));
            NotifyPropertyChanged(nameof(Host));
            NotifyPropertyChanged(nameof(Port));
            NotifyPropertyChanged(nameof(Authenticate));
            NotifyPropertyChanged(nameof(User));
            NotifyPropertyChanged(nameof(Pswd));
            NotifyPropertyChanged(nameof(Domain));
        }

        /// <summary>
        /// Validates the primitive types in WebProxyModel.
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public new string this[string columnName] => Model[columnName];
        
        /// <summary>
        /// Return a list of validation error strings, identified by the given property name.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public override IEnumerable GetErrors(string propertyName)
        {
            return new List<string> { this[propertyName] };
        }
        
        /// <summary>
        /// Validates model for error conditions.
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // The checks stop at the first failing one. Domain and Port are not checked here.
            if (!Model.IsHostValid())
            {
                return false;
            }

            if (!Model.IsUserValid())
            {
                return false;
            }

            if (!Model.IsPswdValid())
            {
                return false;
            }

            return true;
        }

        #endregion Private Methods
    }
}
