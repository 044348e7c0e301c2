/*
 * Keeps the user's application preferences in static fields and persists them through one instance
 * of this BaseDat subclass, which reads and writes a versioned binary layout. CreateInstance must
 * run first: it assigns the default folders and then builds the instance, and every setter
 * dereferences that instance to raise its dirty flag. Setters change a value only when the new one
 * differs. The folder properties also save at once, while the rest wait for a later Save.
 * SerializeIn accepts layouts 1 through 11 by gating each read on the stored version, and
 * SerializeOut always writes the version 11 layout and then clears the dirty flag.
 */
using System;
using System.IO;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;

using ServerManager.Lib.IO;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Views;
using ServerManager.Lib.Actions.Sound;

namespace ServerManager.Lib.Dat
{
    public class UserPreferencesDat : BaseDat
    {
        #region Fields
        /// <summary>
        /// The one object that carries BaseDat's dirty flag and Save for the static values. It
        /// stays null until CreateInstance runs, so any setter called earlier throws a
        /// NullReferenceException.
        /// </summary>
        protected static UserPreferencesDat instance;
        /// <summary>
        /// Only InitializeAndSave sets this in this class, and only callers reset it through IsNew,
        /// so it tells whether the preferences were just created rather than read.
        /// </summary>
        private bool isNew;
        
        private static bool autoClose;
        private static ushort autoRefresh;
        /// <summary>
        /// These initializers are the defaults for any field an older file does not contain,
        /// because SerializeIn leaves a field untouched when its version gate skips it. For
        /// example, a version 2 file never reads displaySyslogViewer, so it stays true.
        /// </summary>
        private static bool displayDashBoard                                                = true;
        private static bool displayServiceOutput                                            = true;
        private static bool displaySyslogViewer                                             = true;
        private static bool displaySnmpTrapViewer                                           = false;
        private static bool displayErrorReport                                              = false;
        /// <summary>
        /// The folder fields have no initializer. CreateInstance assigns them from the Default
        /// properties, and SerializeIn may then overwrite them.
        /// </summary>
        private static string openPath;
        private static string cbxPath;
        private static string evtPath;
        private static string zipPath;
        private static string signedPath;
        private static string txtPath;
        private static string htmlTemplatePath;
        private static string certificatePath;
        private static string soundPath;
        private static string saveLogAsPath;
        private static string csvPath;
        private static string configBakPath;
        private static string exportDatPath;


        /// <summary>
        /// Each enum preference is stored as one byte, so its underlying values must fit in a byte
        /// and keep their numbers for saved files to read back the same.
        /// </summary>
        private static FileTypes outputFileType                                             = FileTypes.HTML;
        private static SaveOptions outputSaveOption                                         = SaveOptions.OVERWRITE;
        private static bool outputUnicode;
        private static bool proxyWmiCalls;

        private static AutoAdvanceOptions autoAdvanceOption                                  = AutoAdvanceOptions.Ask;
        private static bool colorLogNames                                                   = true;
        private static bool promptForFilter                                                 = true;
        private static bool messagePreview                                                  = true;
        private static HexViews hexView                                                     = HexViews.Hexidecimal;
        private static ushort daysPerPage                                                   = 1;
        private static uint selectedEventLogFilterId;
        private static uint selectedSyslogFilterId;
        private static uint selectedTextLogFilterId;
        private static bool showInformation                                                 = true;
        private static bool showWarning                                                     = true;
        private static bool showError                                                       = true;
        private static bool showAuditSuccess                                                = true;
        private static bool showAuditFailure                                                = true;
        /// <summary>
        /// Fonts may be null. SerializeOut then writes an empty string, and ReadFont turns that
        /// back into null.
        /// </summary>
        private static Font eventLogFont;
        private static Font syslogFont;
        private static Font textLogFont;
        private static Font snmpTrapFont;

        /// <summary>
        /// LCID 1033 (English, United States) fixes how the font converter formats and parses
        /// numbers. A size such as 9.75 is therefore stored with a period whatever the user's
        /// regional settings, and it reads back the same on any machine.
        /// </summary>
        private static CultureInfo usCulture                                                = new CultureInfo(1033);

        private static bool promptForLMUpdate                                               = true;
        private static bool promptForDMUpdate                                               = true;
        private static bool promptForISMUpdate                                              = true;

