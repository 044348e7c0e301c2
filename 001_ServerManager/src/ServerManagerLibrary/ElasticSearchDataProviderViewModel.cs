/*
 * Edits the Elasticsearch-specific settings of a data provider, reading and writing the
 * ElasticSearchDataProviderModel held in the owning DataProviderViewModel's TypeModel. Setters
 * write straight to that model and raise change notifications for the property and for properties
 * tied to it. A role change also regenerates the provider name. Validation and per-field error
 * text both come from the model.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using XPlatformShared.Interface;

namespace ServerManagerLibrary
{
    public class ElasticSearchDataProviderViewModel : BaseViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Roles an Elasticsearch provider can take, shared by all instances and exposed through
        /// AvailableRoles.
        /// </summary>
        public static PolymorphicType<DataProviderRoleTypes>[] availableRoles = new PolymorphicType<DataProviderRoleTypes>[]
        {
    new PolymorphicType<DataProviderRoleTypes>((int)DataProviderRoleTypes.Primary, Resources.ROLE_TYPE_LOG_REPOSITORY),
    new PolymorphicType<DataProviderRoleTypes>((int)DataProviderRoleTypes.Archive, Resources.ROLE_TYPE_ARCHIVE_LOG_REPOSITORY),
    new PolymorphicType<DataProviderRoleTypes>((int)DataProviderRoleTypes.Aux, Resources.ROLE_TYPE_AUX_LOG_REPOSITORY),
    new PolymorphicType<DataProviderRoleTypes>((int)DataProviderRoleTypes.None, Resources.ROLE_TYPE_NONE)
        };

        /// <summary>
        /// Anonymous, basic and API key authentication choices, exposed through AuthTypes.
        /// </summary>
        public static PolymorphicType<ElasticAuthTypes>[] authTypes = new PolymorphicType<ElasticAuthTypes>[]
        {
    new PolymorphicType<ElasticAuthTypes>((int)ElasticAuthTypes.Anonymous, Resources.AUTH_TYPE_ANONYMOUS),
    new PolymorphicType<ElasticAuthTypes>((int)ElasticAuthTypes.Basic, Resources.AUTH_TYPE_BASIC),
    new PolymorphicType<ElasticAuthTypes>((int)ElasticAuthTypes.ApiKey, Resources.API_KEY_TITLE),
        };

        public PolymorphicType<DataProviderRoleTypes>[] AvailableRoles => availableRoles;
        public PolymorphicType<ElasticAuthTypes>[] AuthTypes => authTypes;

        public DataProviderViewModel VM { get; private set; }
        /// <summary>
        /// The as cast yields null when the owner's type model belongs to another provider type;
        /// every property below reads through this.
        /// </summary>
        public ElasticSearchDataProviderModel Model => VM.Model.TypeModel as ElasticSearchDataProviderModel;

        /// <summary>
        /// Leaves VM null, so Model and every property that reads it need the other constructor.
        /// </summary>
        public ElasticSearchDataProviderViewModel() { }

        public ElasticSearchDataProviderViewModel(DataProviderViewModel vm)
        {
            VM = vm;
        }

        public DataProviderRoleTypes Role => Model.Role;

        public int RoleId
        {
            get => Model.RoleId;
            set
            {
                // Only a real change updates the model, notifies Role and regenerates the provider
                // name.
                if (Model.RoleId != value)
                {
                    Model.RoleId = value;
                    NotifyPropertyChanged("Role");
                    VM.AutoGenerateNameVM.AutoGenerateName(this);
                }
            }
        }

        public string Uri
        {
            get => Model.Uri;
            set { if (Model.Uri != value) { Model.Uri = value; NotifyPropertyChanged("Uri"); } }
        }

        public bool Encrypt
        {
            get => Model.Encrypt;
            set
            {
                if (Model.Encrypt != value)
                {
                    Model.Encrypt = value;
                    NotifyPropertyChanged("Encrypt");
                    // CertificatePathOrName is notified as well, so bindings on the certificate
                    // field refresh when encryption is toggled.
                    NotifyPropertyChanged("CertificatePathOrName");
                }
            }
        }

        public string CertificatePathOrName
        {
            get => Model.CertificatePathOrName;
            set
            {
                if (Model.CertificatePathOrName != value)
                {
                    Model.CertificatePathOrName = value;
                    NotifyPropertyChanged("CertificatePathOrName");
                }
            }
        }

        public int AuthTypeId
        {
            get => (int)Model.AuthType;
            set
            {
                // There is no change check, so every set casts the id to ElasticAuthTypes and
                // refreshes both enable flags and all four credential fields.
                Model.AuthType = (ElasticAuthTypes)value;
                NotifyPropertyChanged("BasicAuthTypeEnabled");
                NotifyPropertyChanged("ApiKeyAuthTypeEnabled");
                NotifyPropertyChanged("User");
                NotifyPropertyChanged("Pswd");
                NotifyPropertyChanged("ApiKeyId");
                NotifyPropertyChanged("ApiKey");
            }
        }

        /// <summary>
        /// True only for Basic; ApiKeyAuthTypeEnabled below is true only for ApiKey, and Anonymous
        /// enables neither.
        /// </summary>
        public bool BasicAuthTypeEnabled => Model.AuthType == ElasticAuthTypes.Basic;

        public string User
        {
            get => Model.User;
            set { if (Model.User != value) { Model.User = value; NotifyPropertyChanged("User"); } }
        }

        public string Pswd
        {
            get => Model.Pswd;
            set { if (Model.Pswd != value) { Model.Pswd = value; NotifyPropertyChanged("Pswd"); } }
        }

        public bool ApiKeyAuthTypeEnabled => Model.AuthType == ElasticAuthTypes.ApiKey;

        public string ApiKeyId
        {
            get => Model.ApiKeyId;
            set { if (Model.ApiKeyId != value) { Model.ApiKeyId = value; NotifyPropertyChanged("ApiKeyId"); } }
        }

        public string ApiKey
        {
            get => Model.ApiKey;
            set { if (Model.ApiKey != value) { Model.ApiKey = value; NotifyPropertyChanged("ApiKey"); } }
        }

        /// <summary>
        /// Error text for a column comes straight from the model's indexer.
        /// </summary>
        public string this[string columnName] => Model[columnName];

        public override IEnumerable GetErrors(string propertyName)
        {
            // Wraps the single message for propertyName in a one-item list, whatever the model
            // returns for it.
            return new List<string> { this[propertyName] };
        }

        public override bool Validate()
        {
            // Checks run in this order and stop at the first failure; all five must pass for the
            // result to be true.
            if (!Model.IsUriValid()) return false;
            if (!Model.IsUserNameValid()) return false;
            if (!Model.IsPswdValid()) return false;
            if (!Model.IsApiKeyIdValid()) return false;
            if (!Model.IsApiKeyValid()) return false;

            return true;
        }
    }
}
