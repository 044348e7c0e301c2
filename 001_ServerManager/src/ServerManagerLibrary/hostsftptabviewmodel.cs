using System;
using System.Linq;
using System.Threading.Tasks;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    /// <summary>
    /// View model for a Host's SFTP configuration.
    /// </summary>
    public class HostSftpTabViewModel : BaseHostTabViewModel
    {
        #region BaseTabItemViewModel

        /// <summary>
        /// Gets the help topic.
        /// </summary>
        /// <value>The help topic.</value>
        public override string HelpTopic => "Host SFTP Properties";

        #endregion

        #region View Model

        /// <summary>
        /// Gets the select key file list view model.
        /// </summary>
        /// <value>The select key file view model.</value>
        public SelectFileViewModel SelectKeyFileNameVM { get; private set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="HostSftpTabViewModel" /> class.
        /// </summary>
        /// <param name="parentVM">The parent vm.</param>
        /// <param name="hostModel">The host definition.</param>
        public HostSftpTabViewModel(IIsWaitingForResultViewModel parentVM, HostModel hostModel)
            : base(Resources.TAB_SFTP, parentVM, hostModel)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HostSftpTabViewModel" /> class.
        /// </summary>
        /// <param name="parentVM">The parent vm.</param>
        /// <param name="models">The hosts definitions.</param>
        public HostSftpTabViewModel(IIsWaitingForResultViewModel parentVM, System.Collections.Generic.List<HostModel> models)
            : base(Resources.TAB_SFTP, parentVM, models)
        {
        }

        /// <summary>
        /// Prepares for validation.
        /// </summary>
        public override void InitializationComplete()
        {
            // The verbose view model is prepared before base initialization, which is the order
            // Discover and the tests rely on.
            InitializeVerboseVM();

            base.InitializationComplete();

            // Built after base initialization, so KeyFileName already reflects the loaded models
            // when it seeds the path.
            SelectKeyFileNameVM = new SelectFileViewModel(null)
            {
                Title = Resources.SELECT_FILENAME_TITLE,
                Filter = I18NResources.SELECT_FILENAME_FILTER_ALL,
                Path = KeyFileName,
                IsRequired = false
            };
            // A file picked in the picker is pushed back into every model through KeyFileName.
            SelectKeyFileNameVM.PropertyChanged += SelectKeyFileNameVM_PropertyChanged;
            NotifyPropertyChanged(nameof(SelectKeyFileNameVM));
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public override void Dispose()
        {
            // Null when Dispose comes before InitializationComplete.
            if (SelectKeyFileNameVM != null)
            {
                // Unsubscribes before disposing so no late Path change writes into the models.
                SelectKeyFileNameVM.PropertyChanged -= SelectKeyFileNameVM_PropertyChanged;
                SelectKeyFileNameVM.Dispose();
            }

            base.Dispose();
        }

        private void SelectKeyFileNameVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Path changes are forwarded; the picker's other properties are ignored.
            if (e.PropertyName == "Path")
            {
                KeyFileName = SelectKeyFileNameVM.Path;
            }
        }

        /// <summary>
        /// Gets the open private key title.
        /// </summary>
        /// <value>The open file title.</value>
        public string Title => Resources.OPEN_PRIVATE_KEY_TITLE;

        /// <summary>
        /// Gets the open private key filter.
        /// </summary>
        /// <value>The open file filter.</value>
        public string Filter => I18NResources.SELECT_FILENAME_FILTER_ALL;

        /// <summary>
        /// Client configuration Enabled property.
        /// </summary>
        public bool? Enabled
        {
            get { return Common(m => (bool?)m.SftpClientModel.Enabled); }
            set
            {
                // Null stands for "mixed" across several hosts; ignoring it leaves each host's own
                // value in place.
                if (!value.HasValue)
                {
                    return;
                }

                // Every value is written to all edited hosts, so a multi-host edit sets the same
                // value on each.
                foreach (var m in models)
                {
                    m.SftpClientModel.Enabled = value.Value;
                }

                OnPropertyChanged(nameof(Enabled));
                // Raised so controls tied to EnableControls refresh when the feature is turned on
                // or off.
                NotifyPropertyChanged(nameof(EnableControls));
            }
        }

        /// <summary>
        /// Client configuration Port property.
        /// </summary>
        public ushort? Port
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var m in models)
                {
                    m.SftpClientModel.Port = value.Value;
                }

                OnPropertyChanged(nameof(Port));
            }
        }

        /// <summary>
        /// Client configuration User property.
        /// </summary>
        public string User
        {
            get { return Common(m => m.SftpClientModel.User); }
            set
            {
                // Null leaves each host's value in place; an empty string is still written and
                // clears it.
                if (value == null)
                {
                    return;
                }

                foreach (var m in models)
                {
                    m.SftpClientModel.User = value;
                }

                OnPropertyChanged(nameof(User));
            }
        }

        /// <summary>
        /// Client configuration Password property.
        /// </summary>
        public string Pswd
        {
            get { return Common(m => m.SftpClientModel.Pswd); }
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (var m in models)
                {
                    m.SftpClientModel.Pswd = value;
                }

                OnPropertyChanged(nameof(Pswd));
            }
        }

        /// <summary>
        /// Client configuration Private Key Filename property.
        /// </summary>
        public string KeyFileName
        {
            get { return Common(m => m.SftpClientModel.KeyFileName); }
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (var m in models)
                {
                    m.SftpClientModel.KeyFileName = value;
                }

                OnPropertyChanged(nameof(KeyFileName));
            }
        }

        /// <summary>
        /// Display Message Tag command.
        /// </summary>
        public bool DisplayTagCommand => false;

        /// <summary>
        /// Test the configuration.
        /// </summary>
        /// <param name="m">The model to test.</param>
        /// <param name="pc">The progress callback.</param>
        public override async Task TestAsync(HostModel m, OnProgressDelegate pc)
        {
            // Tests one host per call; the base class picks which host.
            await MainViewModel.Instance.TestSftp(m, pc);
        }

        /// <summary>
        /// Validates the specified column name.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>Error message or null for no error.</returns>
        public override string this[string columnName]
        {
            get
            {
                // Per-field errors come from the first host model that reports one, so only that
                // first error is shown.
                if (columnName == "User")
                {
                    return UserError();
                }
                if (columnName == "Pswd")
                {
                    return PswdError();
                }
                return null;
            }
        }

        /// <summary>
        /// Validate the view model.
        /// </summary>
        /// <returns>Valid</returns>
        public override bool Validate()
        {
            // The base checks run first, and the first failing check stops validation.
            if (!base.Validate())
            {
                return false;
            }

            if (!IsUserValue())
            {
                return false;
            }

            if (!IsPswdValid())
            {
                return false;
            }

            return true;
        }

        private bool IsUserValue()
        {
            // When Enabled is null (mixed) or true, each host needs a user name; when false, any value
            // passes.
            return !Enabled.HasValue || Enabled.Value ? models.All(m => !String.IsNullOrEmpty(m.SftpClientModel.User)) : true;
        }

        private string UserError()
        {
            foreach (var m in models)
            {
                var err = m.SftpClientModel["User"];
                if (!String.IsNullOrEmpty(err))
                {
                    return err;
                }
            }
            return null;
        }

        private bool IsPswdValid()
        {
            // Uses the same rule as the user name: a password is required unless the feature is
            // disabled.
            return !Enabled.HasValue || Enabled.Value ? models.All(m => !String.IsNullOrEmpty(m.SftpClientModel.Pswd)) : true;
        }

        private string PswdError()
        {
            foreach (var m in models)
            {
                var err = m.SftpClientModel["Pswd"];
                if (!String.IsNullOrEmpty(err))
                {
                    return err;
                }
            }
            return null;
        }
    }
}
