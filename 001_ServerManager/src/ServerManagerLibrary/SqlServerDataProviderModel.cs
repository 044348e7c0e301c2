/*
 * Holds the settings for connecting to a SQL Server database on top of the shared data provider
 * model: host, database, authentication, credentials, timeouts, pool size, encryption and hash
 * mode. Setters mark the model dirty only on an actual change. AuthType and EncodingType expose
 * the integratedSecurity and unicode flags as enum values, with integer Id wrappers. SerializeIn
 * reads versions 0 to 3 and decrypts the credentials of versions 0 and 1 with the legacy routine;
 * SerializeOut always writes version 3 with the current encryption and clears the dirty flag. The
 * indexer and validation helpers report per-field errors.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using ServerManagerLibrary.Data;

namespace ServerManagerLibrary
{
    [System.Serializable]
    public class SqlServerDataProviderModel : BaseDataProviderModel
    {
        /// <summary>
        /// Version 0 has no hash mode, versions 0 and 1 use legacy credential encryption, and
        /// versions up to 2 have no pool size. Version 3 is current.
        /// </summary>
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;
        private const byte VERSION_3 = 3;

        #region construction and initialization
        public SqlServerDataProviderModel(DataProviderModel parent) : base(parent)
        {
        }

        public SqlServerDataProviderModel(DataProviderModel parent, BinaryReader br) : base(parent, br)
        {
        }

        public SqlServerDataProviderModel(DataProviderModel parent, SqlServerDataProviderModel model) : base(parent, model)
        {
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // Fields are copied directly, so the copy does not set isDirty through the setters.
            if (baseModel is SqlServerDataProviderModel model)
            {
                host = model.host;
                database = model.database;
                integratedSecurity = model.integratedSecurity;
                user = model.user;
                pswd = model.pswd;
                connectionTimeout = model.connectionTimeout;
                commandTimeout = model.commandTimeout;
                encrypt = model.encrypt;
                hashMode = model.hashMode;
                maxPoolSize = model.maxPoolSize;
            }
        }

        /// <summary>
        /// Fills in a host only when none is set, taking MainViewModel.Instance.IpcHostName. The
        /// database name is then chosen by role and overwrites any existing value; roles other than
        /// Primary and Archive leave it unchanged.
        /// </summary>
        public override void SetDefaultValues()
        {
            if (string.IsNullOrEmpty(Host))
            {
                Host = MainViewModel.Instance.IpcHostName;
            }

            switch (Role)
            {
                case DataProviderRoleTypes.Primary:
                    Database = "seltania";
                    break;

                case DataProviderRoleTypes.Archive:
                    Database = "seltania_archive";
                    break;
            }
        }
        #endregion construction and initialization

        #region public properties
        /// <summary>
        /// Every setter in this region compares before assigning, so setting the same value again
        /// leaves isDirty unchanged.
        /// </summary>
        private string host;
        public string Host
        {
            get => host;

            set
            {
                if (host != value)
                {
                    host = value;
                    isDirty = true;
                }
            }
        }

        private string database;
        public string Database
        {
            get => database;

            set
            {
                if (database != value)
                {
                    database = value;
                    isDirty = true;
                }
            }
        }

        private bool integratedSecurity;
        public bool IntegratedSecurity
        {
            get => integratedSecurity;

            set
            {
                if (value != integratedSecurity)
                {
                    integratedSecurity = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Derived only from integratedSecurity: true means Windows authentication, false means SQL
        /// Server authentication.
        /// </summary>
        public SqlServerAuthTypes AuthType
        {
            get
            {
                if (!integratedSecurity)
                {
                    return SqlServerAuthTypes.sqlserver;
                }

                return SqlServerAuthTypes.windows;
            }

            set
            {
                switch (value)
                {
                    // Assigning the value already in effect changes nothing and keeps the model
                    // clean; enum values other than these two are ignored.
                    case SqlServerAuthTypes.windows:
                        if (!integratedSecurity)
                        {
                            integratedSecurity = true;
                            isDirty = true;
                        }

                        break;

                    case SqlServerAuthTypes.sqlserver:
                        if (integratedSecurity)
                        {
                            integratedSecurity = false;
                            isDirty = true;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Integer form of AuthType. The setter cuts the value to a byte first, so for example 256
        /// becomes 0 before the enum cast.
        /// </summary>
        public int AuthTypeId
        {
            get => (byte)AuthType;
            set => AuthType = (SqlServerAuthTypes)(byte)value;
        }

        private string user;
        public string UserName
        {
            get => user;

            set
            {
                if (user != value)
                {
                    user = value;
                    isDirty = true;
                }
            }
        }

        private string pswd;
        public string Pswd
        {
            get => pswd;

            set
            {
                if (pswd != value)
                {
                    pswd = value;
                    isDirty = true;
                }
            }
        }

        private int connectionTimeout = 30;
        public int ConnectionTimeout
        {
            get => connectionTimeout;

            set
            {
                if (value != connectionTimeout)
                {
                    connectionTimeout = value;
                    isDirty = true;
                }
            }
        }

        private int commandTimeout = 300;
        public int CommandTimeout
        {
            get => commandTimeout;

            set
            {
                if (value != commandTimeout)
                {
                    commandTimeout = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// When a stream of version 2 or older is loaded, the pool size keeps its current value,
        /// which is 100 on a new instance, because those versions carry no pool size.
        /// </summary>
        private short maxPoolSize = 100;
        public short MaxPoolSize
        {
            get => maxPoolSize;

            set
            {
                if (value != maxPoolSize)
                {
                    maxPoolSize = value;
                    isDirty = true;
                }
            }
        }

        private bool encrypt;
        public bool Encrypt
        {
            get => encrypt;

            set
            {
                if (value != encrypt)
                {
                    encrypt = value;
                    isDirty = true;
                }
            }
        }

        private bool hashMode;
        public bool HashMode
        {
            get => hashMode;

            set
            {
                if (value != hashMode)
                {
                    hashMode = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Maps the unicode flag to Unicode or Ascii. As with AuthType, setting the current value
        /// or an unlisted one leaves the model clean.
        /// </summary>
        public SqlServerEncodingTypes EncodingType
        {
            get
            {
                if (unicode)
                {
                    return SqlServerEncodingTypes.Unicode;
                }

                return SqlServerEncodingTypes.Ascii;
            }

            set
            {
                switch (value)
                {
                    case SqlServerEncodingTypes.Ascii:
                        if (unicode)
                        {
                            unicode = false;
                            isDirty = true;
                        }

                        break;

                    case SqlServerEncodingTypes.Unicode:
                        if (!unicode)
                        {
                            unicode = true;
                            isDirty = true;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Applies the same cut to a byte as AuthTypeId before casting to SqlServerEncodingTypes.
        /// </summary>
        public int EncodingTypeId
        {
            get => (byte) EncodingType;
            set => EncodingType = (SqlServerEncodingTypes)(byte)value;
        }

        public override DataProviderTypes Type => DataProviderTypes.SqlServer;
        #endregion public properties

        #region abstract implementation
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            if ((version < VERSION_0) || (version > VERSION_3))
            {
                throw new VersionException(this, version);
            }

            host = br.ReadString();
            database = br.ReadString();
            integratedSecurity = br.ReadBoolean();

            // Credentials are stored encrypted: versions 0 and 1 need the legacy decryption and
            // later versions the current one. The result is cast with as, so a result that is not
            // a string becomes null.
            if (version <= VERSION_1)       // Legacy
            {
                user = CryptographyCommands.LegacyDecrypt(br.ReadString()) as string;
                pswd = CryptographyCommands.LegacyDecrypt(br.ReadString()) as string;
            }
            else        // New
            {
                user = CryptographyCommands.Decrypt(br.ReadString()) as string;
                pswd = CryptographyCommands.Decrypt(br.ReadString()) as string;
            }

            connectionTimeout = br.ReadInt32();
            commandTimeout = br.ReadInt32();

            // VERSION_2 and earlier did not have this option. Default to previous behavior in which max pool value was not specified.
            if (version > VERSION_2)
            {
                maxPoolSize = br.ReadInt16();
            }

            // Encrypt comes after the optional pool size, in the same order SerializeOut writes
            // them.
            encrypt = br.ReadBoolean();

            // VERSION_0 didn't have this option
            if (version >= VERSION_1)
            {
                hashMode = br.ReadBoolean();
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Always writes version 3 with the current encryption, so a legacy stream that is
            // loaded and then saved is written in the new format.
            bw.Write(VERSION_3);

            bw.Write(host);
            bw.Write(database);
            bw.Write(integratedSecurity);

            bw.WriteString(CryptographyCommands.Encrypt(user) as string);
            bw.WriteString(CryptographyCommands.Encrypt(pswd) as string);

            bw.Write(connectionTimeout);
            bw.Write(commandTimeout);
            bw.Write(maxPoolSize);
            bw.Write(encrypt);
            bw.Write(hashMode);

            // Writing counts as saving, so the dirty flag is cleared once the data is written.
            isDirty = false;
        }
        #endregion abstract implementation

        #region overridden functions
        /// <summary>
        /// Builds the label/value pairs shown for this provider. The user name appears only under
        /// SQL Server authentication, and the password is never listed.
        /// </summary>
        public override Dictionary<string, string> GetAttributes()
        {
            var dict = new Dictionary<string, string>()
                            {
                                { Resources.HOST, host },
                                { Resources.DATABASE, database },
                                { Resources.SQL_SERVER_INTEGRATED_SECURITY, integratedSecurity ? Resources.YES : Resources.NO }
                            };

            if (!integratedSecurity)
            {
                dict.Add(Resources.USER, user);
            }

            dict.Add(Resources.CONNECTION_TIMEOUT_TITLE, connectionTimeout.ToString());
            dict.Add(Resources.COMMAND_TIMEOUT_TITLE, commandTimeout.ToString());
            dict.Add(Resources.SQL_SERVER_ENCRYPT_CONNECTION, encrypt ? Resources.YES : Resources.NO);
            dict.Add(Resources.SQL_SERVER_HASHMODE, hashMode ? Resources.YES : Resources.NO);

            dict.Add(Resources.DB_ENCODING, !unicode ? I18NResources.SQL_SERVER_ENCODING_ASCII : I18NResources.SQL_SERVER_ENCODING_UNICODE);

            return dict;
        }

        /// <summary>
        /// Equal only to another SqlServerDataProviderModel whose base part and listed connection
        /// fields match; a null argument or one of a different type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var model = obj as SqlServerDataProviderModel;
            return (model != null)
                    && base.Equals(obj)
                    && (host == model.host)
                    && (database == model.database)
                    && (user == model.user)
                    && (pswd == model.pswd)
                    && (integratedSecurity == model.integratedSecurity)
                    && (connectionTimeout == model.connectionTimeout)
                    && (commandTimeout == model.commandTimeout)
                    && (encrypt == model.encrypt)
                    && (hashMode == model.hashMode);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public bool IsHashMode()
        {
            return hashMode;
        }
        #endregion overridden functions

        #region IDataErrorInfo overrides
        /// <summary>
        /// Returns an error message for Host, Database, UserName or Pswd when the value is invalid.
        /// Valid values and any other property name give null. Names must match exactly, including
        /// case.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == "Host")
                {
                    return ValidateHost();
                }
                else if (columnName == "Database")
                {
                    return ValidateDatabase();
                }
                else if (columnName == "UserName")
                {
                    return ValidateUserName();
                }
                else if (columnName == "Pswd")
                {
                    return ValidatePassword();
                }

                return null;
            }
        }
        #endregion IDataErrorInfo overrides

        #region validation functions
        public string ValidateHost()
        {
            if (!IsHostValid())
            {
                return Resources.VALIDATION_ERROR_HOST;
            }

            return null;
        }

        /// <summary>
        /// Reads the Host property; a null or empty host is invalid.
        /// </summary>
        public bool IsHostValid()
        {
            return !string.IsNullOrEmpty(Host);
        }

        public string ValidateDatabase()
        {
            if (!IsDatabaseValid())
            {
                return Resources.VALIDATION_ERROR_DATABASE;
            }

            return null;
        }

        public bool IsDatabaseValid()
        {
            return !string.IsNullOrEmpty(database);
        }

        public string ValidateUserName()
        {
            if (!IsUserNameValid())
            {
                return Resources.VALIDATION_ERROR_USERNAME;
            }

            return null;
        }

        /// <summary>
        /// A user name is required only when integrated security is off.
        /// </summary>
        public bool IsUserNameValid()
        {
            return integratedSecurity || !string.IsNullOrEmpty(user);
        }

        public string ValidatePassword()
        {
            if (!IsPasswordValid())
            {
                return Resources.VALIDATION_ERROR_PSWD;
            }

            return null;
        }

        /// <summary>
        /// Likewise, a password is required only for SQL Server authentication.
        /// </summary>
        public bool IsPasswordValid()
        {
            return integratedSecurity || !string.IsNullOrEmpty(pswd);
        }
        #endregion validation functions
    }
}
