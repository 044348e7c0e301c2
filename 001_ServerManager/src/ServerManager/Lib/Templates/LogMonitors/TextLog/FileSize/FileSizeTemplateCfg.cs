/*
 * Holds the template settings for monitoring file sizes: a list of file masks, a flag for ignoring
 * file-not-found errors and the actions run at the critical level, on top of the base template
 * settings. An instance is built new with defaults, copied from another one, read from a binary
 * stream, or converted from one of four legacy log or directory configurations; SerializeOut
 * writes it back in version 2 layout after the base data. The mask methods keep the list and the
 * dirty flag in step, and the factory overrides create the monitor, state, results, controls and
 * tree node for this template type. GetMaskFromFileName maps a concrete file back to its mask,
 * using stored monitor state when there is any.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SM.LogManager.Lib.Logs.TextLogs;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Templates.DiskMonitors;
using SM.LogManager.Lib.Logs.TextLogDirectories;
using System.IO;
using SM.LogManager.Lib.Logs.TextLogDirectories.Templates;
using SM.LogManager.Lib.Logs.TextLogs.Templates;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Security;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize
{
    [Serializable]
    public class FileSizeTemplateCfg :
            BaseTemplateTypeCfg,
            IMasksCfg
    {
        #region Private Member Variables

        /// <summary>
        /// Stream layout versions; SerializeOut writes VERSION_2 and the reading constructor
        /// accepts 1 and 2.
        /// </summary>
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;

        /// <summary>
        /// Kept in insertion order; Equals compares it by position and SerializeOut writes it in
        /// this order, while MaskCfgs hands out a name-sorted copy.
        /// </summary>
        private List<MaskCfg> maskCfgs = new List<MaskCfg>();
        private bool ignoreFileNotFoundErrors;
        /// <summary>
        /// A version 1 stream carries two SizeCfg/ActionsCfg pairs, but only the critical actions
        /// are kept in this field.
        /// </summary>
        private ActionsCfg criticalActionsCfg;

        #endregion

        #region Constructors

        /// <summary>
        /// A template built here starts as new and dirty; SerializeOut clears both flags.
        /// </summary>
        public FileSizeTemplateCfg(TemplateCfg templateCfg) :
                base(templateCfg)
        {
            SetDefaultValues();

            isNew = true;
            isDirty = true;
        }

        public FileSizeTemplateCfg(TemplateCfg templateCfg, FileSizeTemplateCfg cfg) :
                base(templateCfg, cfg)
        {
            // New MaskCfg and ActionsCfg objects are built from cfg's, so the copy gets its own
            // mask list and adding or removing masks does not touch cfg.
            foreach (MaskCfg maskCfg in cfg.maskCfgs)
            {
                maskCfgs.Add(new MaskCfg(maskCfg));
            }

            ignoreFileNotFoundErrors = cfg.ignoreFileNotFoundErrors;
            criticalActionsCfg = new ActionsCfg(cfg.CriticalActionsCfg);
        }

        public FileSizeTemplateCfg(TemplateCfg templateCfg, BinaryReader br) :
                base(templateCfg, br)
        {
            // The leading byte has two roles: a 1 means an old FilesCfg block follows, and then
            // the real version byte. E.g. bytes 1, files, 1 take the version 1 branch with
            // oldFiles set; a first byte of 2 leaves oldFiles null; bytes 1, files, 2 read the
            // files, but the version 2 branch ignores them.
            byte version = br.ReadByte();

            FilesCfg oldFiles = null;

            if (version == 1)
            {
                oldFiles = new FilesCfg(templateCfg.Dats, br);
                version = br.ReadByte();
            }

            // A version above 2, or 0, ends the read with an exception instead of misreading the
            // rest of the stream.
            if ((version > VERSION_2) || (version == 0))
            {
                throw new Exception("FileSizeTemplateCfg: Invalid version");
            }

            if (version == VERSION_1)
            {
                #region FileSizeTemplateCfg Version 1

                // The first SizeCfg/ActionsCfg pair is read only to move past it in the stream;
                // only the second, critical pair is used.
                new SizeCfg(br);
                new ActionsCfg(br);
                SizeCfg critical = new SizeCfg(br);
                criticalActionsCfg = new ActionsCfg(br);

                // Each old file name becomes its own mask, and all of them share the same critical
                // SizeCfg instance; with no FilesCfg block the list stays empty.
                if (oldFiles != null)
                {
                    foreach (string fileName in oldFiles.Files)
                    {
                        MaskCfg maskCfg = new MaskCfg(templateCfg.Dats, fileName);
                        maskCfg.CriticalSizeCfg = critical;

                        maskCfgs.Add(maskCfg);
                    }
                }

                #endregion
            }
            else
            {
                #region FileSizeTemplateCfg Version 2+

                // Read as a ushort to match the cast in SerializeOut.
                ushort maskCfgCount = br.ReadUInt16();

                for (ushort i = 0; i < maskCfgCount; i++)
                {
                    maskCfgs.Add(
                            new MaskCfg(
                            templateCfg.Dats, br));
                }

                // Field order must match SerializeOut: count, masks, flag, critical actions.
                ignoreFileNotFoundErrors = br.ReadBoolean();
                criticalActionsCfg = new ActionsCfg(br);

                #endregion
            }
        }

        public FileSizeTemplateCfg(
                TemplateCfg templateCfg,
                LogCfg legacyCfg,
                SchedulesDat schedulesDat,
                ScheduleGroupCfg scheduleGroupCfg,
                Dictionary<uint, ActionCfg> actionMappings) :
                base(
                templateCfg,
                legacyCfg.PollSchedule,
                schedulesDat,
                scheduleGroupCfg,
                legacyCfg.ErrorCfg,
                actionMappings)
        {
            // The base class is given the legacy poll schedule; if a schedule named "Every 01
            // Minutes" exists it replaces that one, otherwise the base result stands. The three
            // constructors below do the same.
            ScheduleCfg tempSc = templateCfg.Dats.SchedulesDat.GetItem("Every 01 Minutes");

            if (tempSc != null)
            {
                this.SchedulesCfg.ScheduleId = tempSc.Id;
            }

            maskCfgs.Add(new MaskCfg(templateCfg, legacyCfg));
            ignoreFileNotFoundErrors = false;
            // Critical actions are rebuilt from the legacy SizeCfg, with actionMappings supplying
            // ActionCfg objects by uint key.
            criticalActionsCfg = new ActionsCfg(
                    legacyCfg.SizeCfg,
                    actionMappings);
        }

        /// <summary>
        /// Appends another legacy log as a mask. Unlike AddMask(string), it neither checks for an
        /// existing name nor sets isDirty, and the other legacy AddMask overloads behave alike.
        /// </summary>
        public void AddMask(
                TemplateCfg templateCfg,
                LogCfg legacyCfg)
        {
            maskCfgs.Add(new MaskCfg(templateCfg, legacyCfg));
        }

        public FileSizeTemplateCfg(
                TemplateCfg templateCfg,
                LogTemplateCfg legacyCfg,
                SchedulesDat schedulesDat,
                ScheduleGroupCfg scheduleGroupCfg,
                Dictionary<uint, ActionCfg> actionMappings) :
                base(
                templateCfg,
                legacyCfg.PollSchedule,
                schedulesDat,
                scheduleGroupCfg,
                legacyCfg.ErrorCfg,
                actionMappings)
        {
            ScheduleCfg tempSc = templateCfg.Dats.SchedulesDat.GetItem("Every 01 Minutes");

            if (tempSc != null)
            {
                this.SchedulesCfg.ScheduleId = tempSc.Id;
            }

            maskCfgs.Add(new MaskCfg(templateCfg, legacyCfg));
            ignoreFileNotFoundErrors = false;
            criticalActionsCfg = new ActionsCfg(
                    legacyCfg.SizeCfg,
                    actionMappings);
        }

        public void AddMask(
                TemplateCfg templateCfg,
                LogTemplateCfg legacyCfg)
        {
            maskCfgs.Add(new MaskCfg(templateCfg, legacyCfg));
        }

        public FileSizeTemplateCfg(
                TemplateCfg templateCfg,
                DirectoryCfg legacyDirCfg,
                SM.LogManager.Lib.Logs.TextLogDirectories.MaskCfg legacyCfg,
                SchedulesDat schedulesDat,
                ScheduleGroupCfg scheduleGroupCfg,
                Dictionary<uint, ActionCfg> actionMappings) :
                base(
                templateCfg,
                legacyCfg.PollSchedule,
                schedulesDat,
                scheduleGroupCfg,
                legacyCfg.ErrorCfg,
                actionMappings)
        {
            ScheduleCfg tempSc = templateCfg.Dats.SchedulesDat.GetItem("Every 01 Minutes");

            if (tempSc != null)
            {
                this.SchedulesCfg.ScheduleId = tempSc.Id;
            }

            maskCfgs.Add(new MaskCfg(templateCfg, legacyDirCfg, legacyCfg));
            ignoreFileNotFoundErrors = false;
            criticalActionsCfg = new ActionsCfg(
                    legacyCfg.SizeCfg,
                    actionMappings);
        }

        public void AddMask(
                TemplateCfg templateCfg,
                DirectoryCfg legacyDirCfg,
                SM.LogManager.Lib.Logs.TextLogDirectories.MaskCfg legacyCfg)
        {
            maskCfgs.Add(new MaskCfg(templateCfg, legacyDirCfg, legacyCfg));
        }

        public FileSizeTemplateCfg(
                TemplateCfg templateCfg,
                DirectoryTemplateCfg legacyDirCfg,
                MaskTemplateCfg legacyCfg,
                SchedulesDat schedulesDat,
                ScheduleGroupCfg scheduleGroupCfg,
                Dictionary<uint, ActionCfg> actionMappings) :
                base(
                templateCfg,
                legacyCfg.PollSchedule,
                schedulesDat,
                scheduleGroupCfg,
                legacyCfg.ErrorCfg,
                actionMappings)
        {
            ScheduleCfg tempSc = templateCfg.Dats.SchedulesDat.GetItem("Every 01 Minutes");

            if (tempSc != null)
            {
                this.SchedulesCfg.ScheduleId = tempSc.Id;
            }

            maskCfgs.Add(new MaskCfg(templateCfg, legacyDirCfg, legacyCfg));
            ignoreFileNotFoundErrors = false;
            criticalActionsCfg = new ActionsCfg(
                    legacyCfg.SizeCfg,
                    actionMappings);
        }

        public void AddMask(
                TemplateCfg templateCfg,
                DirectoryTemplateCfg legacyDirCfg,
                MaskTemplateCfg legacyCfg)
        {
            maskCfgs.Add(new MaskCfg(templateCfg, legacyDirCfg, legacyCfg));
        }

        #endregion

        #region Public Properties

        public override TemplateTypes Type
        {
            get { return TemplateTypes.FileSize; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new FileSizeDefinition(); }
        }

        /// <summary>
        /// Reports dirty if the base settings changed or any mask reports itself dirty, so a mask
        /// edited in place is noticed without isDirty being set here.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }

                foreach (MaskCfg maskCfg in this.maskCfgs)
                {
                    if (maskCfg.IsDirty)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Builds a new list on each call; adding to or removing from it does not change maskCfgs.
        /// </summary>
        public List<IMaskCfg> IMaskCfgs
        {
            get
            {
                List<IMaskCfg> imaskCfgs = new List<IMaskCfg>();

                foreach (IMaskCfg imaskCfg in maskCfgs)
                {
                    imaskCfgs.Add(imaskCfg);
                }

                return imaskCfgs;
            }
        }

        public bool IgnoreFileNotFoundErrors
        {
            get
            {
                return ignoreFileNotFoundErrors;
            }
            set
            {
                // isDirty is set only when the value actually changes.
                if (ignoreFileNotFoundErrors != value)
                {
                    ignoreFileNotFoundErrors = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Returns false and changes nothing when a mask with exactly that name already exists.
        /// </summary>
        public bool AddMask(string name)
        {
            if (ContainsMask(name) == false)
            {
                MaskCfg maskCfg = new MaskCfg(this.templateCfg.Dats, name);

                maskCfgs.Add(maskCfg);
                isDirty = true;

                return true;
            }

            return false;
        }

        public bool ContainsMask(string name)
        {
            // String.Compare without options is case-sensitive and culture-sensitive, so masks
            // that differ only in case count as different.
            foreach (MaskCfg maskCfg in maskCfgs)
            {
                if (String.Compare(maskCfg.Name, name) == 0)
                {
                    return true;
                }
            }

            return false;
        }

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

        public bool RemoveMask(string name)
        {
            bool result = false;

            // Loops over a snapshot so Remove can change maskCfgs during the loop; every mask with
            // the name is removed, not only the first.
            foreach (MaskCfg maskCfg in maskCfgs.ToList())
            {
                if (String.Compare(maskCfg.Name, name) == 0)
                {
                    maskCfgs.Remove(maskCfg);
                    isDirty = true;
                    result = true;
                }
            }

            return result;
        }

        public bool ClearMasks()
        {
            // On an already empty list it returns false and leaves isDirty as it was.
            if (maskCfgs.Count > 0)
            {
                maskCfgs.Clear();
                isDirty = true;

                return true;
            }

            return false;
        }

        public MaskCfg[] MaskCfgs
        {
            get
            {
                // Returns a new array sorted by Name; the order of maskCfgs, which Equals and
                // SerializeOut rely on, is not changed.
                return maskCfgs.OrderBy(i => i.Name).ToArray();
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
                // Marks the object dirty even when the same instance is assigned again.
                criticalActionsCfg = value;
                this.isDirty = true;
            }
        }

        #endregion

        #region Public Methods

        public override bool References(ActionCfg actionCfg)
        {
            // True if either the base settings or the critical actions use the action.
            if (base.References(actionCfg))
            {
                return true;
            }

            if (criticalActionsCfg.References(actionCfg))
            {
                return true;
            }

            return false;
        }

        public override void RemoveReferences(ActionCfg actionCfg)
        {
            base.RemoveReferences(actionCfg);
            // Clears the action from both places that References checks.
            criticalActionsCfg.RemoveReference(actionCfg);
        }

        #endregion

        #region BaseTemplateTypeCfg Members

        public override BaseTemplateCfgCtrl CreateCfgCtrl()
        {
            return new TemplateCfgCtrl();
        }
        
        /// <summary>
        /// A fresh state for the host and this template; the overload below restores one from a
        /// stream at the given version.
        /// </summary>
        public override BaseMonitorStateDat GetState(HostCfg hostCfg)
        {
            return new StateDat(hostCfg, templateCfg);
        }

        public override BaseMonitorStateDat GetState(
                HostCfg hostCfg,
                byte version,
                BinaryReader br)
        {
            return new StateDat(
                    hostCfg,
                    templateCfg,
                    version,
                    br);
        }

        public override MonitorResult ReadResult(BinaryReader br)
        {
            return new FileSizeResult(br);
        }

        public override BaseMonitor CreateMonitor(
                HostCfg hostCfg,
                DateTime startDateTime,
                IMonitorObserver observer)
        {
            // The monitor is built from the owning templateCfg and not from this type object.
            return new FileSizeMonitor(
                    hostCfg,
                    this.templateCfg,
                    startDateTime,
                    observer);
        }

        public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
        {
            return new FileSizeDocumentViewCtrl();
        }

        public override MonitorResult CreateResult()
        {
            return new FileSizeResult();
        }

        public override MonitorTreeNode CreateTreeNode(
                IMainForm mainForm,
                HostCfg cfg)
        {
            return new BaseFileMonitorTreeNode(
                    mainForm,
                    new HostTemplateContainer(cfg, templateCfg));
        }

        public override AsciiTable CreateSummaryHeader()
        {
            AsciiTable a = new AsciiTable();

            // Six columns, with only Size right-aligned.
            a.AddColumn("Status", Alignment.LEFT);

            a.AddColumn("Host", Alignment.LEFT);

            a.AddColumn("File", Alignment.LEFT);

            a.AddColumn("Size", Alignment.RIGHT);

            a.AddColumn("Message", Alignment.LEFT);

            a.AddColumn("Time", Alignment.LEFT);

            return a;
        }

        public IMaskCfg GetMaskFromFileName(HostCfg hostCfg, string fileName)
        {
            // When state exists, the last result's items are searched for the file name and each
            // hit's Key is looked up as a mask name; a hit whose key matches no mask is skipped
            // and the search goes on.
            StateDat state = TemplateFactory.GetState(hostCfg, this.templateCfg)
                    as StateDat;

            if (state != null)
            {
                FileSizeResult r = state.Result as FileSizeResult;

                if (r != null)
                {
                    foreach (FileSizeResultItem i in r.Items)
                    {
                        if (i.FileName == fileName)
                        {
                            MaskCfg m = GetMask(i.Key)
                                    as MaskCfg;

                            if (m != null)
                            {
                                return m;
                            }
                        }
                    }
                }
            }
            else
            {
                // The masks are expanded against the host only when there is no state, under
                // impersonation of hostCfg that ends with the using block. The first mask in list
                // order whose matching files include fileName wins. If state exists but nothing
                // matches, null is returned without this scan.
                using (Impersonation temp = new Impersonation(hostCfg))
                {
                    foreach (MaskCfg m in maskCfgs)
                    {
                        foreach (string file in m.GetMatchingFiles(hostCfg, true))
                        {
                            if (file == fileName)
                            {
                                return m;
                            }
                        }
                    }
                }
            }

            return null;
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            // Base data first, then VERSION_2, so that the reading constructor's base call and
            // version byte line up.
            base.SerializeOut(bw);

            bw.Write(VERSION_2);

            // Written as a ushort, the width the reader expects.
            bw.Write((ushort)maskCfgs.Count);

            foreach (MaskCfg maskCfg in maskCfgs)
            {
                maskCfg.SerializeOut(bw);
            }

            bw.Write(ignoreFileNotFoundErrors);

            criticalActionsCfg.SerializeOut(bw);

            // After writing, the template counts as saved: isNew and isDirty are cleared.
            isNew = false;
            isDirty = false;
        }

        public override void SetDefaultValues()
        {
            // Base defaults come first, then the "Every 01 Minutes" schedule if it exists; the
            // flag and critical actions are reset through their setters, and the
            // CriticalActionsCfg setter marks the object dirty.
            base.SetDefaultValues();

            ScheduleCfg tempSc = templateCfg.Dats.SchedulesDat.GetItem("Every 01 Minutes");

            if (tempSc != null)
            {
                this.SchedulesCfg.ScheduleId = tempSc.Id;
            }

            this.IgnoreFileNotFoundErrors = false;
            this.CriticalActionsCfg = new ActionsCfg();
        }

        public void ValidateMasks()
        {
            // An empty mask list is refused with a message meant for the user; one or more masks
            // pass.
            if (maskCfgs.Count == 0)
            {
                throw new Exception("Please select at least one file or search mask (e.g. <yyyyMMdd>.log or *.txt).");
            }
        }

        #endregion

        #region Public Methods

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            FileSizeTemplateCfg className = obj as FileSizeTemplateCfg;

            if (className == null)
            {
                return false;
            }

            // Masks are compared by position, so two configurations holding the same masks in a
            // different order are not equal.
            if (this.maskCfgs.Count != className.maskCfgs.Count)
            {
                return false;
            }

            for (int i = 0; i < this.maskCfgs.Count; i++)
            {
                if (!this.maskCfgs[i].Equals(className.maskCfgs[i]))
                {
                    return false;
                }
            }

            if (ignoreFileNotFoundErrors != className.ignoreFileNotFoundErrors)
            {
                return false;
            }

            if (!this.criticalActionsCfg.Equals(className.criticalActionsCfg))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Returns the base hash alone; masks, the flag and critical actions do not affect it.
            return base.GetHashCode();
        }
        #endregion
    }
}