        private static bool calculateSizeOnDisk;

        /// <summary>
        /// These are the layout versions used by SerializeIn's gates. VERSION_11 is the current
        /// one, returned by Version and written by SerializeOut. A new field needs three things: a
        /// new constant, a read gated on version greater than the previous one, and a write at the
        /// matching place in SerializeOut.
        /// </summary>
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;
        private const byte VERSION_3 = 3;
        private const byte VERSION_4 = 4;
        private const byte VERSION_5 = 5;
        private const byte VERSION_6 = 6;
        private const byte VERSION_7 = 7;
        private const byte VERSION_8 = 8;
        private const byte VERSION_9 = 9;
        private const byte VERSION_10 = 10;
        private const byte VERSION_11 = 11;
        #endregion

        #region Methods
        /// <summary>
        /// Assigns the default folders before constructing the instance, so any folder that
        /// SerializeIn does not read keeps its default. Calling this again replaces the instance
        /// and resets the folders.
        /// </summary>
        public static void CreateInstance()
        {
            openPath = DefaultOpenPath;
            cbxPath = DefaultCbxPath;
            evtPath = DefaultEvtPath;
            zipPath = DefaultZipPath;
            signedPath = DefaultSignedPath;
            txtPath = DefaultTxtPath;
            htmlTemplatePath = DefaultHtmlTemplatePath;
            certificatePath = DefaultCertificatePath;
            soundPath = DefaultSoundPath;
            saveLogAsPath = DefaultSaveLogAsPath;
            csvPath = DefaultCsvPath;
            configBakPath = DefaultConfigBakPath;
            exportDatPath = DefaultExportDatPath;

            instance = new UserPreferencesDat(null);
        }
        
        /// <summary>
        /// Private, so CreateInstance is the only way to build the object that Instance returns.
        /// </summary>
        private UserPreferencesDat(Dats dats) : base(dats, "userpreferences.dat", false, true) { }
        #endregion

