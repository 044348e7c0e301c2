using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using ServerManager.Lib;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DigitalSignatureExpiration;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Security;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Templates.DigitalSignatureExpiration
{
    /// <summary>
    /// This is the definition of the DigitalSignatureExpiration Template
    /// </summary>
    public class DigitalSignatureExpirationDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        #region Public Fields

        public const string NAME = "Digital Signature Expiration";

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the name of this template.
        /// </summary>
        public override string Name
        {
            get
            {
                return NAME;
            }
        }

        /// <summary>
        /// Returns the description for this template.
        /// </summary>
        public string Description
        {
            get
            {
                return Properties.Resources.TEMPLATE_DESC_DIGITAL_SIGNATURE_EXPIRATION;
            }
        }

        /// <summary>
        /// Returns the <see cref="TemplateTypes"/> for this template.
        /// </summary>
        public override TemplateTypes Type
        {
            get
            {
                return TemplateTypes.DigitalSignatureExpiration;
            }
        }

        #endregion
    }

    /// <summary>
    /// This specifies the monitoring information for a Digital Signature Expiration Monitor.
    /// </summary>
    [Serializable]
    public class DigitalSignatureExpirationTemplateCfg : BaseTemplateTypeCfg, IMasksCfg
    {
        #region Private Constants

        private const byte VERSION_1 = 1;

        public const ushort DEFAULT_DAYS = 30;

        public const ushort DEFAULT_HISTORY_DAYS = 30;

        private const int DEFAULT_TIMEOUT = 100000;

        #endregion

        #region Private Fields

        private List<MaskCfg> maskCfgs = new List<MaskCfg>();

        private bool ignoreFileNotFoundErrors = false;

        /// <summary>
        /// Starts at DEFAULT_DAYS, which SetDefaultValues also applies.
        /// </summary>
        private ushort days = DEFAULT_DAYS;

        private ActionsCfg warningActionsCfg;
        private ActionsCfg criticalActionsCfg;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalSignatureExpirationTemplateCfg"/> class with a TemplateCfg Object.
        /// </summary>
        /// <param name="templateCfg">The <see cref="TemplateCfg"/> object that references this <see cref="DigitalSignatureExpirationTemplateCfg"/>.</param>
        public DigitalSignatureExpirationTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg)
        {
            // The defaults go through property setters, which already mark the object dirty. isNew
            // and isDirty are then set explicitly, so a new template reports itself as both new
            // and changed.
            SetDefaultValues();

            isNew = true;
            isDirty = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalSignatureExpirationTemplateCfg"/> class.
        /// </summary>
        /// <param name="templateCfg">The <see cref="TemplateCfg"/> object that references this <see cref="DigitalSignatureExpirationTemplateCfg"/>.</param>
        /// <param name="cfg">The <see cref="DigitalSignatureExpirationTemplateCfg"/> object used to create a new instance of <see cref="DigitalSignatureExpirationTemplateCfg"/>.</param>
        public DigitalSignatureExpirationTemplateCfg(TemplateCfg templateCfg, DigitalSignatureExpirationTemplateCfg cfg)
            : base(templateCfg, cfg)
        {
            // New MaskCfg and ActionsCfg objects are built from the source's, so this copy holds
            // no mask or action list instance shared with cfg.
            foreach (MaskCfg maskCfg in cfg.maskCfgs)
            {
                maskCfgs.Add(new MaskCfg(maskCfg));
            }

            ignoreFileNotFoundErrors = cfg.ignoreFileNotFoundErrors;
            days = cfg.days;
            this.warningActionsCfg = new ActionsCfg(cfg.warningActionsCfg);
            this.criticalActionsCfg = new ActionsCfg(cfg.criticalActionsCfg);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalSignatureExpirationTemplateCfg"/> class.
        /// </summary>
        /// <param name="templateCfg">The <see cref="TemplateCfg"/> object that references this <see cref="DigitalSignatureExpirationTemplateCfg"/>.</param>
        /// <param name="br">The <see cref="BinaryReader"/> that contains the data.</param>
        public DigitalSignatureExpirationTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br)
        {
            // The read order here must match SerializeOut exactly: base data, version byte, mask
            // count, masks, the file-not-found flag, days, then warning actions and critical
            // actions. Only version 1 is accepted; 0 and anything newer throw.
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("DigitalSignatureExpirationTemplateCfg: Invalid version");
            }

            ushort count = br.ReadUInt16();
            for (int i = 0; i < count; i++)
            {
                maskCfgs.Add(new MaskCfg(templateCfg.Dats, br));
            }

            ignoreFileNotFoundErrors = br.ReadBoolean();
            days = br.ReadUInt16();
            this.warningActionsCfg = new ActionsCfg(br);
            this.criticalActionsCfg = new ActionsCfg(br);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the <see cref="TemplateTypes"/> for this monitor.
        /// </summary>
        public override TemplateTypes Type
        {
            get
            {
                return TemplateTypes.DigitalSignatureExpiration;
            }
        }

        /// <summary>
        /// Returns the <see cref="ITemplateDefinition"/> that this monitor is based on.
        /// </summary>
        public override ITemplateDefinition Definition
        {
            get
            {
                return new DigitalSignatureExpirationDefinition();
            }
        }

        /// <summary>
        /// Returns whether or not monitor has been changed since last save.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // The template counts as changed if its own fields, any mask, or either action
                // list changed.
                if (base.IsDirty)
                {
                    return true;
                }

                foreach (MaskCfg maskCfg in maskCfgs)
                {
                    if (maskCfg.IsDirty)
                    {
                        return true;
                    }
                }

                if (warningActionsCfg.IsDirty)
                {
                    return true;
                }

                if (criticalActionsCfg.IsDirty)
                {
                    return true;
                }

                return isDirty;
            }
        }

        /// <summary>
        /// Returns whether or not file not found errors are ignored.
        /// </summary>
        public bool IgnoreFileNotFoundErrors
        {
            get
            {
                return ignoreFileNotFoundErrors;
            }
            set
            {
                if (ignoreFileNotFoundErrors != value)
                {
                    ignoreFileNotFoundErrors = value;
                    isDirty = true;
                }
            }
        }

        public List<IMaskCfg> IMaskCfgs
        {
            // Returns a new list in stored order on every call. Adding to or removing from it does
            // not change this configuration, but the mask objects in it are shared.
            get
            {
                var query = from m in maskCfgs
                            select m;

                List<IMaskCfg> imaskCfgs = new List<IMaskCfg>();
                foreach (IMaskCfg m in query)
                {
                    imaskCfgs.Add(m);
                }
                return imaskCfgs;
            }
        }

        /// <summary>
        /// Adds a file to this configuration.
        /// </summary>
        /// <param name="name">The file name.</param>
        /// <returns>True if the file is added; otherwise false.  False is returned if the file already exists.</returns>
        public bool AddMask(string name)
        {
            // A duplicate name is not added, and the dirty flag is left alone.
            if (!ContainsMask(name))
            {
                maskCfgs.Add(new MaskCfg(templateCfg.Dats, name));
                isDirty = true;
                return true;
            }
            return false;
        }

        public bool ContainsMask(string name)
        {
            foreach (MaskCfg maskCfg in maskCfgs)
            {
                // String.Compare is case-sensitive and culture-aware, so "A.EXE" and "a.exe" count
                // as different masks.
                if (String.Compare(maskCfg.Name, name) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a file with a given name.
        /// </summary>
        /// <param name="name">The file name.</param>
        /// <returns>The <see cref="MaskCfg"/> object if the file exists; otherwise a null value.</returns>
        public IMaskCfg GetMask(string name)
        {
            foreach (MaskCfg maskCfg in maskCfgs)
            {
                if (String.Compare(maskCfg.Name, name) == 0)
                {
                    return maskCfg;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes a file with a given name from this configuration.
        /// </summary>
        /// <param name="name">The file name.</param>
        public bool RemoveMask(string name)
        {
            bool removed = false;
            // Iterates over a copy so entries can be removed from maskCfgs inside the loop. Every
            // entry with the name is removed, not just the first.
            foreach (MaskCfg maskCfg in maskCfgs.ToList())
            {
                if (String.Compare(maskCfg.Name, name) == 0)
                {
                    maskCfgs.Remove(maskCfg);
                    isDirty = true;
                    removed = true;
                }
            }
            return removed;
        }

        /// <summary>
        /// Removes all the files from this configuration.
        /// </summary>
        public bool ClearMasks()
        {
            // An empty list returns false and does not mark the object dirty.
            if (maskCfgs.Count > 0)
            {
                maskCfgs.Clear();
                isDirty = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns an array of <see cref="MaskCfg"/> objects assigned to this configuration.
        /// </summary>
        public MaskCfg[] MaskCfgs
        {
            get
            {
                // Builds a new array sorted by Name on each call. The stored order, which
                // SerializeOut and Equals use, is unchanged.
                var query = from m in maskCfgs
                            orderby m.Name
                            select m;

                return query.ToArray();
            }
        }

        /// <summary>
        /// Returns whether or not a mask or wildcard search is used for this configuration.
        /// </summary>
        public bool ContainsSearchCriteria
        {
            get
            {
                foreach (MaskCfg maskCfg in maskCfgs)
                {
                    if (maskCfg.IsMask)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public ushort Days
        {
            get
            {
                return days;
            }
            set
            {
                if (days != value)
                {
                    days = value;
                    isDirty = true;
                }
            }
        }

        public ActionsCfg WarningActionsCfg
        {
            get
            {
                return warningActionsCfg;
            }
            // Unlike Days and IgnoreFileNotFoundErrors, assigning here marks the template dirty
            // even when the same object is set again.
            set
            {
                warningActionsCfg = value;
                isDirty = true;

            }
        }

        public ActionsCfg CriticalActionsCfg
        {
            get
            {
                return criticalActionsCfg;
            }
            set
            {
                criticalActionsCfg = value;
                isDirty = true;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// An action counts as referenced if the base, warning or critical actions use it.
        /// </summary>
        public override bool References(ActionCfg actionCfg)
        {
            if (base.References(actionCfg))
            {
                return true;
            }

            if (warningActionsCfg.References(actionCfg))
            {
                return true;
            }

            if (criticalActionsCfg.References(actionCfg))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the action from the base lists and from both the warning and critical action
        /// lists.
        /// </summary>
        public override void RemoveReferences(ActionCfg actionCfg)
        {
            base.RemoveReferences(actionCfg);
            warningActionsCfg.RemoveReference(actionCfg);
            criticalActionsCfg.RemoveReference(actionCfg);
        }

        /// <summary>
        /// Creates new instance of a <see cref="BaseTemplateCfgCtrl"/> to edit this <see cref="TemplateCfg"/>.
        /// </summary>
        /// <returns>The <see cref="BaseTemplateCfgCtrl"/> instance.</returns>
        public override BaseTemplateCfgCtrl CreateCfgCtrl()
        {
            return new TemplateCfgCtrl();
        }

        /// <summary>
        /// Creates a <see cref="BaseMonitorStateDat"/> instance based on this monitor configuration.
        /// </summary>
        /// <param name="hostCfg">The <see cref="HostCfg"/> that this is being performed on.</param>
        /// <returns>The <see cref="BaseMonitorStateDat"/> instance.</returns>
        public override BaseMonitorStateDat GetState(HostCfg hostCfg)
        {
            return new StateDat(hostCfg, templateCfg);
        }

        /// <summary>
        /// Creates a <see cref="BaseMonitorStateDat"/> instance based on this monitor configuration.
        /// </summary>
        /// <param name="hostCfg">The <see cref="HostCfg"/> that this is being performed on.</param>
        /// <param name="version">The version of the data being read</param>
        /// <param name="br">The <see cref="BinaryReader"/> that contains the serialized <see cref="BaseMonitorStateDat"/> data.</param>
        /// <returns>The <see cref="BaseMonitorStateDat"/> instance.</returns>
        public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br)
        {
            return new StateDat(hostCfg, templateCfg, version, br);
        }

        /// <summary>
        /// Returns a <see cref="MonitorResult"/> created from reading a binary.
        /// </summary>
        /// <param name="br">The <see cref="BinaryReader"/> that contains the data.</param>
        /// <returns>The <see cref="MonitorResult"/> created from <see cref="BinaryReader"/>.</returns>
        public override MonitorResult ReadResult(BinaryReader br)
        {
            return new DigitalSignatureExpirationResult(br);
        }

        /// <summary>
        /// Returns a <see cref="MonitorResult"/> created from reading a binary.
        /// </summary>
        /// <param name="br">The <see cref="BinaryReader"/> that contains the data.</param>
        /// <returns>The <see cref="MonitorResult"/> created from <see cref="BinaryReader"/>.</returns>
        public override MonitorResult ReadResultFromPacket(BinaryReader br)
        {
            // Packet and detail results are read the same way, with the second argument true.
            return new DigitalSignatureExpirationResult(br, true);
        }

        /// <summary>
        /// Returns a <see cref="MonitorResult"/> created from reading a binary.
        /// </summary>
        /// <param name="br">The <see cref="BinaryReader"/> that contains the data.</param>
        /// <returns>The <see cref="MonitorResult"/> created from <see cref="BinaryReader"/>.</returns>
        public override MonitorResult ReadDetailResult(BinaryReader br)
        {
            return new DigitalSignatureExpirationResult(br, true);
        }

        /// <summary>
        /// Creates a <see cref="BaseMonitor"/> based on this configuration.
        /// </summary>
        /// <param name="hostCfg">The <see cref="HostCfg"/> object that specifies the host that this is being performed on.</param>
        /// <param name="startDateTime">When the audit was started.</param>
        /// <param name="observer">The <see cref="IMonitorObserver"/> object that will be notified of progress.</param>
        /// <returns>The <see cref="BaseMonitor"/> object.</returns>
        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new DigitalSignatureExpirationMonitor(hostCfg, templateCfg, startDateTime, observer);
        }

        /// <summary>
        /// Creates a <see cref="BaseDocumentViewCtrl"/> that can be used to view the detailed results.
        /// </summary>
        /// <returns>The <see cref="BaseDocumentViewCtrl"/> object.</returns>
        public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
        {
            return new DigitalSignatureExpirationDocumentViewCtrl();
        }

        /// <summary>
        /// Creates a <see cref="MonitorResult"/> based on this configuration.
        /// </summary>
        /// <returns>The <see cref="MonitorResult"/> object.</returns>
        public override MonitorResult CreateResult()
        {
            return new DigitalSignatureExpirationResult();
        }

        /// <summary>
        /// Creates a <see cref="MonitorTreeNode"/>
        /// </summary>
        /// <param name="mainForm">The <see cref="IMainForm"/> object.</param>
        /// <param name="cfg">The <see cref="HostCfg"/> object.</param>
        /// <returns>The <see cref="MonitorTreeNode"/> object.</returns>
        public override MonitorTreeNode CreateTreeNode(IMainForm mainForm, HostCfg cfg)
        {
            // Uses the shared file monitor tree node, pairing the host with this template.
            return new BaseFileMonitorTreeNode(mainForm, new HostTemplateContainer(cfg, templateCfg));
        }

        /// <summary>
        /// Returns an <see cref="AsciiTable"/> used for summaries.
        /// </summary>
        /// <returns>The <see cref="AsciiTable"/> object.</returns>
        public override AsciiTable CreateSummaryHeader()
        {
            // Six columns; summary rows are expected to supply their values in this order.
            AsciiTable table = new AsciiTable();
            table.AddColumn("Status", Alignment.LEFT);
            table.AddColumn("Host", Alignment.LEFT);
            table.AddColumn("File", Alignment.LEFT);
            table.AddColumn("Expiration Date", Alignment.LEFT);
            table.AddColumn("Message", Alignment.LEFT);
            table.AddColumn("Time", Alignment.LEFT);
            return table;
        }

        /// <summary>
        /// Finds the mask that produced a file. When a stored state exists, only its last result is
        /// searched: the item is matched on file name and the mask is looked up by the item's Key.
        /// If that state has no result or no matching item, null is returned and the host is not
        /// searched.
        /// </summary>
        public IMaskCfg GetMaskFromFileName(HostCfg hostCfg, string fileName)
        {
            StateDat stateDat = TemplateFactory.GetState(hostCfg, templateCfg) as StateDat;
            if (stateDat != null)
            {
                DigitalSignatureExpirationResult result = stateDat.Result as DigitalSignatureExpirationResult;
                if (result != null)
                {
                    foreach (DigitalSignatureExpirationResultItem item in result.Items)
                    {
                        if (item.FileName == fileName)
                        {
                            MaskCfg eCfg = GetMask(item.Key) as MaskCfg;
                            if (eCfg != null)
                            {
                                return eCfg;
                            }
                        }
                    }
                }
            }
            else
            {
                // Only when there is no stored state are the masks expanded on the host, under the
                // host's credentials. The first mask whose matches include exactly this file name
                // is returned.
                using (Impersonation impersonation = new Impersonation(hostCfg))
                {
                    foreach (MaskCfg maskCfg in maskCfgs)
                    {
                        var matchingFiles = maskCfg.GetMatchingFiles(hostCfg, true);
                        foreach (string matchingFile in matchingFiles)
                        {
                            if (matchingFile == fileName)
                            {
                                return maskCfg;
                            }
                        }
                    }
                }
            }
            return null;
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();
            Days = DEFAULT_DAYS;
            WarningActionsCfg = new ActionsCfg();
            CriticalActionsCfg = new ActionsCfg();

            // The schedule is looked up by the name "Daily". If no such schedule exists, the
            // schedule set by the base is left unchanged.
            ScheduleCfg scheduleCfg = templateCfg.Dats.SchedulesDat.GetItem("Daily");
            if (scheduleCfg != null)
            {
                SchedulesCfg.ScheduleId = scheduleCfg.Id;
            }

            IgnoreFileNotFoundErrors = false;
            RetainHistoryDays = DEFAULT_HISTORY_DAYS;
        }

        /// <summary>
        /// Writes this object to a <see cref="BinaryWriter"/>
        /// </summary>
        /// <param name="bw">The <see cref="BinaryWriter"/> object.</param>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_1);

            // The count is written as a ushort, so at most 65,535 masks can be stored and read
            // back.
            bw.Write((ushort)maskCfgs.Count);
            foreach (MaskCfg maskCfg in maskCfgs)
            {
                maskCfg.SerializeOut(bw);
            }

            bw.Write(ignoreFileNotFoundErrors);
            bw.Write(days);
            warningActionsCfg.SerializeOut(bw);
            criticalActionsCfg.SerializeOut(bw);

            // Resets only this object's own flags. The masks and action lists track theirs
            // separately, and IsDirty reads those as well.
            isNew = false;
            isDirty = false;
        }

        public override void ValidateMonitor()
        {
            ValidateMasks();
        }

        public void ValidateMasks()
        {
            // ValidateMonitor fails while the mask list is empty.
            if (maskCfgs.Count == 0)
            {
                throw new Exception("Please select at least one file or search mask (e.g. *.exe).");
            }
        }

        #endregion

        #region Operator Overrides

        /// <summary>
        /// Compares this object to another one.
        /// </summary>
        /// <param name="obj">The <see cref="DigitalSignatureExpirationTemplateCfg"/> to compare this object to.</param>
        /// <returns>True if both objects are equal; otherwise false.</returns>
        public override bool Equals(Object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            DigitalSignatureExpirationTemplateCfg templateCfg = obj as DigitalSignatureExpirationTemplateCfg;
            if (templateCfg == null)
            {
                return false;
            }

            // Masks are compared by position, so the same masks in a different order make the
            // objects unequal.
            if (maskCfgs.Count != templateCfg.maskCfgs.Count)
            {
                return false;
            }

            for (int i = 0; i < maskCfgs.Count; i++)
            {
                if (!maskCfgs[i].Equals(templateCfg.maskCfgs[i]))
                {
                    return false;
                }
            }

            if (ignoreFileNotFoundErrors != templateCfg.ignoreFileNotFoundErrors)
            {
                return false;
            }

            if (days != templateCfg.days)
            {
                return false;
            }

            if (!warningActionsCfg.Equals(templateCfg.warningActionsCfg))
            {
                return false;
            }

            if (!criticalActionsCfg.Equals(templateCfg.criticalActionsCfg))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a unique number used to identify this object.
        /// </summary>
        /// <returns>The <see cref="Int32"/> object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Public Properties

        public override int HelpTopic
        {
            get
            {
                return 144;
            }
        }

        #endregion
    }
}
