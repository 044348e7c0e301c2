/*
 * Edits the SNMP client settings of one host or of several hosts at once. Each setter ignores
 * null, writes the same value into every host's SnmpClientModel, then raises change notifications
 * for itself and for the properties that depend on it. Enabled, CommunityGet and CommunitySet also
 * read back through the Common helper. Validation has two sides: the indexer returns the first
 * per-host error message for a field, and Validate combines the base checks with four per-field
 * checks. Browse and Discover refuse a selection of more than one host, and Discover uses the
 * parent's IsWaitingForResult as a busy flag.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    /// <summary>
    /// View model for a Host's SNMP configuration.
    /// </summary>
    public class HostSnmpTabViewModel : BaseHostTabViewModel
    {
        #region BaseTabItemViewModel

        /// <summary>
        /// Gets the help topic.
        /// </summary>
        /// <value>The help topic.</value>
        public override string HelpTopic => "Host SNMP Properties";

        #endregion

        #region Commands

        /// <summary>
        /// Gets the browser SNMP command.
        /// </summary>
        /// <value>The browse SNMP command.</value>
        public System.Windows.Input.ICommand BrowseSnmpCommand => new Command(BrowseSnmp);

        /// <summary>
        /// Gets the discover command.
        /// </summary>
        /// <value>The discover command.</value>
        public System.Windows.Input.ICommand DiscoverCommand => new AsyncCommand(Discover);

        #endregion

        #region Enumerations

        #region SNMP Version

        /// <summary>
        /// SNMP Version enumerations.
        /// </summary>
        public PolymorphicType<SnmpVersionTypes>[] AvailableVersionTypes => new PolymorphicType<SnmpVersionTypes>[]
            {   // ORDERED
                new PolymorphicType<SnmpVersionTypes>((int)SnmpVersionTypes.V1, SnmpVersionTypes.V1.ToString()),
                new PolymorphicType<SnmpVersionTypes>((int)SnmpVersionTypes.V2, SnmpVersionTypes.V2.ToString()),
                new PolymorphicType<SnmpVersionTypes>((int)SnmpVersionTypes.V2U, SnmpVersionTypes.V2U.ToString()),
                new PolymorphicType<SnmpVersionTypes>((int)SnmpVersionTypes.V3, SnmpVersionTypes.V3.ToString()),
            };
        #endregion

        #region SNMP AuthMethod

        /// <summary>
        /// SNMP Authentication Methods enumerations.
        /// </summary>
        public PolymorphicType<AuthenticationMethodTypes>[] AvailableAuthMethodsTypes => new PolymorphicType<AuthenticationMethodTypes>[]
            {   // ORDERED
                new PolymorphicType<AuthenticationMethodTypes>((int)AuthenticationMethodTypes.None, Resources.NONE),
                new PolymorphicType<AuthenticationMethodTypes>((int)AuthenticationMethodTypes.SHA1, I18NResources.SNMP_AUTH_METHOD_SHA1),
                new PolymorphicType<AuthenticationMethodTypes>((int)AuthenticationMethodTypes.SHA256, I18NResources.SNMP_AUTH_METHOD_SHA256),
                new PolymorphicType<AuthenticationMethodTypes>((int)AuthenticationMethodTypes.SHA384, I18NResources.SNMP_AUTH_METHOD_SHA384),
                new PolymorphicType<AuthenticationMethodTypes>((int)AuthenticationMethodTypes.SHA512, I18NResources.SNMP_AUTH_METHOD_SHA512),
                new PolymorphicType<AuthenticationMethodTypes>((int)AuthenticationMethodTypes.MD5,  I18NResources.SNMP_AUTH_METHOD_MD5),
            };
        #endregion

        #region SNMP Privacy

        /// <summary>
        /// SNMP Privacy enumerations.
        /// </summary>
        public PolymorphicType<PrivacyMethodTypes>[] AvailablePrivacyTypes => new PolymorphicType<PrivacyMethodTypes>[]
            {   // ORDERED
                new PolymorphicType<PrivacyMethodTypes>((int)PrivacyMethodTypes.None, Resources.NONE),
                new PolymorphicType<PrivacyMethodTypes>((int)PrivacyMethodTypes.Aes128, I18NResources.SNMP_PRIVACY_AES128),
                new PolymorphicType<PrivacyMethodTypes>((int)PrivacyMethodTypes.Aes192, I18NResources.SNMP_PRIVACY_AES192),
                new PolymorphicType<PrivacyMethodTypes>((int)PrivacyMethodTypes.Aes256, I18NResources.SNMP_PRIVACY_AES256),
                new PolymorphicType<PrivacyMethodTypes>((int)PrivacyMethodTypes.DES56,  I18NResources.SNMP_PRVACY_DES),
            };
        #endregion

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="HostSnmpTabViewModel" /> class.
        /// </summary>
        /// <param name="parentVM">The parent vm.</param>
        /// <param name="model">The host definition.</param>
        public HostSnmpTabViewModel(IIsWaitingForResultViewModel parentVM, HostModel model)
            : base(Resources.TAB_SNMP, parentVM, model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HostSnmpTabViewModel" /> class.
        /// </summary>
        /// <param name="parentVM">The parent vm.</param>
        /// <param name="models">The hosts definitions.</param>
        public HostSnmpTabViewModel(IIsWaitingForResultViewModel parentVM, System.Collections.Generic.List<HostModel> models)
            : base(Resources.TAB_SNMP, parentVM, models)
        {
        }

        /// <summary>
        /// Prepares for validation.
        /// </summary>
        public override void InitializationComplete()
        {
            // Creates the verbose view model that Discover later clears and feeds with progress;
            // it runs before the base completion step.
            InitializeVerboseVM();

            base.InitializationComplete();
        }

        /// <summary>
        /// Client configuration Enabled property.
        /// </summary>
        public bool? Enabled
        {
            // Reads each host's Enabled as a nullable bool through Common; the validation helpers
            // below treat a null result the same as true, so their checks still apply.
            get { return Common(m => (bool?)m.SnmpClientModel.Enabled); }
            set
            {
                // A null value, as the getter can return, leaves every host unchanged and raises
                // no notification.
                if (!value.HasValue)
                {
                    return;
                }

                // The same value goes to every selected host, so after this loop they all agree
                // and the getter has one value to report.
                foreach (var m in models)
                {
                    m.SnmpClientModel.Enabled = value.Value;
                }

                // The credential and community properties are re-announced because their validity
                // depends on Enabled, so their indexer errors are fetched again after the switch.
                OnPropertyChanged(nameof(Enabled));
                NotifyPropertyChanged(nameof(EnableControls));
                NotifyPropertyChanged(nameof(UserName));
                NotifyPropertyChanged(nameof(AuthPswd));
                NotifyPropertyChanged(nameof(PrivacyPswd));
                NotifyPropertyChanged(nameof(CommunityGet));
                NotifyPropertyChanged(nameof(CommunitySet));
            }
        }

        /// <summary>
        /// Client configuration Port property.
        /// </summary>
        public ushort? Port
        {
            // Port has a setter only, so this view model never reads a combined port back from the
            // hosts.
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var m in models)
                {
                    m.SnmpClientModel.Port = value.Value;
                }

                OnPropertyChanged(nameof(Port));
            }
        }

        /// <summary>
        /// Client configuration Timeout property.
        /// </summary>
        public ushort? Timeout
        {
            // Timeout follows the same write-to-all rule as Port; a null value changes nothing.
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var m in models)
                {
                    m.SnmpClientModel.Timeout = value.Value;
                }

                OnPropertyChanged(nameof(Timeout));
            }
        }

        /// <summary>
        /// Client configuration Version property.
        /// </summary>
        public int? VersionId
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var m in models)
                {
                    // The int id is narrowed through byte before the enum cast, so only its low
                    // eight bits reach the model; for example both 3 and 259 become enum value 3.
                    m.SnmpClientModel.Version = (SnmpVersionTypes)(byte)value.Value;
                }

                OnPropertyChanged(nameof(VersionId));
                // EnableSecurity is re-announced after every version change so its bindings read
                // it again.
                NotifyPropertyChanged(nameof(EnableSecurity));
            }
        }

        /// <summary>
        /// Client configuration Authentication Method property.
        /// </summary>
        public int? AuthMethodTypeId
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var m in models)
                {
                    // Uses the same byte narrowing as VersionId: the id is cut to eight bits, then
                    // cast to AuthenticationMethodTypes.
                    m.SnmpClientModel.AuthenticationMethod = (AuthenticationMethodTypes)(byte)value.Value;
                }

                OnPropertyChanged(nameof(AuthMethodTypeId));
                // AuthPswd is re-announced so that its indexer error, which comes from each host
                // model, is fetched again with the new method in place.
                NotifyPropertyChanged(nameof(EnableAuthMethod));
                NotifyPropertyChanged(nameof(AuthPswd));
            }
        }

        /// <summary>
        /// Client configuration Privacy property.
        /// </summary>
        public int? PrivacyTypeId
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var m in models)
                {
                    // The privacy id is narrowed through byte and cast in the same way as the
                    // other id setters.
                    m.SnmpClientModel.PrivacyMethod = (PrivacyMethodTypes)(byte)value.Value;
                }

                OnPropertyChanged(nameof(PrivacyTypeId));
                // EnablePrivacy and PrivacyPswd are re-announced so the password's enabled state
                // and error text follow the new privacy method.
                NotifyPropertyChanged(nameof(EnablePrivacy));
                NotifyPropertyChanged(nameof(PrivacyPswd));
            }
        }

        /// <summary>
        /// Client configuration UserName property.
        /// </summary>
        public string UserName
        {
            set
            {
                // Only null is rejected; an empty string passes this guard and overwrites the user
                // name on every host.
                if (value == null)
                {
                    return;
                }

                foreach (var m in models)
                {
                    m.SnmpClientModel.UserName = value;
                }

                OnPropertyChanged(nameof(UserName));
            }
        }

        /// <summary>
        /// Client configuration Authentication Password property.
        /// </summary>
        public string AuthPswd
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (var m in models)
                {
                    // The same authentication password is stored on every selected host; the
                    // per-host check in IsAuthPswdValid decides whether it is acceptable.
                    m.SnmpClientModel.AuthPswd = value;
                }

                OnPropertyChanged(nameof(AuthPswd));
            }
        }

        /// <summary>
        /// Client configuration Privacy Password property.
        /// </summary>
        public string PrivacyPswd
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (var m in models)
                {
                    m.SnmpClientModel.PrivacyPswd = value;
                }

                OnPropertyChanged(nameof(PrivacyPswd));
            }
        }

        /// <summary>
        /// Client configuration CommunityGet property.
        /// </summary>
        public string CommunityGet
        {
            // Reads the get community through Common; the result feeds the binding, and Enabled
            // controls whether an empty value counts as an error.
            get { return Common(m => m.SnmpClientModel.CommunityGet); }
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (var m in models)
                {
                    m.SnmpClientModel.CommunityGet = value;
                }

                OnPropertyChanged(nameof(CommunityGet));
            }
        }

        /// <summary>
        /// Client configuration CommunitySet property.
        /// </summary>
        public string CommunitySet
        {
            // Reads the set community through Common, in the same way as CommunityGet.
            get { return Common(m => m.SnmpClientModel.CommunitySet); }
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (var m in models)
                {
                    m.SnmpClientModel.CommunitySet = value;
                }

                OnPropertyChanged(nameof(CommunitySet));
            }
        }

        /// <summary>
        /// Client configuration EngineId property.
        /// </summary>
        public string EngineId
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (var m in models)
                {
                    m.SnmpClientModel.EngineId = value;
                }

                OnPropertyChanged(nameof(EngineId));
            }
        }

        /// <summary>
        /// Server configuration EngineId property.
        /// </summary>
        public string TrapEngineId
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (var m in models)
                {
                    // The trap engine id is stored on the same SnmpClientModel as the client
                    // settings, not on a separate server model.
                    m.SnmpClientModel.TrapEngineId = value;
                }

                OnPropertyChanged(nameof(TrapEngineId));
            }
        }

        /// <summary>
        /// Test the configuration.
        /// </summary>
        /// <param name="m">The model to test.</param>
        /// <param name="pc">The progress callback.</param>
        public override Task TestAsync(HostModel m, OnProgressDelegate pc)
        {
            // Returns the task without awaiting it, so any failure surfaces only when the caller
            // awaits the result.
            return MainViewModel.Instance.TestSnmp(m, pc);
        }

        /// <summary>
        /// Browses the query snmp structure.
        /// </summary>
        public void BrowseSnmp(object sender)
        {
            // Browsing needs one host; with several hosts selected, a localized error is thrown
            // before any browser opens.
            if (models.Count > 1)
            {
                throw new Exception(Resources.TEST_ERROR_SINGLE_HOST);
            }

            var m = models[0];

            // Wraps the single host model in a new HostViewModel for the browser window; no parent
            // view model is passed.
            MainViewModel.Instance.ViewSnmpBrowser(new HostViewModel(null, m, false));
        }

        /// <summary>
        /// Discover the configuration.
        /// </summary>
        public async Task Discover()
        {
            // The parent's busy flag acts as a re-entry guard: a second Discover while the parent
            // is busy returns at once and raises no error.
            if (parentVM.IsWaitingForResult)
            {
                return;
            }

            try
            {
                // The flag is set before the single-host check, so the finally block clears it
                // even when that check throws.
                parentVM.IsWaitingForResult = true;

                if (models.Count > 1)
                {
                    throw new Exception(Resources.TEST_ERROR_SINGLE_HOST);
                }

                var m = models[0];

                // Clears earlier output so that the verbose view shows only this discovery run;
                // OnProgress receives the progress messages.
                VerboseVM.Clear(this);
                await MainViewModel.Instance.DiscoverSnmpV3Device(m, VerboseVM.OnProgress);
            }
            finally
            {
                // Clearing the flag in finally keeps the parent from being left busy after an
                // exception.
                parentVM.IsWaitingForResult = false;
            }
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
                // Until initialization completes, no field reports an error, so a newly built tab
                // shows none.
                if (!Initialized)
                {
                    return null;
                }

                // Only these four columns are checked; every other column, including UserName,
                // reports no error.
                if (columnName == "AuthPswd")
                {
                    return ValidateAuthPswd();
                }
                if (columnName == "PrivacyPswd")
                {
                    return ValidatePrivacyPswd();
                }
                if (columnName == "CommunityGet")
                {
                    return ValidateCommunityGet();
                }
                if (columnName == "CommunitySet")
                {
                    return ValidateCommunitySet();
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
            // The checks run in a fixed order (base, then authentication password, privacy
            // password, get community, set community), and the first failure returns false without
            // running the rest.
            if (!base.Validate())
            {
                return false;
            }

            if (!IsAuthPswdValid())
            {
                return false;
            }

            if (!IsPrivacyPswdValid())
            {
                return false;
            }

            if (!IsCommunityGetValid())
            {
                return false;
            }

            if (!IsCommunitySetValid())
            {
                return false;
            }

            return true;
        }

        private bool IsAuthPswdValid()
        {
            // With Enabled false, every password value passes; true or null means every host is
            // checked.
            if (!Enabled.HasValue || Enabled.Value)
            {
                foreach (var m in models)
                {
                    // Each host model decides its own password validity, and a single failing host
                    // makes the whole selection invalid.
                    if (!m.SnmpClientModel.IsAuthPswdValid())
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private string ValidateAuthPswd()
        {
            // Returns the first non-empty message in model order; for example, with hosts A valid
            // and B invalid, B's message is returned and later hosts are not asked.
            foreach (var m in models)
            {
                var err = m.SnmpClientModel["AuthPswd"];
                if (!String.IsNullOrEmpty(err))
                {
                    return err;
                }
            }
            return null;
        }

        private bool IsPrivacyPswdValid()
        {
            // Applies the same enabled rule as IsAuthPswdValid, this time to each host's privacy
            // password.
            if (!Enabled.HasValue || Enabled.Value)
            {
                foreach (var m in models)
                {
                    if (!m.SnmpClientModel.IsPrivacyPswdValid())
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private string ValidatePrivacyPswd()
        {
            foreach (var m in models)
            {
                // Asks each host model for its PrivacyPswd error and returns the first non-empty
                // one, or null when every host reports none.
                var err = m.SnmpClientModel["PrivacyPswd"];
                if (!String.IsNullOrEmpty(err))
                {
                    return err;
                }
            }
            return null;
        }

        private bool IsCommunityGetValid()
        {
            // When Enabled is null or true, each host needs a community; when false, any value passes.
            return !Enabled.HasValue || Enabled.Value ? models.All(m => !String.IsNullOrEmpty(m.SnmpClientModel.CommunityGet)) : true;
        }

        private string ValidateCommunityGet()
        {
            foreach (var m in models)
            {
                // Returns the first host's non-empty CommunityGet message; a null or empty message
                // from a host counts as no error.
                var err = m.SnmpClientModel["CommunityGet"];
                if (!String.IsNullOrEmpty(err))
                {
                    return err;
                }
            }
            return null;
        }

        private bool IsCommunitySetValid()
        {
            // Follows the same rule as the get community; for example, hosts with set communities
            // "public" and "" fail when Enabled is true, but pass when it is false.
            return !Enabled.HasValue || Enabled.Value ? models.All(m => !String.IsNullOrEmpty(m.SnmpClientModel.CommunitySet)) : true;
        }

        private string ValidateCommunitySet()
        {
            foreach (var m in models)
            {
                // Returns the first non-empty CommunitySet message in model order, or null when no
                // host reports one.
                var err = m.SnmpClientModel["CommunitySet"];
                if (!String.IsNullOrEmpty(err))
                {
                    return err;
                }
            }
            return null;
        }
    }
}
