/*
 * Holds the settings of a SQLite data provider: a database file path and two timeouts. Setters
 * mark the model dirty only when a value changes, and SerializeOut clears the mark. The stream
 * holds the base fields, a version byte, the path and then the timeouts. Version 0 streams lack
 * the connection timeout, and writing always uses version 1. The indexer returns a validation
 * message when the path is empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;

using ServerManagerLibrary.Interfaces;
using ServerManagerLibrary.Themes;

namespace ServerManagerLibrary
{
    [Serializable]
    public class SqliteDataProviderModel : BaseDataProviderModel
    {
        #region Static
        /// <summary>
        /// These names are joined under the application data path by SetDefaultValues to build the
        /// default file for the Primary and Archive roles.
        /// </summary>
        public const string DEFAULT_DIRECTORY = "Log Databases";
        public const string DEFAULT_LOG_DATABASE = "seltania.db";
        public const string DEFAULT_ARCHIVE_LOG_DATABASE = "seltania_archive.db";
        #endregion
        #region Version 0

        private const byte VERSION_0 = 0x00;
        #endregion
        #region Version 1        
        private const byte VERSION_1 = 0x01;
        #endregion

        private string path;

        /// <summary>
        /// These are starting values. SerializeIn always replaces the command timeout, but replaces
        /// the connection timeout only for version 1 streams.
        /// </summary>
        private int connectionTimeout = 300;
        private int commandTimeout = 300;

        #region Construction / Destruction
        public SqliteDataProviderModel(DataProviderModel parent)
        : base(parent)
        {
        }

        public SqliteDataProviderModel(DataProviderModel parent, BinaryReader br)
        : base(parent, br)
        {
        }

        public SqliteDataProviderModel(DataProviderModel parent, SqliteDataProviderModel model)
        : base(parent, model)
        {
        }
        #endregion

        /// <summary>
        /// The base state is copied first, then the path and both timeouts when the source is a
        /// SQLite model. The fields are assigned directly, so this part sets no dirty mark.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            SqliteDataProviderModel model = baseModel as SqliteDataProviderModel;
            if (model != null)
            {
                path = model.path;
                connectionTimeout = model.connectionTimeout;
                commandTimeout = model.commandTimeout;
            }
        }

        /// <summary>
        /// Only the console host gets defaults. For the Primary role and a data path of "C:\Data"
        /// the path is "C:\Data\Log Databases\seltania.db". The command timeout is reset to 300 for
        /// every role.
        /// </summary>
        public override void SetDefaultValues()
        {
            if (!MainViewModel.IsConsole)
                return;

            string ipc = MainViewModel.Instance.IpcCommandAppDataPath;

            // Roles other than Primary and Archive keep their current path.
            switch (Role)
            {
                case DataProviderRoleTypes.Primary:
                    Path = System.IO.Path.Combine(ipc, DEFAULT_DIRECTORY, DEFAULT_LOG_DATABASE);
                    break;

                case DataProviderRoleTypes.Archive:
                    Path = System.IO.Path.Combine(ipc, DEFAULT_DIRECTORY, DEFAULT_ARCHIVE_LOG_DATABASE);
                    break;
            }

            // This goes through the setter, so the model becomes dirty only if the timeout was not
            // already 300.
            CommandTimeout = 300;
        }

        #region Properties
        public override DataProviderTypes Type
        {
            get { return DataProviderTypes.Sqlite; }
        }

        public override string ConnectionString
        {
            // The file path itself is used as the connection string.
            get { return path; }
        }

        /// <summary>
        /// Gives the file name only, for example "seltania.db". A null path makes FileInfo throw.
        /// </summary>
        public string Database
        {
            get { return  new FileInfo(this.path).Name; }
        }

        public string Path
        {
            get { return path; }
            set
            {
                if (path != value)
                {
                    path = value;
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
                if(value != commandTimeout)
                {
                    commandTimeout = value;
                    isDirty = true;
                }
            }
        }
        #endregion
        #region Serialization
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();
            // ReadByte yields 0 to 255, so only bytes above 1 are rejected.
            if (version < 0 || version > 1)
                throw new VersionException(this, version);

            path = br.ReadString();
            // A version 0 stream holds the path and then the command timeout only. The connection
            // timeout then keeps its current value, which is 300 for a new model.
            if (version > VERSION_0)
                connectionTimeout = br.ReadInt32();

            commandTimeout = br.ReadInt32();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write((byte)VERSION_1);
            // A null path is written as an empty string, so it reads back as "" rather than null.
            bw.Write(path ?? string.Empty);

            bw.Write(connectionTimeout);
            bw.Write(commandTimeout);

            isDirty = false;
        }
        #endregion

        #region Informational
        public override Dictionary<string, string> GetAttributes()
        {
            // Only the path is listed; the timeouts are not shown.
            return new Dictionary<string, string>()
            {
                { Resources.PATH, path }
            };
        }
        #endregion
        #region Equals / GetHashCode
        public override bool Equals(object obj)
        {
            SqliteDataProviderModel sqliteDataProvider = obj as SqliteDataProviderModel;

            // The timeouts take no part. Two models that differ only in their timeouts compare
            // equal when base.Equals agrees.
            return sqliteDataProvider != null
                && base.Equals(obj)
                && path == sqliteDataProvider.path;
        }
        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
        #region Validation
        public override string this[string columnName]
        {
            get 
            {
                // Only Path is validated. Other column names return null, meaning no error.
                if (columnName == nameof(Path))
                    return ValidatePath();

                return null;
            }
        }

        public string ValidatePath()
        {
            return (!IsPathValid()) ? Resources.VALIDATION_ERROR_PATH : default(string);
        }
        public bool IsPathValid()
        {
            // Only emptiness is checked; the file does not need to exist.
            if (string.IsNullOrEmpty(Path))
                return false;

            return true;
        }
        #endregion
    }
}
