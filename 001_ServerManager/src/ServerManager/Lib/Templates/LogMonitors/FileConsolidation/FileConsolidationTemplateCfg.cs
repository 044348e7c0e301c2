/*
 * Holds the settings of a file consolidation monitor template: which files to collect (include and
 * exclusion masks, recursion), which Windows services and processes to control, where and how to
 * write the output (file name tag, move, compress, single zip, encrypt, sign), and how many days
 * to keep files at source and target. An instance is made in one of three ways: new with defaults,
 * copied from another instance, or read from a BinaryReader. SerializeOut writes the version 5
 * layout that the reading constructor parses field by field. Every setter and list mutator raises
 * isDirty and SerializeOut clears it. The remaining overrides are factories that hand out the
 * monitor, state, result, views and summary table for this template type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates.DiskMonitors;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Templates.LogMonitors.FileConsolidation
{
    using FileConsolidation = ServerManager.Lib.Monitors.LogMonitors.FileConsolidation;

    /// <summary>
    /// Marked Serializable, but persistence in this class goes through the explicit BinaryReader
    /// constructor and SerializeOut pair, which must be kept in the same field order.
    /// </summary>
    [Serializable]
    public class FileConsolidationTemplateCfg : BaseDirectoryMonitorTemplateCfg, IFileSystemMaskCfg
    {
        #region Constants
        /// <summary>
        /// Used both as the default for new templates and as the value given to timeout when a
        /// stream older than version 3 carries none.
        /// </summary>
        private const UInt16 DEFAULT_TIMEOUT = 120;
        /// <summary>
        /// Stream layout versions read by the BinaryReader constructor: version 2 added counted
        /// service and process lists, version 3 added kill and timeout, version 4 added
        /// singleZipFile, and version 5 added recurse. SerializeOut always writes VERSION_5.
        /// </summary>
        private const Byte VERSION_1 = 1;
        private const Byte VERSION_2 = 2;
        private const Byte VERSION_3 = 3;
        private const Byte VERSION_4 = 4;
        private const Byte VERSION_5 = 5;
        #endregion

        #region Serializable Fields
        /// <summary>
        /// Both mask lists are capped at 255 entries, because SerializeOut writes their counts as a
        /// single byte.
        /// </summary>
        private List<string> masks = new List<string>();
        private List<string> exclusionMasks = new List<string>();
        /// <summary>
        /// Service items are written and read only while this flag is true, so items kept while it
        /// is false are not saved.
        /// </summary>
        private Boolean controlService;
        private List<ServiceItem> serviceItems = new List<ServiceItem>();
        /// <summary>
        /// Same rule as controlService: process items are only written to the stream while this is
        /// true.
        /// </summary>
        private Boolean controlProcess;
        private List<ProcessItem> processItems = new List<ProcessItem>();
        private String outputDirectory;
        private String fileNameTag;
        private Boolean move;
        private Boolean compress;
        private Boolean encrypt;
        /// <summary>
        /// Written only when encrypt is true. Reading a template saved with encrypt off yields
        /// String.Empty here.
        /// </summary>
        private String encryptKey;
        private Boolean sign;
        /// <summary>
        /// Certificate and its password are written only when sign is true, and read back as
        /// String.Empty otherwise.
        /// </summary>
        private String signCertificate;
        private String signCertificatePassword;
        private Boolean sourceDeleteFiles;
        private UInt16 sourceMaxDays;
        private Boolean targetDeleteFiles;
        private UInt16 targetMaxDays;
        private Boolean kill;
        /// <summary>
        /// Stored as UInt16, so it ranges from 0 to 65535. Streams older than version 3 fall back
        /// to DEFAULT_TIMEOUT.
        /// </summary>
        private UInt16 timeout;
        /// <summary>
        /// Present in the stream only from version 4 on. Older streams leave it false.
        /// </summary>
        private Boolean singleZipFile;
        /// <summary>
        /// Present in the stream only from version 5 on. Older streams leave it false.
        /// </summary>
        private Boolean recurse;

        /// <summary>
        /// One service entry, identified by Key and Name. It has its own version byte, so its
        /// layout can change apart from the template's layout.
        /// </summary>
        [Serializable]
        public class ServiceItem
        {
            #region Constants
            private const Byte VERSION_1 = 1;
            #endregion

            #region Serializable Fields
            public String Key;
            public String Name;
            #endregion

            #region Constructor
            public ServiceItem() { }

            /// <summary>
            /// Stores the given values as they are. Neither may be null if the item is later
            /// written, because BinaryWriter.Write(string) throws on null.
            /// </summary>
            public ServiceItem(String key, String name)
            {
                this.Key = key;
                this.Name = name;
            }

            /// <summary>
            /// Copy constructor used by the template copy constructor, so that the two templates
            /// never share ServiceItem instances.
            /// </summary>
            public ServiceItem(ServiceItem item)
            {
                this.Key = item.Key;
                this.Name = item.Name;
            }

            /// <summary>
            /// Accepts only version 1. A version byte of 0 or above 1 throws before any string is
            /// read, which leaves the reader positioned just after the version byte.
            /// </summary>
            public ServiceItem(BinaryReader br)
            {
                Byte version = br.ReadByte();
                if (version > VERSION_1 || version == 0)
                {
                    throw new Exception("FileConsolidation.ServiceItem: Invalid version");
                }

                this.Key = br.ReadString();
                this.Name = br.ReadString();
            }
            #endregion

            #region Public Methods
            /// <summary>
            /// Writes the version byte, then Key, then Name. This is the order the BinaryReader
            /// constructor reads them in.
            /// </summary>
            public void SerializeOut(BinaryWriter bw)
            {
                bw.Write(VERSION_1);
                bw.Write(this.Key);
                bw.Write(this.Name);
            }

            /// <summary>
            /// Two items are equal when Key and Name both match with ordinal string comparison.
            /// AddServiceItem uses this to skip duplicates, and List.Contains and List.Remove in
            /// RemoveServiceItem use it to find the entry.
            /// </summary>
            public override bool Equals(Object obj)
            {
                if (Object.ReferenceEquals(this, obj))
                {
                    return true;
                }

                ServiceItem cfg = obj as ServiceItem;
                if (cfg == null)
                {
                    return false;
                }

                if (this.Key != cfg.Key) { return false; }
                if (this.Name != cfg.Name) { return false; }

                return true;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            #endregion
        }

        /// <summary>
        /// One process to control, given by its executable path and argument string, with its own
        /// version byte like ServiceItem.
        /// </summary>
        [Serializable]
        public class ProcessItem
        {
            #region Constants
            private const Byte VERSION_1 = 1;
            #endregion

            #region Serializable Fields
            public String FullPath;
            public String Args;
            #endregion

            #region Constructor
            public ProcessItem() { }

            /// <summary>
            /// Copy constructor, so that a copied template gets its own ProcessItem instances.
            /// </summary>
            public ProcessItem(ProcessItem item)
            {
                this.FullPath = item.FullPath;
                this.Args = item.Args;
            }


            /// <summary>
            /// Accepts only version 1. A version byte of 0 or above 1 throws.
            /// </summary>
            public ProcessItem(BinaryReader br)
            {
                Byte version = br.ReadByte();
                if (version > VERSION_1 || version == 0)
                {
                    throw new Exception("FileConsolidation.ProcessItem: Invalid version");
                }

                this.FullPath = br.ReadString();
                this.Args = br.ReadString();
            }
            #endregion

            #region Public Methods
            /// <summary>
            /// Writes the version byte, then FullPath, then Args. Both must be non-null, because
            /// BinaryWriter.Write(string) throws on null.
            /// </summary>
            public void SerializeOut(BinaryWriter bw)
            {
                bw.Write(VERSION_1);
                bw.Write(this.FullPath);
                bw.Write(this.Args);
            }

            /// <summary>
            /// Equal when FullPath and Args both match. AddProcessItem relies on this to ignore
            /// duplicates, and RemoveProcessItem relies on it through List.Contains and
            /// List.Remove.
            /// </summary>
            public override bool Equals(Object obj)
            {
                if (Object.ReferenceEquals(this, obj))
                {
                    return true;
                }

                ProcessItem cfg = obj as ProcessItem;
                if (cfg == null)
                {
                    return false;
                }

                if (this.FullPath != cfg.FullPath) { return false; }
                if (this.Args != cfg.Args) { return false; }

                return true;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            #endregion
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Builds a new template. Defaults are applied through the property setters, and then isNew
        /// and isDirty mark it as not yet saved.
        /// </summary>
        public FileConsolidationTemplateCfg(
            TemplateCfg templateCfg) :
            base(templateCfg)
        {
            //
            // Set default values
            //
            this.SetDefaultValues();

            //
            // Set internal state
            //
            this.isNew = true;
            // Set explicitly so that the new template counts as unsaved even if the defaults
            // changed no value.
            this.isDirty = true;
        }

        /// <summary>
        /// Copies another template's settings. The mask lists are new lists, and every service and
        /// process item is cloned, so later edits to either template do not reach the other.
        /// </summary>
        public FileConsolidationTemplateCfg(
            TemplateCfg templateCfg,
            FileConsolidationTemplateCfg cfg) :
            base(templateCfg, cfg)
        {
            // ToList creates a separate list. The strings themselves are shared, which is harmless
            // because strings are immutable.
            this.masks = cfg.Masks.ToList();
            this.exclusionMasks = cfg.ExclusionMasks.ToList();
            this.controlService = cfg.ControlService;
            foreach (ServiceItem item in cfg.ServiceItems)
            {
                this.serviceItems.Add(new ServiceItem(item));
            }
            this.controlProcess = cfg.ControlProcess;
            foreach (ProcessItem item in cfg.ProcessItems)
            {
                this.processItems.Add(new ProcessItem(item));
            }
            this.outputDirectory = cfg.OutputDirectory;
            this.fileNameTag = cfg.FileNameTag;
            this.move = cfg.Move;
            this.compress = cfg.Compress;
            this.singleZipFile = cfg.singleZipFile;
            this.encrypt = cfg.Encrypt;
            this.encryptKey = cfg.EncryptKey;
            this.sign = cfg.Sign;
            this.signCertificate = cfg.SignCertificate;
            this.signCertificatePassword = cfg.SignCertificatePassword;
            this.sourceDeleteFiles = cfg.SourceDeleteFiles;
            this.sourceMaxDays = cfg.SourceMaxDays;
            this.targetDeleteFiles = cfg.TargetDeleteFiles;
            this.targetMaxDays = cfg.TargetMaxDays;
            this.kill = cfg.Kill;
            this.timeout = cfg.Timeout;
            this.recurse = cfg.recurse;
            return;
        }

        /// <summary>
        /// Reads the base part first, then this class's block in the exact order that SerializeOut
        /// writes it. Fields that the stream version lacks keep their CLR defaults, except timeout,
        /// which gets DEFAULT_TIMEOUT.
        /// </summary>
        public FileConsolidationTemplateCfg(
            TemplateCfg templateCfg,
            BinaryReader br) :
            base(templateCfg, br)
        {
            Byte version = br.ReadByte();
            // Only versions 1 through 5 are understood. Version 0 or anything above 5 throws.
            if (version > VERSION_5 || version == 0)
            {
                throw new Exception("FileConsolidationCfg: Invalid version");
            }

            // Counts are single bytes. For example, a byte of 3 is followed by three
            // length-prefixed mask strings.
            Byte count = br.ReadByte();
            for (Int32 i = 0; i < count; i++)
            {
                this.masks.Add(br.ReadString());
            }

            count = br.ReadByte();
            for (Int32 i = 0; i < count; i++)
            {
                this.exclusionMasks.Add(br.ReadString());
            }

            this.controlService = br.ReadBoolean();
            if (this.controlService == true)
            {
                // Version 1 stored exactly one service inline as two strings, with no count and no
                // item version byte. It is turned into a one-element list here.
                if (version == VERSION_1)
                {
                    ServiceItem item = new ServiceItem();
                    item.Key = br.ReadString();
                    item.Name = br.ReadString();
                    this.serviceItems.Add(item);
                }
                else
                {
                    // From version 2 on, a count byte is followed by that many ServiceItem
                    // records, each with its own version byte.
                    count = br.ReadByte();
                    for (Int32 i = 0; i < count; i++)
                    {
                        this.serviceItems.Add(new ServiceItem(br));
                    }
                }
            }

            this.controlProcess = br.ReadBoolean();
            if (this.controlProcess == true)
            {
                // Same version 1 inline layout as for services: one path string and one argument
                // string.
                if (version == VERSION_1)
                {
                    ProcessItem item = new ProcessItem();
                    item.FullPath = br.ReadString();
                    item.Args = br.ReadString();
                    this.processItems.Add(item);
                }
                else
                {
                    count = br.ReadByte();
                    for (Int32 i = 0; i < count; i++)
                    {
                        this.processItems.Add(new ProcessItem(br));
                    }
                }
            }

            this.outputDirectory = br.ReadString();
            this.fileNameTag = br.ReadString();
            this.move = br.ReadBoolean();
            this.compress = br.ReadBoolean();
            // The singleZipFile flag sits between compress and encrypt only in version 4 and later
            // streams. Reading it for older versions would shift every following field.
            if (version > VERSION_3)
            {
                this.singleZipFile = br.ReadBoolean();
            }
            this.encrypt = br.ReadBoolean();
            if (this.encrypt == true)
            {
                this.encryptKey = br.ReadString();
            }
            else
            {
                // The key is absent from the stream when encryption is off, so it is set to empty
                // rather than left null.
                this.encryptKey = String.Empty;
            }
            this.sign = br.ReadBoolean();
            if (this.sign == true)
            {
                this.signCertificate = br.ReadString();
                this.signCertificatePassword = br.ReadString();
            }
            else
            {
                // Both strings are absent when signing is off, so they are set to empty for the
                // same reason as the encryption key.
                this.signCertificate = String.Empty;
                this.signCertificatePassword = String.Empty;
            }
            this.sourceDeleteFiles = br.ReadBoolean();
            this.sourceMaxDays = br.ReadUInt16();
            this.targetDeleteFiles = br.ReadBoolean();
            this.targetMaxDays = br.ReadUInt16();
            // Versions 1 and 2 have no kill or timeout fields. In that case kill stays false and
            // timeout takes the default.
            if (version > VERSION_2)
            {
                this.kill = br.ReadBoolean();
                this.timeout = br.ReadUInt16();
            }
            else
            {
                this.timeout = DEFAULT_TIMEOUT;
            }

            // The recurse flag is the last field and exists only from version 5. Earlier streams
            // end before it.
            if (version > VERSION_4)
                recurse = br.ReadBoolean();
        }

        /// <summary>
        /// Applies base defaults first, then this template's own values through the setters, so
        /// each change also sets isDirty. The mask lists are left as they are.
        /// </summary>
        public override void SetDefaultValues()
        {
            //
            // Set default values
            //
            base.SetDefaultValues();

            // Looks up a schedule by its display name. If no such schedule exists, the ScheduleId
            // set by the base defaults is kept.
            Schedules.ScheduleCfg cfg = this.templateCfg.Dats.SchedulesDat.GetItem("Every Day at 02:00");
            if (cfg != null)
                this.SchedulesCfg.ScheduleId = cfg.Id;

            this.ControlService = false;
            this.ControlProcess = false;
            this.OutputDirectory = FileSystemHelper.DefaultFileConsolidationDirectory;
            // string.Format inserts the two literal placeholders, so the tag becomes
            // "{DATE}_{TIME}_".
            this.FileNameTag = string.Format("{0}_{1}_", "{DATE}", "{TIME}");
            this.Move = false;
            this.Compress = false;
            this.SingleZipFile = false;
            this.Encrypt = false;
            this.Sign = false;
            this.SourceDeleteFiles = false;
            // Source files are kept 90 days and target files 365 days. Only target deletion is
            // turned on by default.
            this.SourceMaxDays = 90;
            this.TargetDeleteFiles = true;
            this.TargetMaxDays = 365;
            this.Kill = false;
            this.Timeout = DEFAULT_TIMEOUT;
            this.Recurse = false;
        }

        #endregion

        #region Public Properties
        public override TemplateTypes Type
        {
            get
            {
                return TemplateTypes.FileConsolidation;
            }
        }

        /// <summary>
        /// Returns a new definition object on every call.
        /// </summary>
        public override ITemplateDefinition Definition
        {
            get
            {
                return new FileConsolidationDefinition();
            }
        }

        /// <summary>
        /// The template is dirty if the base part, the directory settings or this class's own flag
        /// reports changes. SerializeOut in this class resets only the own flag.
        /// </summary>
        public override Boolean IsDirty
        {
            get
            {
                if (base.IsDirty == true)
                {
                    return true;
                }

                if (this.directoriesCfg.IsDirty == true)
                {
                    return true;
                }

                return this.isDirty;
            }
        }

        #region IFileSystemMaskCfg Properties
        /// <summary>
        /// Sets isDirty only when something was actually removed, so clearing an empty list does
        /// not mark the template changed.
        /// </summary>
        public void ClearMasks()
        {
            if (this.masks.Count > 0)
            {
                this.masks.Clear();
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Replaces the first mask equal to oldValue. The replacement goes to the end of the list,
        /// so order is not kept. The count does not change, so the 255 limit still holds. Nothing
        /// happens if oldValue is absent.
        /// </summary>
        public void SetMask(string oldValue, string newValue)
        {
            foreach (string mask in this.masks)
            {
                if (oldValue == mask)
                {
                    // The list changes inside the foreach. This is harmless only because the
                    // method returns right after, before the enumerator moves again.
                    this.masks.Remove(mask);
                    this.masks.Add(newValue);
                    this.isDirty = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the live list, not a copy. Changes made through it bypass the isDirty flag and
        /// the 255 check in AddMask.
        /// </summary>
        public List<string> Masks
        {
            get
            {
                return this.masks;
            }
        }

        /// <summary>
        /// Duplicates are silently ignored. A new mask added when 255 are already present throws,
        /// because the count must fit in the byte that SerializeOut writes.
        /// </summary>
        public void AddMask(string mask)
        {
            if (this.masks.Contains(mask) == false)
            {
                if (this.masks.Count == 255)
                {
                    throw new Exception("Maximum number of masks already in use.");
                }

                this.masks.Add(mask);
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Removes the first equal string and marks the template dirty only if the mask was
        /// present.
        /// </summary>
        public void RemoveMask(string mask)
        {
            if (this.masks.Contains(mask) == true)
            {
                this.masks.Remove(mask);
                this.isDirty = true;
            }
        }

        public Boolean ContainsMask(string mask)
        {
            return this.masks.Contains(mask);
        }

        /// <summary>
        /// The exclusion mask methods mirror the include mask methods one for one, including the
        /// 255 cap and the change-only dirty marking.
        /// </summary>
        public void ClearExclusionMasks()
        {
            if (this.exclusionMasks.Count > 0)
            {
                this.exclusionMasks.Clear();
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Like SetMask: the first match is replaced and moved to the end, and an unknown oldValue
        /// is a no-op.
        /// </summary>
        public void SetExclusionMask(string oldValue, string newValue)
        {
            foreach (string mask in this.exclusionMasks)
            {
                if (oldValue == mask)
                {
                    this.exclusionMasks.Remove(mask);
                    this.exclusionMasks.Add(newValue);
                    this.isDirty = true;
                    return;
                }
            }
        }

        /// <summary>
        /// The live list is exposed in the same way as Masks, so direct edits do not set isDirty.
        /// </summary>
        public List<string> ExclusionMasks
        {
            get
            {
                return this.exclusionMasks;
            }
        }

        /// <summary>
        /// Ignores a duplicate and throws once 255 exclusion masks are stored.
        /// </summary>
        public void AddExclusionMask(string mask)
        {
            if (this.exclusionMasks.Contains(mask) == false)
            {
                if (this.exclusionMasks.Count == 255)
                {
                    throw new Exception("Maximum number of exclusion masks already in use.");
                }

                this.exclusionMasks.Add(mask);
                this.isDirty = true;
            }
        }

        public void RemoveExclusionMask(string mask)
        {
            if (this.exclusionMasks.Contains(mask) == true)
            {
                this.exclusionMasks.Remove(mask);
                this.isDirty = true;
            }
        }

        public Boolean ContainsExclusionMask(string mask)
        {
            return this.exclusionMasks.Contains(mask);
        }
        #endregion

        /// <summary>
        /// Every setter from here on follows the same pattern: it writes and sets isDirty only when
        /// the value differs, so assigning the current value leaves the template clean.
        /// </summary>
        public Boolean ControlService
        {
            get
            {
                return this.controlService;
            }
            set
            {
                if (this.controlService != value)
                {
                    this.controlService = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Live list. Entries added here directly skip the duplicate check and the 255 limit in
        /// AddServiceItem.
        /// </summary>
        public List<ServiceItem> ServiceItems
        {
            get
            {
                return this.serviceItems;
            }
        }

        /// <summary>
        /// A new item equal to an existing one by Key and Name is ignored, even if it is a
        /// different instance. The stored object is newItem itself, not a copy.
        /// </summary>
        public void AddServiceItem(ServiceItem newItem)
        {
            foreach (ServiceItem item in this.serviceItems)
            {
                if (item.Equals(newItem) == true)
                {
                    return;
                }
            }

            // 255 is the most that the count byte in SerializeOut can express.
            if (this.serviceItems.Count == 255)
            {
                throw new Exception("Maximum number of service already assigned.");
            }

            this.serviceItems.Add(newItem);
            this.isDirty = true;
        }

        /// <summary>
        /// Because Contains and Remove use ServiceItem.Equals, this removes the first stored item
        /// with the same Key and Name, not necessarily the same instance.
        /// </summary>
        public void RemoveServiceItem(ServiceItem newItem)
        {
            if (this.serviceItems.Contains(newItem) == true)
            {
                this.serviceItems.Remove(newItem);
                this.isDirty = true;
            }
        }

        public void ClearServiceItems()
        {
            if (this.serviceItems.Count > 0)
            {
                this.serviceItems.Clear();
                this.isDirty = true;
            }
        }

        public Boolean ControlProcess
        {
            get
            {
                return this.controlProcess;
            }
            set
            {
                if (this.controlProcess != value)
                {
                    this.controlProcess = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Live list. Direct additions bypass AddProcessItem's duplicate and count checks.
        /// </summary>
        public List<ProcessItem> ProcessItems
        {
            get
            {
                return this.processItems;
            }
        }

        /// <summary>
        /// Duplicate detection uses ProcessItem.Equals (path and arguments). A 256th distinct item
        /// throws.
        /// </summary>
        public void AddProcessItem(ProcessItem newItem)
        {
            foreach (ProcessItem item in this.processItems)
            {
                if (item.Equals(newItem) == true)
                {
                    return;
                }
            }

            if (this.processItems.Count == 255)
            {
                throw new Exception("Maximum number of processes already assigned.");
            }

            this.processItems.Add(newItem);
            this.isDirty = true;
        }

        /// <summary>
        /// Removes the first item whose FullPath and Args match, found through ProcessItem.Equals.
        /// </summary>
        public void RemoveProcessItem(ProcessItem newItem)
        {
            if (this.processItems.Contains(newItem) == true)
            {
                this.processItems.Remove(newItem);
                this.isDirty = true;
            }
        }

        public void ClearProcessItems()
        {
            if (this.processItems.Count > 0)
            {
                this.processItems.Clear();
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Compared with ordinal string inequality, so a change in case alone still marks the
        /// template dirty.
        /// </summary>
        public String OutputDirectory
        {
            get
            {
                return this.outputDirectory;
            }
            set
            {
                if (this.outputDirectory != value)
                {
                    this.outputDirectory = value;
                    this.isDirty = true;
                }
            }
        }

        public String FileNameTag
        {
            get
            {
                return this.fileNameTag;
            }
            set
            {
                if (this.fileNameTag != value)
                {
                    this.fileNameTag = value;
                    this.isDirty = true;
                }
            }
        }

        public Boolean Move
        {
            get
            {
                return this.move;
            }
            set
            {
                if (this.move != value)
                {
                    this.move = value;
                    this.isDirty = true;
                }
            }
        }

        public Boolean Compress
        {
            get
            {
                return this.compress;
            }
            set
            {
                if (this.compress != value)
                {
                    this.compress = value;
                    this.isDirty = true;
                }
            }
        }

        public Boolean SingleZipFile
        {
            get
            {
                return this.singleZipFile;
            }
            set
            {
                if (this.singleZipFile != value)
                {
                    this.singleZipFile = value;
                    this.isDirty = true;
                }
            }

        }

        public Boolean Encrypt
        {
            get
            {
                return this.encrypt;
            }
            set
            {
                if (this.encrypt != value)
                {
                    this.encrypt = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// The key is held as plain text in memory. SerializeOut writes it only while Encrypt is
        /// true.
        /// </summary>
        public String EncryptKey
        {
            get
            {
                return this.encryptKey;
            }
            set
            {
                if (this.encryptKey != value)
                {
                    this.encryptKey = value;
                    this.isDirty = true;
                }
            }
        }

        public Boolean Sign
        {
            get
            {
                return this.sign;
            }
            set
            {
                if (this.sign != value)
                {
                    this.sign = value;
                    this.isDirty = true;
                }
            }
        }

        public String SignCertificate
        {
            get
            {
                return this.signCertificate;
            }
            set
            {
                if (this.signCertificate != value)
                {
                    this.signCertificate = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// Written together with SignCertificate only while Sign is true. ValidateFunction requires
        /// both to be non-empty when signing.
        /// </summary>
        public String SignCertificatePassword
        {
            get
            {
                return this.signCertificatePassword;
            }
            set
            {
                if (this.signCertificatePassword != value)
                {
                    this.signCertificatePassword = value;
                    this.isDirty = true;
                }
            }
        }

        public Boolean SourceDeleteFiles
        {
            get
            {
                return this.sourceDeleteFiles;
            }
            set
            {
                if (this.sourceDeleteFiles != value)
                {
                    this.sourceDeleteFiles = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// UInt16, so at most 65535 days. The 90-day default comes from SetDefaultValues.
        /// </summary>
        public UInt16 SourceMaxDays
        {
            get
            {
                return this.sourceMaxDays;
            }
            set
            {
                if (this.sourceMaxDays != value)
                {
                    this.sourceMaxDays = value;
                    this.isDirty = true;
                }
            }
        }

        public Boolean TargetDeleteFiles
        {
            get
            {
                return this.targetDeleteFiles;
            }
            set
            {
                if (this.targetDeleteFiles != value)
                {
                    this.targetDeleteFiles = value;
                    this.isDirty = true;
                }
            }
        }

        public UInt16 TargetMaxDays
        {
            get
            {
                return this.targetMaxDays;
            }
            set
            {
                if (this.targetMaxDays != value)
                {
                    this.targetMaxDays = value;
                    this.isDirty = true;
                }
            }
        }

        public Boolean Kill
        {
            get
            {
                return this.kill;
            }
            set
            {
                if (this.kill != value)
                {
                    this.kill = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// The setter accepts any UInt16, including 0. There is no range check here.
        /// </summary>
        public UInt16 Timeout
        {
            get
            {
                return this.timeout;
            }
            set
            {
                if (this.timeout != value)
                {
                    this.timeout = value;
                    this.isDirty = true;
                }
            }

        }

        public Boolean Recurse
        {
            get
            {
                return this.recurse;
            }
            set
            {
                if (this.recurse != value)
                {
                    this.recurse = value;
                    this.isDirty = true;
                }
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Returns a new editor control for this template type on each call.
        /// </summary>
        public override BaseTemplateCfgCtrl CreateCfgCtrl()
        {
            return new TemplateCfgCtrl();
        }

        /// <summary>
        /// Creates fresh monitor state for one host when no saved state exists.
        /// </summary>
        public override BaseMonitorStateDat GetState(
            HostCfg hostCfg)
        {
            return new FileConsolidation.StateDat(hostCfg, this.templateCfg);
        }

        /// <summary>
        /// Rebuilds saved state for a host. The version byte, read earlier by the caller, is passed
        /// through so that StateDat can parse the remaining bytes of br.
        /// </summary>
        public override BaseMonitorStateDat GetState(
            HostCfg hostCfg,
            Byte version,
            BinaryReader br)
        {
            return new FileConsolidation.StateDat(hostCfg, this.templateCfg, version, br);
        }

        /// <summary>
        /// Reads one stored result from the stream, whose position must be at a
        /// FileConsolidationResult record.
        /// </summary>
        public override MonitorResult ReadResult(
            BinaryReader br)
        {
            return new FileConsolidation.FileConsolidationResult(br);
        }

        /// <summary>
        /// Builds the monitor that runs this template on the given host. Progress is reported to
        /// the observer.
        /// </summary>
        public override BaseMonitor CreateMonitor(
            HostCfg hostCfg,
            DateTime startDateTime,
            IMonitorObserver observer)
        {
            return new FileConsolidation.FileConsolidationMonitor(
                hostCfg,
                this.templateCfg,
                startDateTime,
                observer);
        }

        public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
        {
            return new FileConsolidation.FileConsolidationDocumentViewCtrl();
        }

        public override MonitorResult CreateResult()
        {
            return new FileConsolidation.FileConsolidationResult();
        }

        /// <summary>
        /// Uses the directory monitor tree node, which pairs the host with this template through a
        /// HostTemplateContainer.
        /// </summary>
        public override MonitorTreeNode CreateTreeNode(
            IMainForm mainForm,
            HostCfg cfg)
        {
            return new DirectoryMonitorTreeNode(mainForm, new HostTemplateContainer(cfg, base.templateCfg));
        }

        /// <summary>
        /// Ten columns. The numeric count and size columns are right-aligned, and the text columns
        /// are left-aligned.
        /// </summary>
        public override AsciiTable CreateSummaryHeader()
        {
            AsciiTable table = new AsciiTable();
            table.AddColumn("Status", Alignment.LEFT);
            table.AddColumn("Host", Alignment.LEFT);
            table.AddColumn("Path", Alignment.LEFT);
            table.AddColumn("# of Files Copied", Alignment.RIGHT);
            table.AddColumn("Size of Files Copied", Alignment.RIGHT);
            table.AddColumn("# of Files Deleted", Alignment.RIGHT);
            table.AddColumn("Size of Files Deleted", Alignment.RIGHT);
            table.AddColumn("Directory Size", Alignment.RIGHT);
            table.AddColumn("Message", Alignment.LEFT);
            table.AddColumn("Time", Alignment.LEFT);
            return table;
        }

        /// <summary>
        /// The base block comes first, then the version byte, then the fields in the exact order
        /// that the BinaryReader constructor reads them for version 5.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            //
            // Serialize BaseDirectoryMonitorTemplateCfg
            //
            base.SerializeOut(bw);

            bw.Write(VERSION_5);

            //
            // Serialize masks
            //
            bw.Write((Byte)this.masks.Count);
            // Each mask is written as a length-prefixed string after the count byte. The count was
            // cast to Byte, which the 255 cap in AddMask keeps in range.
            foreach (string mask in this.masks)
            {
                bw.Write(mask);
            }

            //
            // Serialize exclusion masks
            //
            bw.Write((Byte)this.exclusionMasks.Count);
            foreach (string mask in this.exclusionMasks)
            {
                bw.Write(mask);
            }

            bw.Write(this.controlService);
            // The item list is written only when the flag is on, which mirrors the reader. Items
            // held while the flag is off are lost on reload.
            if (this.controlService == true)
            {
                // A list with more than 255 entries, possible only through the live ServiceItems
                // list, would wrap in this cast and desynchronise the reader.
                bw.Write((Byte)this.serviceItems.Count);
                foreach (ServiceItem item in this.serviceItems)
                {
                    item.SerializeOut(bw);
                }
            }

            bw.Write(this.controlProcess);
            if (this.controlProcess == true)
            {
                bw.Write((Byte)this.processItems.Count);
                foreach (ProcessItem item in this.processItems)
                {
                    item.SerializeOut(bw);
                }
            }

            bw.Write(this.outputDirectory);
            bw.Write(this.fileNameTag);
            bw.Write(this.move);
            bw.Write(this.compress);
            // Always written here, because the output is version 5 and the reader expects this
            // field after compress from version 4 on.
            bw.Write(this.singleZipFile);
            bw.Write(this.encrypt);
            // The key follows only when encrypt is true. The reader then sets the key to empty.
            if (this.encrypt == true)
            {
                bw.Write(this.encryptKey);
            }
            bw.Write(this.sign);
            // The certificate and its password follow only when signing is on, in that order.
            if (this.sign == true)
            {
                bw.Write(this.signCertificate);
                bw.Write(this.signCertificatePassword);

            }
            bw.Write(this.sourceDeleteFiles);
            bw.Write(this.sourceMaxDays);
            bw.Write(this.targetDeleteFiles);
            bw.Write(this.targetMaxDays);
            // The kill and timeout fields are always present in version 5 output, after the two
            // retention settings.
            bw.Write(this.kill);
            bw.Write(this.timeout);

            // The last field of the version 5 layout.
            bw.Write(this.recurse);

            // Marks this class's part as saved. IsDirty can still be true if the base part or the
            // directory settings report changes.
            this.isNew = false;
            this.isDirty = false;
        }

        /// <summary>
        /// Throws on the first problem found, with a message meant for the user. Services are
        /// checked before processes. A flag that is off skips its check entirely.
        /// </summary>
        public void ValidateControl()
        {
            //
            // Service
            //
            if (this.controlService == true &&
                this.serviceItems.Count <= 0)
            {
                throw new Exception("Please select the service to stop and restart.");
            }

            //
            // Process
            //
            if (this.controlProcess == true &&
                this.processItems.Count <= 0)
            {
                throw new Exception("Please select the process to stop and restart.");
            }
        }

        /// <summary>
        /// Checks the output directory, then encryption, then signing, and stops at the first
        /// failure. Null and empty strings are both rejected.
        /// </summary>
        public void ValidateFunction()
        {
            // 
            // Needs to specify target directory
            //
            if (String.IsNullOrEmpty(this.outputDirectory) == true)
            {
                throw new Exception("Please specify the target output directory.");
            }

            //
            // Needs to specify file encryption password
            //
            if (this.encrypt == true &&
                String.IsNullOrEmpty(this.encryptKey) == true)
            {
                throw new Exception("Please specify the password to encrypt the consolidated files.");
            }

            //
            // Needs to specify file signing certificate and password
            //
            if (this.sign == true)
            {
                // The certificate is checked before its password, so a template missing both
                // reports only the certificate.
                if (String.IsNullOrEmpty(this.signCertificate) == true)
                {
                    throw new Exception("Please select the certificate to sign the consolidated files.");
                }

                if (String.IsNullOrEmpty(this.signCertificatePassword) == true)
                {
                    throw new Exception("Please specify the password to sign the consolidated files.");
                }
            }
        }
        #endregion
    }
}
