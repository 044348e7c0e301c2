/*
 * Holds the settings for an action that writes action data to a file: target path, HTML template,
 * save option and Unicode flag. Settings come from defaults, a copy, a binary stream read in the
 * same field order SerializeOut writes, or a legacy configuration object. Property setters raise
 * isDirty only on a real change, and SerializeOut clears isNew and isDirty once the settings are
 * written. Execute passes the settings and action data to FileExportFactory.Export and reports
 * through the observer when one is given; Test validates first and then runs Execute against a
 * test template.
 */
using System;
using System.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Actions.File
{
    [Serializable]
    public class FileCfg : BaseActionCfg
    {
        #region Constants
        /// <summary>
        /// Format version that SerializeOut writes first; the reader accepts only this value and
        /// rejects 0 and anything higher.
        /// </summary>
        const byte VERSION_1 = 1;
        #endregion

        #region Members

        string fileName;
        string htmlTemplate;
        bool unicode;
        SaveOptions saveOptions;
        #endregion

        #region Constructor

        /// <summary>
        /// Defaults go through the property setters, then isNew and isDirty are forced true, so the
        /// action counts as unsaved even if no default changed a field.
        /// </summary>
        public FileCfg(ActionCfg actionCfg)
            : base(actionCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="cfg"></param>
        /// <param name="copy"></param>
        public FileCfg(ActionCfg actionCfg, FileCfg cfg, bool copy)
            : base(actionCfg, cfg)
        {
            // Copies only the four file settings; everything else comes from the base copy
            // constructor with cfg.
            fileName = cfg.FileName;
            htmlTemplate = cfg.HtmlTemplate;
            saveOptions = cfg.SaveOptions;
            unicode = cfg.Unicode;
        }

        /// <summary>
        /// Deserialization Constructor
        /// </summary>
        /// <param name="br"></param>
        public FileCfg(ActionCfg actionCfg, BinaryReader br)
            : base(actionCfg)
        {
            // Reads in the exact order SerializeOut writes: version byte, file name, template,
            // save option as one byte, Unicode flag. Changing either side alone misreads every
            // field after the change.
            byte version = br.ReadByte();

            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("FileCfg: Invalid version");
            }

            fileName = br.ReadString();
            htmlTemplate = br.ReadString();
            saveOptions = (SaveOptions)br.ReadByte();
            unicode = (version >= VERSION_1) ? br.ReadBoolean() : true;
        }

        /// <summary>
        /// Load from legacy config.
        /// </summary>
        /// <param name="cfg"></param>
        public FileCfg(ActionCfg actionCfg, SM.Actions.File.FileCfg legacyCfg)
            : this(actionCfg)
        {
            // Runs after this(actionCfg), so the object is already new and dirty, and htmlTemplate
            // keeps its empty default; only these three legacy fields replace defaults.
            fileName = legacyCfg.FileName;
            saveOptions = legacyCfg.SaveOptions;
            unicode = legacyCfg.Unicode;
        }

        #endregion

        #region Methods

        public override void SetDefaultValues()
        {
            // Default path under the shared application data folder, with the text {NAME} kept
            // literally in the file name.
            FileName = FileSystemHelper.CommonApplicationDataPath + @"\Export\{NAME}.html";
            HtmlTemplate = String.Empty;
            SaveOptions = SaveOptions.OVERWRITE;
            Unicode = false;
        }
        public void SetDefaultPdfFileName()
        {
            // Unlike the CSV and TXT variants, this also resets template, save option and Unicode
            // to the same values SetDefaultValues uses.
            FileName = FileSystemHelper.CommonApplicationDataPath + @"\Export\{NAME}.pdf";
            HtmlTemplate = String.Empty;
            SaveOptions = SaveOptions.OVERWRITE;
            Unicode = false;
        }
        public void SetDefaultCsvFileName()
        {
            FileName = FileSystemHelper.CommonApplicationDataPath + @"\Export\{NAME}.csv";
        }
        public void SetDefaultTxtFileName()
        {
            FileName = FileSystemHelper.CommonApplicationDataPath + @"\Export\{NAME}.txt";
        }

        #endregion

        #region Properties

        public override ActionTypes Type
        {
            get { return ActionTypes.File; }
        }

        public override string DefaultName
        {
            get
            {
                // FileInfo can throw on a malformed path, and any such failure falls back to the
                // generic name. Example: a path ending in \Export\{NAME}.html gives "Save to
                // {NAME}.html".
                if (!String.IsNullOrEmpty(fileName))
                {
                    try
                    {
                        FileInfo fileInfo = new FileInfo(fileName);
                        return "Save to " + fileInfo.Name;
                    }
                    catch (Exception) { }
                }
                return "Save to File";
            }
        }

        public string FileName
        {
            get { return fileName; }
            set
            {
                // Marks the config dirty only when the value really changes, so assigning the
                // current value leaves a clean config clean.
                if (fileName != value)
                {
                    fileName = value;
                    isDirty = true;
                }
            }
        }

        public string HtmlTemplate
        {
            get { return htmlTemplate; }
            set
            {
                if (htmlTemplate != value)
                {
                    htmlTemplate = value;
                    isDirty = true;
                }
            }
        }

        public SaveOptions SaveOptions
        {
            get { return saveOptions; }
            set
            {
                if (saveOptions != value)
                {
                    saveOptions = value;
                    isDirty = true;
                }
            }
        }

        public bool Unicode
        {
            get { return unicode; }
            set
            {
                if (unicode != value)
                {
                    unicode = value;
                    isDirty = true;
                }
            }
        }

        #endregion

        #region BaseCfg Members

        public override void ValidateConfiguration()
        {
            // Only the file name is required; null and empty both fail, while an empty template is
            // accepted.
            if (String.IsNullOrEmpty(fileName))
            {
                throw new Exception("Please specify the output filename.");
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            // The write order must mirror the deserialization constructor's read order.
            bw.Write(VERSION_1);

            bw.Write(fileName);
            bw.Write(htmlTemplate);
            bw.Write((byte)saveOptions);
            bw.Write(unicode);

            isNew = false;
            isDirty = false;
        }

        #endregion

        #region Object Overrides

        public override bool Equals(object obj)
        {
            if (this == obj)
                return true;

            FileCfg org = obj as FileCfg;
            if (org == null) return false;

            // Equality looks only at the four file settings, comparing strings by value.
            if (fileName != org.fileName)
                return false;
            if (htmlTemplate != org.htmlTemplate)
                return false;
            if (saveOptions != org.saveOptions)
                return false;
            if (unicode != org.unicode)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Public Methods

        public override string Test()
        {
            // Fails before any output is written if no file name is set.
            ValidateConfiguration();

            ActionData actionData = new ActionData(actionCfg.Dats);
            actionData.ActionId = actionCfg.Id;
            actionData.Message = "File Output Test";
            actionData.ShortMessage = "File Output Test";

            // The test template path goes in as overrideData, and the null observer makes Execute
            // rethrow any export error straight to the caller.
            string templateFileName = String.Format(FileSystemHelper.HtmlTemplatePath + @"\test.html");
            
            Execute(actionData, templateFileName, null);

            // Reports the configured name, which may differ from the name Export returned.
            return String.Format("Wrote test message to {0}.", fileName);
        }

        public override void Execute(ActionData actionData, object overrideData, IStatus observer)
        {
            try
            {
                // Export returns the name it actually wrote to, and that name is what the success
                // message shows.
                string fileName2 = FileExportFactory.Export(fileName, unicode, saveOptions, actionData, overrideData, observer);
                if (observer != null)
                {
                    observer.Status(Priority.Notice, String.Format("Saved to {0}.  Action: {1}", fileName2, actionCfg.Name));
                }
            }
            catch (Exception e)
            {
                // With an observer the failure is reported and swallowed; without one it
                // propagates.
                if (observer != null)
                {
                    observer.Status(Priority.Error, String.Format("Failed to save to {0}.  Action: {1}  Error: {2}", fileName, actionCfg.Name, e.Message));
                }
                else
                    throw;
            }
        }

        #endregion
    }
}
