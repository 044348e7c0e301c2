/*
 * Holds the settings of a data provider that keeps its logs under a directory path, with a UTF-8
 * or UTF-16 choice stored in the base class's unicode flag. Property setters mark the model dirty
 * only when a value really changes, and SerializeOut clears that mark after writing. The binary
 * form is the base class's own fields, then a version byte, then the path. Console hosts get a
 * default path per role under the application data path, and the indexer returns a validation
 * message when the path is empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;

using ServerManagerLibrary.Data;

namespace ServerManagerLibrary
{
    [Serializable]
    public class FileSystemDataProviderModel : BaseDataProviderModel
    {
        #region Static
        /// <summary>
        /// These relative folders are joined under the application data path by SetDefaultValues.
        /// Path.Combine uses the platform separator, so on Windows the primary one is "Log
        /// Databases\Primary".
        /// </summary>
        public static readonly string DEFAULT_PRIMARY_PATH = System.IO.Path.Combine("Log Databases", "Primary");
        public static readonly string DEFAULT_ARCHIVE_PATH = System.IO.Path.Combine("Log Databases", "Archive");

        public const string DEFAULT_HISTORY_PATH = "History";
        public const string DEFAULT_AUDIT_PATH = "Audit";
        #endregion
        #region Version 0
        private const byte VERSION_0 = 0x00;
        private string path;
        #endregion
        #region Construction / Destruction
        public FileSystemDataProviderModel(DataProviderModel parent)
        : base(parent)
        {
        }

        public FileSystemDataProviderModel(DataProviderModel parent, BinaryReader br)
        : base(parent, br)
        {
        }

        /// <summary>
        /// The base copies its own state, and only the path is taken here.
        /// </summary>
        public FileSystemDataProviderModel(DataProviderModel parent, FileSystemDataProviderModel model)
        : base(parent, model)
        {
            path = model.path;
        }
        #endregion

        /// <summary>
        /// The base state is taken first. The path is copied only when the source is also a file
        /// system model, so any other model type leaves it unchanged.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            FileSystemDataProviderModel model = baseModel as FileSystemDataProviderModel;
            if (model != null)
                path = model.path;
        }

        public override void SetDefaultValues()
        {
            // Non-console hosts keep whatever values they already have.
            if (!MainViewModel.IsConsole)
                return;

            string pathname = MainViewModel.Instance.IpcCommandAppDataPath;
            if (pathname != null)
            {
                // For example, a data path of "C:\Data" and the History role give
                // "C:\Data\History". Roles not listed keep their path. Assigning through Path
                // rather than the field marks the model dirty.
                switch (Role)
                {
                    case DataProviderRoleTypes.History:
                        Path = System.IO.Path.Combine(pathname, DEFAULT_HISTORY_PATH);
                        break;

                    case DataProviderRoleTypes.Primary:
                        Path = System.IO.Path.Combine(pathname, DEFAULT_PRIMARY_PATH);
                        break;

                    case DataProviderRoleTypes.Archive:
                        Path = System.IO.Path.Combine(pathname, DEFAULT_ARCHIVE_PATH);
                        break;

                    case DataProviderRoleTypes.Audit:
                        Path = System.IO.Path.Combine(pathname, DEFAULT_AUDIT_PATH);
                        break;
                }
            }
        }

        #region Model Properties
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

        public FileSystemEncodingTypes EncodingType
        {
            // The base flag decides the encoding: true means UTF-16 and false means UTF-8.
            get { return unicode ? FileSystemEncodingTypes.utf16 : FileSystemEncodingTypes.utf8; }
            set
            {
                // A value other than the two known encodings is ignored, so the flag and the dirty
                // state stay as they were.
                switch (value)
                {
                    case FileSystemEncodingTypes.utf8:
                        if (unicode)
                        {
                            unicode = false;
                            isDirty = true;
                        }
                        break;

                    case FileSystemEncodingTypes.utf16:
                        if (!unicode)
                        {
                            unicode = true;
                            isDirty = true;
                        }
                        break;
                }
            }
        }
        #endregion

        #region Public Methods
        public int EncodingTypeId
        {
            // This is the numeric form of EncodingType. The setter keeps only the low byte, so 257
            // becomes 1 before the enum cast.
            get { return (byte)EncodingType; }
            set { EncodingType = (FileSystemEncodingTypes)((byte)value); }
        }

        public override string ConnectionString
        {
            // The directory path itself serves as the connection string.
            get { return path; }
        }

        public override DataProviderTypes Type
        {
            get { return DataProviderTypes.FileSystem; }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // The version byte follows the base fields. Only version 0 is known, so any higher
            // byte throws before the path is read.
            byte version = br.ReadByte();
            if (version > VERSION_0)
                throw new VersionException(this, version);

            path = br.ReadString();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write((byte)VERSION_0);
            // A null path is stored as an empty string, so it reads back as "" rather than null.
            bw.Write(path ?? string.Empty);

            isDirty = false;
        }
        #endregion


        #region Informational
        public override Dictionary<string, string> GetAttributes()
        {
            return new Dictionary<string, string>()
            {
                { Resources.PATH, path },
                { Resources.DB_ENCODING, (unicode) ? I18NResources.DB_UTF16 : I18NResources.DB_UTF8 },
            };
        }
        #endregion
        #region Equals / GetHashCode
        public override bool Equals(object obj)
        {
            FileSystemDataProviderModel fileSystemDataProvider = obj as FileSystemDataProviderModel;
            // Beyond what base.Equals checks, only the path is compared here.
            return fileSystemDataProvider != null
                && base.Equals(obj)
                && path == fileSystemDataProvider.path;
        }

        public override int GetHashCode()
        {
            // The hash comes from the base alone; the path is not mixed in.
            return base.GetHashCode();
        }
        #endregion
        #region Validation
        public override string this[string columnName] 
        { 
            get 
            {
                // Only Path has a rule. Any other column name returns null, which means no error.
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
            // Only emptiness is checked; a path to a directory that does not exist still passes.
            if (string.IsNullOrEmpty(Path))
                return false;

            return true;
        }
        #endregion
    }
}
