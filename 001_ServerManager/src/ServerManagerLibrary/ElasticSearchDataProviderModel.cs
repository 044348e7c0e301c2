/*
 * Holds the settings for an Elasticsearch data provider: a URI, an encryption flag with a
 * certificate path or name, and either a user/password pair or an API key id/key pair, chosen by
 * the auth type. Property setters raise isDirty only when the value really changes. The fields are
 * stored in a versioned binary record written after the base class's data; SerializeIn accepts
 * versions 0 and 1 and decrypts the credentials by version, while SerializeOut always writes
 * version 1, so a version 0 record read and written back is upgraded. The string indexer sends a
 * property name to a validator that returns a resource message, or null when the value passes.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class ElasticSearchDataProviderModel : BaseDataProviderModel
    {
        /// <summary>
        /// Version 0 records hold credentials encrypted with the legacy routine and version 1
        /// records hold them encrypted with the current routine; SerializeIn accepts both and
        /// SerializeOut writes only VERSION_1.
        /// </summary>
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;

        public const string DEFAULT_URI = "http://localhost:9200";

        private string uri;
        private bool encrypt;
        private string certificatePathOrName;
        private ElasticAuthTypes authType;
        private string user;
        private string pswd;
        private string apiKeyId;
        private string apiKey;

        /// <summary>
        /// A new model gets only the default URI; every other field keeps its type default until
        /// set.
        /// </summary>
        public ElasticSearchDataProviderModel(DataProviderModel parent)
            : base(parent)
        {
            SetDefaultValues();
        }

        /// <summary>
        /// SetDefaultValues is not called here, so all field values come from the base
        /// constructor's handling of the reader.
        /// </summary>
        public ElasticSearchDataProviderModel(DataProviderModel parent, BinaryReader br)
            : base(parent, br)
        {
        }

        /// <summary>
        /// SetDefaultValues is not called here; field values come from the base constructor's
        /// handling of the source model.
        /// </summary>
        public ElasticSearchDataProviderModel(DataProviderModel parent, ElasticSearchDataProviderModel model)
            : base(parent, model)
        {
        }

        /// <summary>
        /// Fields are assigned directly rather than through the setters, so copying does not set
        /// isDirty in this class. If baseModel is another model type, only the base part is copied.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            if (baseModel is ElasticSearchDataProviderModel pm)
            {
                uri = pm.uri;
                encrypt = pm.encrypt;
                certificatePathOrName = pm.certificatePathOrName;
                authType = pm.authType;
                user = pm.user;
                pswd = pm.pswd;
                apiKeyId = pm.apiKeyId;
                apiKey = pm.apiKey;
            }
        }

        /// <summary>
        /// Goes through the Uri setter, so on a new model, whose uri starts as null, this marks the
        /// model dirty.
        /// </summary>
        public override void SetDefaultValues()
        {
            Uri = DEFAULT_URI;
        }

        public string Uri
        {
            get { return uri; }

            // As in every setter below, assigning the value already held leaves isDirty unchanged.
            // For example, setting Uri to DEFAULT_URI right after construction has no effect.
            set
            {
                if (uri != value)
                {
                    uri = value;
                    isDirty = true;
                }
            }
        }

        public bool Encrypt
        {
            get { return encrypt; }

            set
            {
                if (encrypt != value)
                {
                    encrypt = value;
                    isDirty = true;
                }
            }
        }

        public string CertificatePathOrName
        {
            get { return certificatePathOrName; }

            set
            {
                if (certificatePathOrName != value)
                {
                    certificatePathOrName = value;
                    isDirty = true;
                }
            }
        }

        public ElasticAuthTypes AuthType
        {
            get { return authType; }

            set
            {
                if (authType != value)
                {
                    authType = value;
                    isDirty = true;
                }
            }
        }

        public string User
        {
            get { return user; }

            set
            {
                if (user != value)
                {
                    user = value;
                    isDirty = true;
                }
            }
        }

        public string Pswd
        {
            // The password is held here in plain form and is encrypted only when SerializeOut
            // writes it.
            get { return pswd; }

            set
            {
                if (pswd != value)
                {
                    pswd = value;
                    isDirty = true;
                }
            }
        }

        public string ApiKeyId
        {
            get { return apiKeyId; }

            set
            {
                if (apiKeyId != value)
                {
                    apiKeyId = value;
                    isDirty = true;
                }
            }
        }

        public string ApiKey
        {
            get { return apiKey; }

            set
            {
                if (apiKey != value)
                {
                    apiKey = value;
                    isDirty = true;
                }
            }
        }

        public override DataProviderTypes Type => DataProviderTypes.ElasticSearch;

        public override string ConnectionString => throw new NotImplementedException();

        /// <summary>
        /// The base part is read first and the version byte next. This is the same order that
        /// SerializeOut writes, so both methods must change together.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            var version = br.ReadByte();
            // Any version byte above 1 throws VersionException before the other fields are read.
            if (version < VERSION_0 || version > VERSION_1)
                throw new VersionException(this, version);

            uri = br.ReadString();
            encrypt = br.ReadBoolean();
            certificatePathOrName = br.ReadString();
            // The byte is cast without a range check. An unknown value takes the default branch
            // and reads no credentials.
            authType = (ElasticAuthTypes)br.ReadByte();
            // Only the pair for the active auth type is read. The other pair keeps whatever this
            // instance held before.
            switch (authType)
            {
                case ElasticAuthTypes.Basic:
                    // Version 0 data must go through LegacyDecrypt. Using Decrypt on it would give
                    // the wrong credentials.
                    if (version == VERSION_0)
                    {
                        user = CryptographyCommands.LegacyDecrypt(br.ReadString());
                        pswd = CryptographyCommands.LegacyDecrypt(br.ReadString());
                    }
                    else
                    {
                        user = CryptographyCommands.Decrypt(br.ReadString());
                        pswd = CryptographyCommands.Decrypt(br.ReadString());
                    }
                    break;
                case ElasticAuthTypes.ApiKey:
                    if (version == VERSION_0)
                    {
                        apiKeyId = CryptographyCommands.LegacyDecrypt(br.ReadString());
                        apiKey = CryptographyCommands.LegacyDecrypt(br.ReadString());
                    }
                    else
                    {
                        apiKeyId = CryptographyCommands.Decrypt(br.ReadString());
                        apiKey = CryptographyCommands.Decrypt(br.ReadString());
                    }
                    break;
                default:
                    break;
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Always writes the current version, so the credentials below must use Encrypt to
            // match the Decrypt branch in SerializeIn.
            bw.Write(VERSION_1);
            bw.Write(uri);
            bw.Write(encrypt);
            bw.WriteString(certificatePathOrName);
            bw.Write((byte)authType);
            // Credentials for the inactive auth type are not written, so they do not survive a
            // write and read round trip.
            switch (authType)
            {
                case ElasticAuthTypes.Basic:
                    bw.WriteString(CryptographyCommands.Encrypt(user));
                    bw.WriteString(CryptographyCommands.Encrypt(pswd));
                    break;
                case ElasticAuthTypes.ApiKey:
                    bw.WriteString(CryptographyCommands.Encrypt(apiKeyId));
                    bw.WriteString(CryptographyCommands.Encrypt(apiKey));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only the URI is exposed as an attribute. No credential leaves through this method.
        /// </summary>
        public override Dictionary<string, string> GetAttributes()
        {
            return new Dictionary<string, string>
            {
                { Resources.URI, uri },
            };
        }

        /// <summary>
        /// All eight fields are compared, including the credential pair of the inactive auth type.
        /// Two models can therefore differ even though they would serialize to the same bytes.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ElasticSearchDataProviderModel elasticSearchDataProvider)
            {
                return base.Equals(obj)
                    && uri == elasticSearchDataProvider.uri
                    && encrypt == elasticSearchDataProvider.encrypt
                    && certificatePathOrName == elasticSearchDataProvider.certificatePathOrName
                    && authType == elasticSearchDataProvider.authType
                    && user == elasticSearchDataProvider.user
                    && pswd == elasticSearchDataProvider.pswd
                    && apiKeyId == elasticSearchDataProvider.apiKeyId
                    && apiKey == elasticSearchDataProvider.apiKey;
            }
            else
                return false;
        }

        public override int GetHashCode()
        {
            // The hash comes from the base only, so models that differ only in the fields declared
            // here share a hash code.
            return base.GetHashCode();
        }

        /// <summary>
        /// Names not matched here, such as "Encrypt" or "AuthType", return null, which means no
        /// error.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == "Uri")
                {
                    return ValidateUri();
                }
                if (columnName == "CertificatePathOrName")
                {
                    return ValidateCertificatePathOrName();
                }
                if (columnName == "User")
                {
                    return ValidateUserName();
                }
                if (columnName == "Pswd")
                {
                    return ValidatePswd();
                }
                if (columnName == "ApiKeyId")
                {
                    return ValidateApiKeyId();
                }
                if (columnName == "ApiKey")
                {
                    return ValidateApiKey();
                }
                return null;
            }
        }

        public string ValidateUri()
        {
            if (IsUriValid() == false)
                return Resources.VALIDATION_ERROR_URI;

            return null;
        }

        public bool IsUriValid()
        {
            // Only checks that the URI is not null or empty. A string such as "abc" passes.
            return !string.IsNullOrEmpty(Uri);
        }

        public string ValidateCertificatePathOrName()
        {
            if (IsCertificatePathOrNameValid() == false)
                return Resources.VALIDATION_ERROR_CERTIFICATE;

            return null;
        }

        public bool IsCertificatePathOrNameValid()
        {
            // A certificate is required only when Encrypt is true. For example, Encrypt false with
            // a null certificate passes, while Encrypt true with "" fails.
            return !Encrypt || !string.IsNullOrEmpty(certificatePathOrName);
        }

        public string ValidateUserName()
        {
            if (IsUserNameValid() == false)
                return Resources.VALIDATION_ERROR_USERNAME;

            return null;
        }

        public bool IsUserNameValid()
        {
            // A user name is required only when the auth type is Basic. Under any other type an
            // empty user passes.
            return AuthType != ElasticAuthTypes.Basic || !string.IsNullOrEmpty(user);
        }

        public string ValidatePswd()
        {
            if (IsPswdValid() == false)
                return Resources.VALIDATION_ERROR_PSWD;

            return null;
        }

        public bool IsPswdValid()
        {
            return AuthType != ElasticAuthTypes.Basic || !string.IsNullOrEmpty(pswd);
        }

        public string ValidateApiKeyId()
        {
            if (IsApiKeyIdValid() == false)
                return Resources.VALIDATION_ERROR_APIKEY_ID;

            return null;
        }

        public bool IsApiKeyIdValid()
        {
            // The API key id, like the key checked below, is required only when the auth type is
            // ApiKey.
            return AuthType != ElasticAuthTypes.ApiKey || !string.IsNullOrEmpty(apiKeyId);
        }

        public string ValidateApiKey()
        {
            if (IsApiKeyValid() == false)
                return Resources.VALIDATION_ERROR_APIKEY;

            return null;
        }

        public bool IsApiKeyValid()
        {
            return AuthType != ElasticAuthTypes.ApiKey || !string.IsNullOrEmpty(apiKey);
        }
    }
}