        #region Properties
        /// <summary>
        /// Null until CreateInstance has run.
        /// </summary>
        public static UserPreferencesDat Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Must name the layout SerializeOut produces, because SerializeIn decides which fields a
        /// file holds by the version it carries.
        /// </summary>
        protected override byte Version
        {
            get { return VERSION_11; }
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.UserPreferencesDat; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Reads fields in the order SerializeOut writes them, skipping each one the stored version
        /// predates. Worked example for version 3: discard the leading byte and skip autoClose.
        /// Read autoRefresh, the dashboard, service-output and syslog flags, then the error-report
        /// flag (no SNMP flag) and nine folders. Skip the four later folders. Read the output
        /// bytes, proxyWmiCalls, and the view options with three fonts but no SNMP font. Read
        /// neither the update prompts nor calculateSizeOnDisk.
        /// </summary>
        protected override void SerializeIn(BinaryReader br)
        {
            // Files before version 7 start with one extra byte that this layout has no field for.
            // It is read and discarded so the later reads stay aligned.
            if (version < VERSION_7) { br.ReadByte(); }

            // autoClose exists only from version 8. A version 7 file has neither the leading byte
            // nor this flag, so reading goes straight to autoRefresh and autoClose keeps its
            // earlier value.
            if (version > VERSION_7) { autoClose = br.ReadBoolean(); }

            autoRefresh = br.ReadUInt16();
            displayDashBoard = br.ReadBoolean();
            displayServiceOutput = br.ReadBoolean();
            // Files at version 2 or below lack this whole block, so both viewer flags, the
            // error-report flag and all nine folders keep their defaults.
            if (version > VERSION_2)
            {
                displaySyslogViewer = br.ReadBoolean();
                // The SNMP trap flag exists from version 10 and sits between the syslog and
                // error-report flags, matching the order in SerializeOut.
                if (version > VERSION_9) { displaySnmpTrapViewer = br.ReadBoolean(); }
                displayErrorReport = br.ReadBoolean();

                openPath = br.ReadString();
                cbxPath = br.ReadString();
                evtPath = br.ReadString();
                zipPath = br.ReadString();
                signedPath = br.ReadString();
                txtPath = br.ReadString();
                htmlTemplatePath = br.ReadString();
                certificatePath = br.ReadString();
                soundPath = br.ReadString();
            }

            // Each later folder has its own gate: saveLogAsPath from version 4, csvPath from 5,
            // configBakPath from 6 and exportDatPath from 9.
            if (version > VERSION_3)
            {
                saveLogAsPath = br.ReadString();
            }

            if (version > VERSION_4)
            {
                csvPath = br.ReadString();
            }

            if (version > VERSION_5)
            {
                configBakPath = br.ReadString();
            }

            if (version > VERSION_8)
            {
                exportDatPath = br.ReadString();
            }

            // The bytes are cast straight to the enum types without a range check. A byte outside
            // the defined members gives an enum value with no name.
            outputFileType = (FileTypes)br.ReadByte();
            outputSaveOption = (SaveOptions)br.ReadByte();
            outputUnicode = br.ReadBoolean();

            // proxyWmiCalls exists from version 2, so version 1 files leave it false.
            if (version > VERSION_1)
            {
                proxyWmiCalls = br.ReadBoolean();
            }

            // Log-view options, selected filter ids and the event-level toggles exist from version
            // 3. Older files leave them at their initializers.
            if (version > VERSION_2)
            {
                autoAdvanceOption = (AutoAdvanceOptions)br.ReadByte();
                colorLogNames = br.ReadBoolean();
                promptForFilter = br.ReadBoolean();
                messagePreview = br.ReadBoolean();
                hexView = (HexViews)br.ReadByte();
                daysPerPage = br.ReadUInt16();
                selectedEventLogFilterId = br.ReadUInt32();
                selectedSyslogFilterId = br.ReadUInt32();
                selectedTextLogFilterId = br.ReadUInt32();
                showInformation = br.ReadBoolean();
                showWarning = br.ReadBoolean();
                showError = br.ReadBoolean();
                showAuditSuccess = br.ReadBoolean();
                showAuditFailure = br.ReadBoolean();

                // Each font is one string read by ReadFont, which yields null for an empty or
                // unparsable string instead of failing the load.
                eventLogFont = ReadFont(br);
                syslogFont = ReadFont(br);
                textLogFont = ReadFont(br);

                // The SNMP trap font follows the other three only from version 10, mirroring the
                // fourth font written by SerializeOut.
                if (version > VERSION_9) { snmpTrapFont = ReadFont(br); }
            }

            // The three update prompts exist from version 7, so earlier files keep them true.
            if (version > VERSION_6)
            {
                promptForLMUpdate = br.ReadBoolean();
                promptForDMUpdate = br.ReadBoolean();
                promptForISMUpdate = br.ReadBoolean();
            }

            // calculateSizeOnDisk is the only field version 11 added, so version 10 files leave it
            // false.
            if (version > VERSION_10)
            {
                calculateSizeOnDisk = br.ReadBoolean();
            }
        }

        /// <summary>
        /// Always writes the full version 11 layout, with no leading byte and autoClose first. The
        /// order here must be exactly the path SerializeIn follows when version is above 10.
        /// Adding, moving or removing a write without the matching gated read misaligns every later
        /// field.
        /// </summary>
        protected override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(autoClose);
            bw.Write(autoRefresh);
            bw.Write(displayDashBoard);
            bw.Write(displayServiceOutput);
            bw.Write(displaySyslogViewer);
            bw.Write(displaySnmpTrapViewer);
            bw.Write(displayErrorReport);

            // The thirteen folders follow the sequence SerializeIn reads across its gates: the
            // nine of the version 3 block, then saveLogAsPath, csvPath, configBakPath and
            // exportDatPath.
            bw.WriteString(openPath);
            bw.WriteString(cbxPath);
            bw.WriteString(evtPath);
            bw.WriteString(zipPath);
            bw.WriteString(signedPath);
            bw.WriteString(txtPath);
            bw.WriteString(htmlTemplatePath);
            bw.WriteString(certificatePath);
            bw.WriteString(soundPath);

            bw.WriteString(saveLogAsPath);

            bw.WriteString(csvPath);
            bw.WriteString(configBakPath);
            bw.WriteString(exportDatPath);

            // Enums are narrowed to one byte each, matching the ReadByte casts in SerializeIn.
            bw.Write((byte)outputFileType);
            bw.Write((byte)outputSaveOption);
            bw.Write(outputUnicode);
            bw.Write(proxyWmiCalls);

            bw.Write((byte)autoAdvanceOption);
            bw.Write(colorLogNames);
            bw.Write(promptForFilter);
            bw.Write(messagePreview);
            bw.Write((byte)hexView);
            bw.Write(daysPerPage);
            bw.Write(selectedEventLogFilterId);
            bw.Write(selectedSyslogFilterId);
            bw.Write(selectedTextLogFilterId);
            bw.Write(showInformation);
            bw.Write(showWarning);
            bw.Write(showError);
            bw.Write(showAuditSuccess);
            bw.Write(showAuditFailure);

            // One converter serves all four fonts. Formatting with usCulture keeps the text
            // parseable by ReadFont, which uses the same culture.
            TypeConverter fc = TypeDescriptor.GetConverter(typeof(Font));

            // A null font still fills its slot with an empty string, so the reader always finds
            // four font strings and ReadFont maps the empty one back to null.
            if (eventLogFont != null) { bw.WriteString(fc.ConvertToString(null, usCulture, eventLogFont)); }
            else { bw.Write(string.Empty); }

            if (syslogFont != null) { bw.WriteString(fc.ConvertToString(null, usCulture, syslogFont)); }
            else { bw.Write(string.Empty); }

            if (textLogFont != null) { bw.WriteString(fc.ConvertToString(null, usCulture, textLogFont)); }
            else { bw.Write(string.Empty); }

            if (snmpTrapFont != null) { bw.WriteString(fc.ConvertToString(null, usCulture, snmpTrapFont)); }
            else { bw.Write(string.Empty); }

            // The update prompts and calculateSizeOnDisk close the layout, matching the last two
            // gated blocks of SerializeIn.
            bw.Write(promptForLMUpdate);
            bw.Write(promptForDMUpdate);
            bw.Write(promptForISMUpdate);

            bw.Write(calculateSizeOnDisk);

            // Clearing the flag here means a completed write leaves nothing pending. The setters
            // raise it again on the next real change.
            isDirty = false;
        }

