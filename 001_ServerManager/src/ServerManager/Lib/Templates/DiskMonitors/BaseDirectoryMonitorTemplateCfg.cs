/*
 * Adds a directory list to a template type, on top of what the base template type stores. Each
 * constructor other than the one taking only the template sets that list to a DirectoriesCfg bound
 * to the owning template's Dats. The list is either empty, a copy of another instance's, read from
 * a stream, or built from a legacy directory setting. SerializeOut writes the base data, then a
 * version byte, then the directories, and the stream constructor reads them back in exactly that
 * order. Dirty tracking and equality both combine the base result with the directory list's own.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Actions;

namespace ServerManager.Lib.Templates.DiskMonitors
{
    /// <summary>
    /// Abstract base for directory-based template types; subclasses pick one of the protected
    /// legacy constructors to convert an older directory monitor, cleaner or watcher setting.
    /// </summary>
    [Serializable()]
    public abstract class BaseDirectoryMonitorTemplateCfg : BaseTemplateTypeCfg
    {
        /// <summary>
        /// Left unassigned by the constructor that takes only the template; SetDefaultValues or the
        /// DirectoriesCfg setter must give it a value before IsDirty, SerializeOut, ValidatePaths
        /// or Equals run.
        /// </summary>
        protected DirectoriesCfg directoriesCfg;

        /// <summary>
        /// Format version written after the base data; the reader accepts only 1 and rejects both 0
        /// and anything higher.
        /// </summary>
        private const byte VERSION_1 = 1;

        public BaseDirectoryMonitorTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg)
        {
            ;
        }

        public BaseDirectoryMonitorTemplateCfg(TemplateCfg templateCfg, BaseDirectoryMonitorTemplateCfg cfg)
            : base(templateCfg, cfg)
        {
            // Builds a separate DirectoriesCfg from the source's, bound to the new owner's Dats
            // rather than the source template's.
            this.directoriesCfg = new DirectoriesCfg(templateCfg.Dats, cfg.DirectoriesCfg);
        }

        public BaseDirectoryMonitorTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br)
        {
            // The base constructor has already consumed its own part of the stream, so this byte
            // is the one SerializeOut writes right after base.SerializeOut.
            byte version = br.ReadByte();
            if ((version > VERSION_1) || (version == 0)) { throw new Exception("BaseDirectoryMonitorTemplateCfg: Invalid version"); }
            this.directoriesCfg = new DirectoriesCfg(templateCfg.Dats, br);
        }

        // constructor for a legacy directory monitor
        protected BaseDirectoryMonitorTemplateCfg(TemplateCfg templateCfg, SM.DiskMonitor.Lib.Dirs.DirectoryCfg legacyDirCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, legacyDirCfg.MaxHistoryDays, legacyDirCfg.SizeScheduleCfg, legacyDirCfg.ErrorCfg, schedulesDat, scheduleGroupCfg, actionMappings)
        {
            this.directoriesCfg = new DirectoriesCfg(templateCfg.Dats, legacyDirCfg);
        }

        // constructor for a legacy directory monitor that created a template type
        protected BaseDirectoryMonitorTemplateCfg(TemplateCfg templateCfg, SM.DiskMonitor.Lib.Dirs.DirectoryCfgTemplate legacyDirCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, legacyDirCfg.MaxHistoryDays, legacyDirCfg.SizeScheduleCfg, legacyDirCfg.ErrorCfg, schedulesDat, scheduleGroupCfg, actionMappings)
        {
            // The legacy template variant starts with an empty directory list; only the variants
            // taking a legacy DirectoryCfg pass it on to DirectoriesCfg.
            this.directoriesCfg = new DirectoriesCfg(templateCfg.Dats);
        }

        // constructor for a legacy directory cleaner
        protected BaseDirectoryMonitorTemplateCfg(TemplateCfg templateCfg, SM.DiskMonitor.Lib.Dirs.DirectoryCfg legacyDirCfg, SM.DiskMonitor.Lib.Dirs.DirectoryCleanerCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, legacyDirCfg.MaxHistoryDays, legacyDirCfg.DirectoryCleanerCfg.ScheduleCfg, legacyDirCfg.DirectoryCleanerCfg.ActionsCfg, legacyDirCfg.ErrorCfg, schedulesDat, scheduleGroupCfg, actionMappings)
        {
            this.directoriesCfg = new DirectoriesCfg(templateCfg.Dats, legacyDirCfg);
        }

        // constructor for a legacy directory cleaner that created a template type
        protected BaseDirectoryMonitorTemplateCfg(TemplateCfg templateCfg, SM.DiskMonitor.Lib.Dirs.DirectoryCfgTemplate legacyDirCfg, SM.DiskMonitor.Lib.Dirs.DirectoryCleanerCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, legacyDirCfg.MaxHistoryDays, legacyDirCfg.DirectoryCleanerCfg.ScheduleCfg, legacyDirCfg.DirectoryCleanerCfg.ActionsCfg, legacyDirCfg.ErrorCfg, schedulesDat, scheduleGroupCfg, actionMappings)
        {
            this.directoriesCfg = new DirectoriesCfg(templateCfg.Dats);
        }

        // constructor for a legacy directory watcher
        protected BaseDirectoryMonitorTemplateCfg(TemplateCfg templateCfg, SM.DiskMonitor.Lib.Dirs.DirectoryCfg legacyDirCfg, SM.DiskMonitor.Lib.Dirs.DirectoryWatcherCfg legacyCfg, Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, legacyDirCfg.MaxHistoryDays, legacyDirCfg.ErrorCfg, actionMappings)
        {
            this.directoriesCfg = new DirectoriesCfg(templateCfg.Dats, legacyDirCfg);
        }

        // constructor for a legacy directory watcher that created a template type
        protected BaseDirectoryMonitorTemplateCfg(TemplateCfg templateCfg, SM.DiskMonitor.Lib.Dirs.DirectoryCfgTemplate legacyDirCfg, SM.DiskMonitor.Lib.Dirs.DirectoryWatcherCfg legacyCfg, Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, legacyDirCfg.MaxHistoryDays, legacyDirCfg.ErrorCfg, actionMappings)
        {
            this.directoriesCfg = new DirectoriesCfg(templateCfg.Dats);
        }

        #region Public generic properties

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();
            // Assigned through the property so the own dirty flag is set as well as the base
            // defaults.
            this.DirectoriesCfg = new DirectoriesCfg(templateCfg.Dats);
        }

        public override bool IsDirty
        {
            get
            {
                // Dirty if the base, the directory list or this level's own flag is dirty; any one
                // is enough.
                if (base.IsDirty) { return true; }
                if (directoriesCfg.IsDirty) { return true; }
                return isDirty;
            }
        }

        #endregion

        #region Public directory monitor specific properties

        public DirectoriesCfg DirectoriesCfg
        {
            get { return directoriesCfg; }
            set { directoriesCfg = value; isDirty = true; }
        }

        #endregion

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_1);
            // Must stay after the version byte so the stream constructor reads the fields in the
            // same order.
            directoriesCfg.SerializeOut(bw);
        }

        #region Validation

        public void ValidatePaths()
        {
            // Any exception from the directory list's validation passes straight to the caller.
            directoriesCfg.ValidateConfiguration();
        }

        #endregion

        public override bool Equals(Object obj)
        {
            // Base equality is checked first, so the cast below only runs when the base parts
            // match.
            if (!base.Equals(obj)) { return false; }
            BaseDirectoryMonitorTemplateCfg cfg = obj as BaseDirectoryMonitorTemplateCfg;
            if (cfg == null) { return false; }
            if (!this.directoriesCfg.Equals(cfg.directoriesCfg)) { return false; }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
