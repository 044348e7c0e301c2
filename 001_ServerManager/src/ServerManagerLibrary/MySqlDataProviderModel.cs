/*
 * Holds the settings for a MySQL data provider: host, database, credentials, two timeouts and a
 * hash mode flag. Setters mark the model dirty only on a real change, and SerializeOut clears the
 * mark once written. The binary form is the base fields, then a version byte. Reading accepts
 * versions 0 to 2, while writing always produces version 2, so saving a model loaded from an older
 * stream upgrades it. Credentials pass through CryptographyCommands in both directions, and the
 * indexer maps Host, Database, UserName and Pswd to validation messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Security;

using ServerManagerLibrary.Data;

namespace ServerManagerLibrary
{
    [Serializable]
    public class MySqlDataProviderModel : BaseDataProviderModel
    {
        #region Version 0

        private const byte VERSION_0 = 0x00;

        /// <summary>
        /// The user and password stay as plain text in memory; they are encrypted only while being
        /// written and decrypted while being read.
        /// </summary>
        private string host;
        private string database;
        private string user;
        private string pswd;

        private bool hashMode;
        /// <summary>
        /// These are starting values for a new model; SerializeIn and Copy both overwrite them.
        /// </summary>
        private int connectionTimeout = 30;
        private int commandTimeout = 300;
        #endregion
        #region Version 1
        /// <summary>
        /// Version 1 adds the hash mode flag at the end of the stream.
        /// </summary>
        private const byte VERSION_1 = 0x01;
        #endregion
        #region Version 2       
        /// <summary>
        /// Version 2 keeps the version 1 field layout but reads the credentials with Decrypt
        /// instead of LegacyDecrypt.
        /// </summary>
        private const byte VERSION_2 = 0x02;
        #endregion
        #region Construction / Destruction
        public MySqlDataProviderModel(DataProviderModel parent)
            : base(parent)
        {
        }

        public MySqlDataProviderModel(DataProviderModel parent, BinaryReader br)
            : base(parent, br)
        {
        }

        public MySqlDataProviderModel(DataProviderModel parent, MySqlDataProviderModel model)
            : base(parent, model)
        {
        }
        #endregion

        /// <summary>
        /// The base state is taken first, then every MySQL field when the source is the same type.
        /// The fields are assigned directly rather than through the setters, so this part sets no
        /// dirty mark.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            MySqlDataProviderModel model = baseModel as MySqlDataProviderModel;
            if (model != null)
            {
                host = model.host;
                database = model.database;
                user = model.user;
                pswd = model.pswd;

                connectionTimeout = model.connectionTimeout;
                commandTimeout = model.commandTimeout;

                hashMode = model.hashMode;
            }
        }

        public override void SetDefaultValues()
        {
            // Host is filled only when empty, but Database is overwritten for Primary and Archive
            // whatever it held. Other roles keep their database. Unlike the SQLite and file system
            // models, nothing here checks for the console host.
            if (string.IsNullOrEmpty(Host))
                Host = "localhost";

            switch(Role)
            {
                case DataProviderRoleTypes.Primary:
                    Database = "seltania";
                    break;

                case DataProviderRoleTypes.Archive:
                    Database = "seltania_archive";
                    break;
            }
        }

        #region Properties
        public override DataProviderTypes Type
        {
            get { return DataProviderTypes.MySql; }
        }

        public string Host
        {
            get { return host; }
            set
            {
                if (host != value)
                {
                    host = value;
                    isDirty = true;
                }
            }
        }

        public string Database
        {
            get { return database; }
            set 
            {
                if (database != value)
                {
                    database = value;
                    isDirty = true;
                }
            }
        }
        public string UserName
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

        public int ConnectionTimeout
        {
            get { return connectionTimeout; }
            set
            {
                if (value != connectionTimeout)
                {
                    connectionTimeout = value;
                    isDirty = true;
                }
            }
        }

        public int CommandTimeout
        {
            get { return commandTimeout; }
            set
            {
                if (value != commandTimeout)
                {
                    commandTimeout = value;
                    isDirty = true;
                }
            }
        }

        public bool HashMode
        {
            get { return hashMode; }
            set
            {
                if (value != hashMode)
                {
                    hashMode = value;
                    isDirty = true;
                }
            }
        }
        #endregion
        #region Serialization
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            // A byte can never be below zero, so in practice only versions above 2 throw.
            if (version < VERSION_0 || version > VERSION_2)
                throw new VersionException(this, version);

            host = br.ReadString();
            database = br.ReadString();

            // The read order must mirror SerializeOut: host, database, user, password, the two
            // timeouts, then hash mode. Versions 0 and 1 stored credentials in the older form, so
            // they go through LegacyDecrypt.
            if (version <= VERSION_1)
            {
                user = CryptographyCommands.LegacyDecrypt(br.ReadString());
                pswd = CryptographyCommands.LegacyDecrypt(br.ReadString());
            }
            else
            {
                user = CryptographyCommands.Decrypt(br.ReadString());
                pswd = CryptographyCommands.Decrypt(br.ReadString());
            }

            connectionTimeout = br.ReadInt32();
            commandTimeout = br.ReadInt32();

            // A version 0 stream has no hash mode byte, so the field keeps its current value,
            // which is false for a new model.
            if (version > VERSION_0)
                hashMode = br.ReadBoolean();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Always the newest version, which matches the Decrypt branch in SerializeIn.
            bw.Write((byte)VERSION_2);

            bw.Write(host);
            bw.Write(database);

            // Both credentials are written with the current encryption even when they were loaded
            // from a legacy stream.
            bw.WriteString(CryptographyCommands.Encrypt(user));
            bw.WriteString(CryptographyCommands.Encrypt(pswd));

            bw.Write(connectionTimeout);
            bw.Write(commandTimeout);
            bw.Write(hashMode);

            isDirty = false;
        }
        #endregion
        #region Informational
        public override Dictionary<string, string> GetAttributes()
        {
            // The password is left out of the attribute list, and hash mode is shown as a yes or
            // no resource string.
            return new Dictionary<string, string>()
            {
                { Resources.HOST, host },
                { Resources.DATABASE, database },
                { Resources.USER, user },
                { Resources.CONNECTION_TIMEOUT_TITLE, connectionTimeout.ToString() },
                { Resources.COMMAND_TIMEOUT_TITLE, commandTimeout.ToString() },
                { Resources.MYSQL_HASHMODE, (hashMode) ? Resources.YES : Resources.NO }
            };
        }
        #endregion
        #region Equals / GetHashCode
        public override bool Equals(object obj)
        {
            MySqlDataProviderModel mySqlDataProvider = obj as MySqlDataProviderModel;
            // All seven MySQL fields take part, including the password and both timeouts.
            return mySqlDataProvider != null
                && base.Equals(obj)
                && host == mySqlDataProvider.host
                && database == mySqlDataProvider.database
                && user == mySqlDataProvider.user
                && pswd == mySqlDataProvider.pswd
                && connectionTimeout == mySqlDataProvider.connectionTimeout
                && commandTimeout == mySqlDataProvider.commandTimeout
                && hashMode == mySqlDataProvider.hashMode;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        public bool IsHashMode()
        {
            // Returns the same value as the HashMode getter.
            return hashMode;
        }

        #region Validation
        public override string this[string columnName]
        {
            get 
            {
                // Each checked name maps to its own validation method. Names without a rule, such
                // as the timeouts and HashMode, give null, meaning no error.
                if (columnName == nameof(Host))
                    return ValidateHost();

                if (columnName == nameof(Database))
                    return ValidateDatabase();

                if (columnName == nameof(UserName))
                    return ValidateUserName();

                if (columnName == nameof(Pswd))
                    return ValidatePassword();

                return null;
            }
        }

        public string ValidateHost()
        {
            return (!IsHostValid()) ? Resources.VALIDATION_ERROR_HOST : default(string);
        }

        public bool IsHostValid()
        {
            // Only emptiness is checked, so a host made of spaces passes.
            return !string.IsNullOrEmpty(Host);
        }

        public string ValidateDatabase()
        {
            return (!IsDatabaseValid()) ? Resources.VALIDATION_ERROR_DATABASE : default(string);
        }

        public bool IsDatabaseValid()
        {
            // Reads the field directly, which holds the same value the Database getter returns.
            return !string.IsNullOrEmpty(database);
        }

        public string ValidateUserName()
        {
            return (!IsUserNameValid()) ? Resources.VALIDATION_ERROR_USERNAME : default(string);
        }
        public bool IsUserNameValid()
        {
            return !string.IsNullOrEmpty(user);
        }

        public string ValidatePassword()
        {
            return (!IsPasswordValid()) ? Resources.VALIDATION_ERROR_PSWD : default(string);
        }

        public bool IsPasswordValid()
        {
            return !string.IsNullOrEmpty(pswd);
        }
        #endregion
    }
}