        /// <summary>
        /// Marks the preferences as new and dirty, then calls Save with the values held now: the
        /// initializers and the folders set by CreateInstance.
        /// </summary>
        protected override void InitializeAndSave()
        {
            isNew = true;
            isDirty = true;
            Save();
        }
        #endregion

        #region Properties
        public bool IsNew
        {
            get { return isNew; }
            set { isNew = value; }
        }

        /// <summary>
        /// Like every setter below that is not a folder, this one only raises isDirty. The value
        /// reaches disk when something later calls Save.
        /// </summary>
        public static bool AutoClose
        {
            get { return autoClose; }
            set
            {
                if (autoClose != value)
                {
                    autoClose = value;
                    instance.isDirty = true;
                }
            }
        }

        public static ushort AutoRefresh
        {
            get { return autoRefresh; }
            set
            {
                if (autoRefresh != value)
                {
                    autoRefresh = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool DisplayDashBoard
        {
            get { return displayDashBoard; }
            set
            {
                if (displayDashBoard != value)
                {
                    displayDashBoard = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool DisplayServiceOutput
        {
            get { return displayServiceOutput; }
            set
            {
                if (displayServiceOutput != value)
                {
                    displayServiceOutput = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool DisplaySyslogViewer
        {
            get { return displaySyslogViewer; }
            set
            {
                if (displaySyslogViewer != value)
                {
                    displaySyslogViewer = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool DisplaySnmpTrapViewer
        {
            get { return displaySnmpTrapViewer; }
            set
            {
                if (displaySnmpTrapViewer != value)
                {
                    displaySnmpTrapViewer = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool DisplayErrorReport
        {
            get { return displayErrorReport; }
            set
            {
                if (displayErrorReport != value)
                {
                    displayErrorReport = value;
                    instance.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Folder setters save right after a change. SerializeOut writes every field, so this Save
        /// also persists any other pending changes.
        /// </summary>
        public static string OpenPath
        {
            get { return openPath; }
            set
            {
                // String != is ordinal and case-sensitive, so changing only the case of a folder
                // counts as a change and triggers a save.
                if (openPath != value)
                {
                    openPath = value;
                    instance.isDirty = true;
                    instance.Save();
                }
            }
        }

        public static string SaveLogAsPath
        {
            get { return saveLogAsPath; }
            set
            {
                if (saveLogAsPath != value)
                {
                    saveLogAsPath = value;
                    instance.isDirty = true;
                    instance.Save();
                }
            }
        }

        public static string CbxPath
        {
            get { return cbxPath; }
            set
            {
                if (cbxPath != value)
                {
                    cbxPath = value;
                    instance.isDirty = true;
                    instance.Save();
                }
            }
        }

        public static string EvtPath
        {
            get { return evtPath; }
            set
            {
                if (evtPath != value)
                {
                    evtPath = value;
                    instance.isDirty = true;
                    instance.Save();
                }
            }
        }

        public static string CertificatePath
        {
            get { return certificatePath; }
            set
            {
                if (certificatePath != value)
                {
                    certificatePath = value;
                    instance.isDirty = true;
                    instance.Save();
                }
            }
        }

        public static string CsvPath
        {
            get { return csvPath; }
            set
            {
                if (csvPath != value)
                {
                    csvPath = value;
                    instance.isDirty = true;
                    instance.Save();
                }
            }
        }

        public static string ConfigBakPath
        {
            get { return configBakPath; }
            set
            {
                if (configBakPath != value)
                {
                    configBakPath = value;
                    instance.isDirty = true;
                    instance.Save();
                }
            }
        }

        public static string SignedPath
        {
            get { return signedPath; }
            set
            {
                if (signedPath != value)
                {
                    signedPath = value;
                    instance.isDirty = true;
                    instance.Save();
                }
            }
        }

        public static string TxtPath
        {
            get { return txtPath; }
            set
            {
                if (txtPath != value)
                {
                    txtPath = value;
                    instance.isDirty = true;
                    instance.Save();
                }
            }
        }

        public static string ZipPath
        {
            get { return zipPath; }
            set
            {
                if (zipPath != value)
                {
                    zipPath = value;
                    instance.isDirty = true;
                    instance.Save();
                }
            }
        }

        public static string HtmlTemplatePath
        {
            get { return htmlTemplatePath; }
            set
            {
                if (htmlTemplatePath != value)
                {
                    htmlTemplatePath = value;
                    instance.isDirty = true;
                    instance.Save();
                }
            }
        }

        public static string SoundPath
        {
            get { return soundPath; }
            set
            {
                if (soundPath != value)
                {
                    soundPath = value;
                    instance.isDirty = true;
                    instance.Save();
                }
            }
        }

        public static string ExportDatPath
        {
            get { return exportDatPath; }
            set
            {
                if (exportDatPath != value)
                {
                    exportDatPath = value;
                    instance.isDirty = true;
                    instance.Save();
                }
            }
        }

        public static FileTypes OutputFileType
        {
            get { return outputFileType; }
            set
            {
                if (outputFileType != value)
                {
                    outputFileType = value;
                    instance.isDirty = true;
                }
            }
        }

        public static SaveOptions OutputSaveOption
        {
            get { return outputSaveOption; }
            set
            {
                if (outputSaveOption != value)
                {
                    outputSaveOption = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool OutputUnicode
        {
            get { return outputUnicode; }
            set
            {
                if (outputUnicode != value)
                {
                    outputUnicode = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool ProxyWmiCalls
        {
            get { return proxyWmiCalls; }
            set
            {
                if (proxyWmiCalls != value)
                {
                    proxyWmiCalls = value;
                    instance.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Read-only. Changes go through SetAutoAdvanceOption, which lets the caller decide whether
        /// to save at once.
        /// </summary>
        public static AutoAdvanceOptions AutoAdvanceOption
        {
            get { return autoAdvanceOption; }
        }

        /// <summary>
        /// When save is false, the new value only raises isDirty and waits for a later Save. An
        /// unchanged value does neither, whatever save says.
        /// </summary>
        public static void SetAutoAdvanceOption(AutoAdvanceOptions val, bool save)
        {
            if (autoAdvanceOption != val)
            {
                autoAdvanceOption = val;
                instance.isDirty = true;

                if (save) { instance.Save(); }
            }
        }

        public static bool ColorLogNames
        {
            get { return colorLogNames; }
            set
            {
                if (colorLogNames != value)
                {
                    colorLogNames = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool PromptForFilter
        {
            get { return promptForFilter; }
            set
            {
                if (promptForFilter != value)
                {
                    promptForFilter = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool MessagePreview
        {
            get { return messagePreview; }
            set
            {
                if (messagePreview != value)
                {
                    messagePreview = value;
                    instance.isDirty = true;
                }
            }
        }

        public static HexViews HexView
        {
            get { return hexView; }
            set
            {
                if (hexView != value)
                {
                    hexView = value;
                    instance.isDirty = true;
                }
            }
        }

        public static ushort DaysPerPage
        {
            get { return daysPerPage; }
            set
            {
                if (daysPerPage != value)
                {
                    daysPerPage = value;
                    instance.isDirty = true;
                }
            }
        }

        public static uint SelectedEventLogFilterId
        {
            get { return selectedEventLogFilterId; }
            set
            {
                if (selectedEventLogFilterId != value)
                {
                    selectedEventLogFilterId = value;
                    instance.isDirty = true;
                }
            }
        }

        public static uint SelectedSyslogFilterId
        {
            get { return selectedSyslogFilterId; }
            set
            {
                if (selectedSyslogFilterId != value)
                {
                    selectedSyslogFilterId = value;
                    instance.isDirty = true;
                }
            }
        }

        public static uint SelectedTextLogFilterId
        {
            get { return selectedTextLogFilterId; }
            set
            {
                if (selectedTextLogFilterId != value)
                {
                    selectedTextLogFilterId = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool ShowInformation
        {
            get { return showInformation; }
            set
            {
                if (showInformation != value)
                {
                    showInformation = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool ShowWarning
        {
            get { return showWarning; }
            set
            {
                if (showWarning != value)
                {
                    showWarning = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool ShowError
        {
            get { return showError; }
            set
            {
                if (showError != value)
                {
                    showError = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool ShowAuditSuccess
        {
            get { return showAuditSuccess; }
            set
            {
                if (showAuditSuccess != value)
                {
                    showAuditSuccess = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool ShowAuditFailure
        {
            get { return showAuditFailure; }
            set
            {
                if (showAuditFailure != value)
                {
                    showAuditFailure = value;
                    instance.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Font does not overload !=, so this compares references. Assigning a new Font equal to
        /// the current one still raises isDirty.
        /// </summary>
        public static Font EventLogFont
        {
            get { return eventLogFont; }
            set
            {
                if (eventLogFont != value)
                {
                    eventLogFont = value;
                    instance.isDirty = true;
                }
            }
        }

        public static Font SyslogFont
        {
            get { return syslogFont; }
            set
            {
                if (syslogFont != value)
                {
                    syslogFont = value;
                    instance.isDirty = true;
                }
            }
        }

        public static Font TextLogFont
        {
            get { return textLogFont; }
            set
            {
                if (textLogFont != value)
                {
                    textLogFont = value;
                    instance.isDirty = true;
                }
            }
        }

        public static Font SnmpTrapFont
        {
            get { return snmpTrapFont; }
            set
            {
                if (snmpTrapFont != value)
                {
                    snmpTrapFont = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool PromptForLMUpdate
        {
            get { return promptForLMUpdate; }
            set
            {
                if (promptForLMUpdate != value)
                {
                    promptForLMUpdate = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool PromptForDMUpdate
        {
            get { return promptForDMUpdate; }
            set
            {
                if (promptForDMUpdate != value)
                {
                    promptForDMUpdate = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool PromptForISMUpdate
        {
            get { return promptForISMUpdate; }
            set
            {
                if (promptForISMUpdate != value)
                {
                    promptForISMUpdate = value;
                    instance.isDirty = true;
                }
            }
        }

        public static bool CalculateSizeOnDisk
        {
            get { return calculateSizeOnDisk; }
            set
            {
                if (calculateSizeOnDisk != value)
                {
                    calculateSizeOnDisk = value;
                    instance.isDirty = true;
                }
            }
        }

        /// <summary>
        /// These template paths are built from FileSystemHelper.HtmlTemplatePath rather than the stored
        /// htmlTemplatePath, so they do not follow the user's saved folder.
        /// </summary>
        public static string SaveEventLogViewAsHtmlTemplate
        {
            get { return FileSystemHelper.HtmlTemplatePath + "\\event-log-view.html"; }
        }

        public static string SaveEventLogViewHideDuplicatesAsHtmlTemplate
        {
            get { return FileSystemHelper.HtmlTemplatePath + "\\event-log-hide-duplicates-view.html"; }
        }

        public static string SaveSyslogViewAsHtmlTemplate
        {
            get { return FileSystemHelper.HtmlTemplatePath + "\\syslog-view.html"; }
        }

        public static string SaveSyslogViewHideDuplicatesAsHtmlTemplate
        {
            get { return FileSystemHelper.HtmlTemplatePath + "\\syslog-hide-duplicates-view.html"; }
        }

        public static string SaveTextLogViewAsHtmlTemplate
        {
            get { return FileSystemHelper.HtmlTemplatePath + "\\text-log-view.html"; }
        }

        public static string SaveTextLogViewHideDuplicatesAsHtmlTemplate
        {
            get { return FileSystemHelper.HtmlTemplatePath + "\\text-log-hide-duplicates-view.html"; }
        }

        public static string SaveEventLogAsHtmlTemplate
        {
            get { return FileSystemHelper.HtmlTemplatePath + "\\event-log.html"; }
        }

        public static string SaveSyslogAsHtmlTemplate
        {
            get { return FileSystemHelper.HtmlTemplatePath + "\\syslog.html"; }
        }

        public static string SaveTextLogAsHtmlTemplate
        {
            get { return FileSystemHelper.HtmlTemplatePath + "\\text-log.html"; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// These defaults are read by CreateInstance. As properties, each call asks
        /// FileSystemHelper or SoundCfg afresh.
        /// </summary>
        private static string DefaultOpenPath
        {
            get { return FileSystemHelper.MyDocumentsPath; }
        }

        private static string DefaultCbxPath
        {
            get { return FileSystemHelper.DefaultBackupDirectory; }
        }

        private static string DefaultEvtPath
        {
            get { return FileSystemHelper.DefaultBackupDirectory; }
        }

        private static string DefaultZipPath
        {
            get { return FileSystemHelper.DefaultBackupDirectory; }
        }

        private static string DefaultSignedPath
        {
            get { return FileSystemHelper.DefaultBackupDirectory; }
        }

        private static string DefaultTxtPath
        {
            get { return FileSystemHelper.CommonApplicationDataPath; }
        }

        private static string DefaultHtmlTemplatePath
        {
            get { return FileSystemHelper.CustomHtmlTemplatePath; }
        }

        private static string DefaultCertificatePath
        {
            get { return FileSystemHelper.MyDocumentsPath; }
        }

        /// <summary>
        /// The sound folder default comes from SoundCfg rather than FileSystemHelper.
        /// </summary>
        private static string DefaultSoundPath
        {
            get { return SoundCfg.SoundDataPath; }
        }

        private static string DefaultSaveLogAsPath
        {
            // Unlike the other defaults, this is a pattern rather than a folder. The braces mark
            // HOST, LOG, DATE and TIME tokens and there is no extension, so saveLogAsPath may hold
            // such a pattern.
            get { return FileSystemHelper.MyDocumentsPath + "\\{HOST}\\{LOG}_{DATE}__{TIME}"; }
        }

        private static string DefaultCsvPath
        {
            get { return FileSystemHelper.MyDocumentsPath; }
        }

        private static string DefaultConfigBakPath
        {
            get { return FileSystemHelper.DefaultBackupDirectory; }
        }

        private static string DefaultExportDatPath
        {
            get { return FileSystemHelper.DefaultBackupDirectory; }
        }

        /// <summary>
        /// Reads one font slot and never throws. An empty string gives null, and any exception from
        /// reading or converting is swallowed and also gives null, so a bad entry loses only that
        /// font. If the string was read but failed to convert, the stream is already past it and
        /// the following reads stay aligned.
        /// </summary>
        private static Font ReadFont(BinaryReader br)
        {
            try
            {
                string sFont = br.ReadString();

                if (!string.IsNullOrEmpty(sFont))
                {
                    // Parses with usCulture, the culture SerializeOut formats with.
                    return (Font)TypeDescriptor.GetConverter(typeof(Font))
                        .ConvertFromString(null, usCulture, sFont);
                }
            }
            catch (Exception) { }

            return null;
        }
        #endregion
    }
}
