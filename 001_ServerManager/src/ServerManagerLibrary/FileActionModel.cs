/*
 * Holds the settings of an action that saves output to a file: the target path, the save mode
 * (overwrite, append or backup), the encoding, an optional HTML template and a metadata flag.
 * Setters set isDirty only on a real change. SerializeOut always writes version 2, and SerializeIn
 * reads versions 0 to 2 in the same field order, filling the fields older versions lack.
 * Validation through the string indexer checks that a path is given and that an HTML or PDF target
 * with the template switched on names a template.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class FileActionModel : BaseActionModel
    {
        /// <summary>
        /// Backing variables w/ defaults set when the backing file version = 0
        /// </summary>
        private const byte VERSION_0 = 0;
        /// <summary>
        /// Version 1 added isHtmlTemplateEnabled and version 2 added isMetaDataEnabled to the
        /// stream layout.
        /// </summary>
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;

        private string fileName;
        private bool isHtmlTemplateEnabled;
        private string htmlTemplate;
        private bool unicode;
        private SaveOptions saveOptions;
        private bool isMetaDataEnabled;

        #region Constructors

        public FileActionModel() : base()
        {
            SetDefaultValues();
        }

        public FileActionModel(ActionModel parent) : base(parent)
        {
            SetDefaultValues();
        }

        /// <summary>
        /// Skips SetDefaultValues, so fields hold only what is assigned afterwards, such as by
        /// SerializeIn.
        /// </summary>
        public FileActionModel(ActionModel parent, BinaryReader br) :
            base(parent, br) { }

        public FileActionModel(ActionModel parent, FileActionModel model) :
            base(parent, model)
        {
            Copy(model);
        }

        #endregion

        #region Methods

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);
            // The as cast yields null for any other action type, in which case only the base
            // fields are copied.
            FileActionModel model = baseModel as FileActionModel;

            if (model != null)
            {
                // The public getters used here return the backing fields unchanged, so this
                // matches a direct field copy.
                fileName = model.FileName;
                isHtmlTemplateEnabled = model.isHtmlTemplateEnabled;
                htmlTemplate = model.HtmlTemplate;
                
                saveOptions = model.SaveOptions;
                unicode = model.Unicode;
                isMetaDataEnabled = model.isMetaDataEnabled;
            }
        }

        /// <summary>
        /// Goes through the property setters, so at least the FileName assignment sets isDirty,
        /// because the field starts as null. The default path ends in .html, so IsHtmlTemplateValid
        /// checks the template as soon as it is enabled. Unicode is not set and stays false.
        /// </summary>
        private void SetDefaultValues()
        {
            FileName = "C:\\Export\\{NAME}.html";
            HtmlTemplate = string.Empty;
            this.SaveOptions = SaveOptions.Overwrite;
            IsHtmlTemplateEnabled = false;
            this.IsMetaDataEnabled = true; // default to metadata enabled
        }

        public string FileName
        {
            get { return this.fileName; }
            set
            {
                if (this.fileName != value)
                {
                    this.fileName = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Whether to enable the use of an html template. Evaluated when the
        /// filename is an html or pdf filename.
        /// </summary>
        public bool IsHtmlTemplateEnabled
        {
            get { return this.isHtmlTemplateEnabled; }
            set
            {
                if(this.isHtmlTemplateEnabled != value)
                {
                    this.isHtmlTemplateEnabled = value;
                    this.isDirty = true;
                }
            }
        }

        public string HtmlTemplate
        {
            get { return this.htmlTemplate; }
            set
            {
                if (this.htmlTemplate != value)
                {
                    this.htmlTemplate = value;
                    this.isDirty = true;
                }
            }
        }

        public SaveOptions SaveOptions
        {
            get { return this.saveOptions; }
            set
            {
                if (this.saveOptions != value)
                {
                    this.saveOptions = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the file should be encoded as unicode or ascii
        /// </summary>
        public bool Unicode
        {
            get { return this.unicode; }
            set
            {
                if(this.unicode != value)
                {
                    this.unicode = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Determines whether meta-data is enabled for this file action.
        /// </summary>
        public bool IsMetaDataEnabled
        {
            get
            {
                return this.isMetaDataEnabled;
            }
            set
            {
                if(this.isMetaDataEnabled != value)
                {
                    this.isMetaDataEnabled = value;
                    this.isDirty = true;
                }
            }
        }

        public override string GenerateNameFromValues()
        {
            if (!string.IsNullOrEmpty(this.fileName))
            {
                try
                {
                    // Example: C:\Export\{NAME}.html with Overwrite gives the overwrite label plus
                    // ": {NAME}.html", since Name drops the directory.
                    FileInfo fi = new FileInfo(this.fileName);
                    switch (this.saveOptions)
                    {
                        case SaveOptions.Append:
                            return Resources.ACTION_FILE_NAME_APPEND + ": " + fi.Name;
                        case SaveOptions.Backup:
                            return Resources.ACTION_FILE_NAME_BACKUP + ": " + fi.Name;
                        case SaveOptions.Overwrite:
                            return Resources.ACTION_FILE_NAME_OVERWRITE + ": " + fi.Name;
                        // Any value outside the three named options is labeled as overwrite.
                        default:
                            return Resources.ACTION_FILE_NAME_OVERWRITE + ": " + fi.Name;
                    }
                }
                catch(Exception)
                {
                }
            }

            // Reached for a null or empty path, or when FileInfo throws on a malformed one.
            return Resources.ACTION_FILE_NAME;
        }

        #endregion

        #region Serialization
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            int version = br.ReadByte();
            // The version byte follows the base class data; anything above 2 raises
            // VersionException rather than misreading the stream.
            if (version < VERSION_0 || version > VERSION_2)
            {
                throw new VersionException(this, version);
            }

            // Fields are read in exactly the order SerializeOut writes them; changing the order in
            // either method breaks every saved stream.
            fileName = br.ReadString();

            // Version 0 doesn't have the IsHtmlTemplateEnabled setting
            if(version > VERSION_0)
            {
                // Version 0 streams lack this flag, so for them the field is not assigned here and
                // keeps its current value.
                isHtmlTemplateEnabled = br.ReadBoolean();
            }

            htmlTemplate = br.ReadString();

            saveOptions = (SaveOptions)br.ReadByte();
            unicode = br.ReadBoolean();

            if(version > VERSION_1)
            {
                // This is a new feature, introduced in V2. Default to true.
                isMetaDataEnabled = br.ReadBoolean();
            }
            else
            {
                // Streams before version 2 get metadata switched on, matching SetDefaultValues.
                isMetaDataEnabled = true;
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            // Always writes the newest layout, so older streams are upgraded to version 2 on their
            // next save.
            bw.Write(VERSION_2);
            bw.Write(fileName);
            bw.Write(isHtmlTemplateEnabled);
            bw.Write(htmlTemplate);

            bw.Write((byte)saveOptions);
            bw.Write(unicode);
            bw.Write(isMetaDataEnabled);
        }

        #endregion 

        #region Validation

        /// <summary>
        /// Returns an error message for FileName or HtmlTemplate and null for valid values; any
        /// other property name always yields null.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == "FileName") return ValidateFileName();
                if (columnName == "HtmlTemplate") return ValidateHtmlTemplate();
                return null;
            }
        }

        public string ValidateFileName()
        {
            if (!this.IsFileNameValid())
            {
                return Resources.VALIDATION_ERROR_FILENAME;
            }
            return null;
        }

        public bool IsFileNameValid()
        {
            if (string.IsNullOrEmpty(this.fileName))
            {
                return false;
            }

            return true;
        }

        public string ValidateHtmlTemplate()
        {
            if (IsHtmlTemplateValid())
            {
                return null;
            }
            return Resources.ERROR_INVALID_PARAMETER;
        }

        public bool IsHtmlTemplateValid()
        {
            // A null or empty path skips the template check and returns true; IsFileNameValid
            // reports that case instead.
            if (!string.IsNullOrEmpty(this.fileName))
            {
                FileInfo fileInfo;
                try
                {
                    // A path FileInfo cannot parse makes the check return false rather than throw.
                    fileInfo = new FileInfo(this.FileName);
                }
                catch (Exception)
                {
                    return false;
                }

                // FileInfo may throw here on a malformed path; like the name builder, this
                // method catches it, and reports the path as invalid.
                if (fileInfo.Extension.Equals(".html", StringComparison.InvariantCultureIgnoreCase) ||
                    fileInfo.Extension.Equals(".htm", StringComparison.InvariantCultureIgnoreCase) ||
                    fileInfo.Extension.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Example: D:\out\report.PDF (extensions compare case-insensitively) with the
                    // template enabled and an empty htmlTemplate gives false; a .csv path gives
                    // true whatever the template settings.
                    return !this.isHtmlTemplateEnabled || !string.IsNullOrEmpty(this.htmlTemplate);
                }
            }
            return true;
        }

        /// <summary>
        /// Compares, is overriden bcs equals is overriden
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            FileActionModel file = obj as FileActionModel;
            if (file == null)
            {
                return false;
            }
            // Compares only fields declared in this class; base-class state does not take part in
            // equality.
            return this.fileName == file.fileName &&
            this.htmlTemplate == file.htmlTemplate &&
            this.unicode == file.unicode &&
            this.saveOptions == file.saveOptions &&
            this.isMetaDataEnabled == file.isMetaDataEnabled;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
