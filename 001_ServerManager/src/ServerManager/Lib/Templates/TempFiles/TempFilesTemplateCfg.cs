/*
 * Holds the per-template settings for deleting temporary files: whether to delete system and
 * user-profile temp files, and whether to limit deletion by age in days. The settings come from
 * one of four constructors: fresh defaults, a copy of another config, binary data, or conversion
 * from a TempFilesCfg plus schedule and action data. Each property setter sets isDirty only when
 * the value actually changes, and SerializeOut clears isDirty and isNew after writing. The
 * remaining overrides are factories that hand templateCfg to the matching control, state, monitor
 * and result types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using SM.DiskMonitor.Lib.Disks;
using SM.Cfg;

using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.TempFiles;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Formatting;
using HostCfg = ServerManager.Lib.Hosts.HostCfg;

namespace ServerManager.Lib.Templates.TempFiles
{
    /// <summary>
    /// <para>Summary description for TempFilesTemplate.</para>
    /// </summary>
    [Serializable]
    public class TempFilesTemplateCfg : BaseTemplateTypeCfg
    {
        #region Members
        /// <summary>
        /// Age limit in days that SetDefaultValues applies to a new config.
        /// </summary>
        const int DEFAULT_MAX_DAYS =  7;

        /// <summary>
        /// Format version written after the base data; the reading constructor accepts only this
        /// value.
        /// </summary>
        const byte VERSION_1 = 1;

        /// <summary>
        /// SerializeOut writes these four fields in this order, and the BinaryReader constructor
        /// reads them back in the same order, so reordering them breaks stored data.
        /// </summary>
        bool deleteSystemTempFiles;
        bool deleteUserProfileTempFiles;
        bool maxDaysEnabled;
        UInt16 maxDays;

        #endregion

        #region Constructors

        public TempFilesTemplateCfg(TemplateCfg templateCfg) : base( templateCfg )
        {
            // SetDefaultValues uses the property setters and also looks up the Daily schedule
            // through templateCfg.Dats.
            SetDefaultValues();

            // Set this config to completly new so defaults are overriden
            isNew = true;
            isDirty = true;
        }

        /// <summary>
        /// Copies the fields directly rather than through the setters, so this step does not touch
        /// isDirty.
        /// </summary>
        public TempFilesTemplateCfg(TemplateCfg templateCfg, TempFilesTemplateCfg cfg) : base( templateCfg, cfg )
        {
            deleteSystemTempFiles = cfg.DeleteSystemFiles;
            deleteUserProfileTempFiles = cfg.DeleteUserFiles;
            maxDaysEnabled = cfg.MaxDaysEnabled;
            maxDays = cfg.MaxDays;
        }

        /// <summary>
        /// The base constructor reads its data first; the version byte and the four fields follow
        /// it in the stream.
        /// </summary>
        public TempFilesTemplateCfg(TemplateCfg templateCfg, BinaryReader br) : base( templateCfg, br )
        {
            byte version = br.ReadByte();

            // Only version 1 is accepted; for example, 0 or 2 throws before any field is read.
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("TempFilesTemplateCfg: Invalid version");
            }

            deleteSystemTempFiles = br.ReadBoolean();
            deleteUserProfileTempFiles = br.ReadBoolean();
            maxDaysEnabled = br.ReadBoolean();
            // Read as a 2-byte unsigned value to match the UInt16 written by SerializeOut.
            maxDays = br.ReadUInt16();
        }

        /// <summary>
        /// Builds a template config from an existing TempFilesCfg, passing its MaxDays, schedule
        /// and actions to the base together with the error config, schedules, schedule group and
        /// action-id mappings.
        /// </summary>
        public TempFilesTemplateCfg(TemplateCfg templateCfg, TempFilesCfg tempFilesCfg, ErrorCfg errorCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<UInt32, ActionCfg> actionMappings) :
            base( templateCfg,
            tempFilesCfg.MaxDays, 
            tempFilesCfg.ScheduleCfg, 
            tempFilesCfg.ActionsCfg,
            errorCfg, 
            schedulesDat, 
            scheduleGroupCfg,
            actionMappings)
        {
            deleteSystemTempFiles = tempFilesCfg.DeleteSystemTempFiles;
            deleteUserProfileTempFiles = tempFilesCfg.DeleteUserProfileTempFiles;
            // The source's EnforceMaxDays becomes this config's MaxDaysEnabled flag.
            maxDaysEnabled = tempFilesCfg.EnforceMaxDays;
            maxDays = tempFilesCfg.MaxDays;
        }
        #endregion

        #region Public Properties

        public override TemplateTypes Type
        {
            get { return TemplateTypes.TempFiles; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new TempFilesDefinition(); }
        }

        /// <summary>
        /// Each of the four setters sets isDirty only on a real change, so assigning the current
        /// value leaves a clean config clean.
        /// </summary>
        public bool DeleteSystemFiles
        {
            get
            {
                return deleteSystemTempFiles;
            }
            set
            {
                if (deleteSystemTempFiles != value)
                {
                    deleteSystemTempFiles = value;
                    isDirty = true;
                }
            }
        }

        public bool DeleteUserFiles
        {
            get
            {
                return deleteUserProfileTempFiles;
            }
            set
            {
                if (deleteUserProfileTempFiles != value)
                {
                    deleteUserProfileTempFiles = value;
                    isDirty = true;
                }
            }
        }

        public bool MaxDaysEnabled
        {
            get
            {
                return maxDaysEnabled;
            }
            set
            {
                if (maxDaysEnabled != value)
                {
                    maxDaysEnabled = value;
                    isDirty = true;
                }
            }
        }

        public UInt16 MaxDays
        {
            get
            {
                return maxDays;
            }
            set
            {
                if (maxDays != value)
                {
                    maxDays = value;
                    isDirty = true;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the cutoff as ticks: local midnight at the start of tomorrow minus maxDays whole
        /// days. For example, at 15:30 on 10 March with maxDays 7 the result is midnight on 4
        /// March, and with maxDays 0 it is midnight on 11 March. MaxDaysEnabled is not consulted
        /// here.
        /// </summary>
        public Int64 GetMinimumTicks()
        {
            DateTime now = DateTime.Now;
            DateTime time = new DateTime(now.Year, now.Month, now.Day);
            time = time.AddDays(1.0);

            DateTime minimum = new DateTime(time.Ticks);
            TimeSpan span = new TimeSpan(maxDays, 0, 0, 0);

            minimum = minimum.Subtract( span );

            return minimum.Ticks;
        }

        public override BaseTemplateCfgCtrl CreateCfgCtrl()
        {
            return new TemplateCfgCtrl();
        }

        public override BaseMonitorStateDat GetState(HostCfg hostCfg)
        {
            // A fresh state uses the host and templateCfg; the overload below rebuilds one from a
            // versioned stream.
            return new StateDat( hostCfg, templateCfg );
        }

        public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br)
        {
            return new StateDat( hostCfg, templateCfg, version, br );
        }
            
        public override MonitorResult ReadResult(BinaryReader br)
        {
            return new TempFilesResult( br );
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            // The monitor receives templateCfg, not this type-specific config.
            return new TempFilesMonitor( hostCfg, templateCfg, startDateTime, observer );
        }

        public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
        {
            return new TempFilesDocumentViewCtrl();
        }

        public override MonitorResult CreateResult()
        {
            return new TempFilesResult();
        }

        /// <summary>
        /// Base defaults are applied first, and these values override them. If no schedule named
        /// Daily exists, SchedulesCfg.ScheduleId keeps whatever value it had before.
        /// </summary>
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            this.RetainHistoryDays = 30;
            DeleteSystemFiles = true;
            DeleteUserFiles = true;
            MaxDaysEnabled = true;
            MaxDays = DEFAULT_MAX_DAYS;

            ScheduleCfg scheduleCfg = templateCfg.Dats.SchedulesDat.GetItem("Daily");

            if (scheduleCfg != null)
            {
                SchedulesCfg.ScheduleId = scheduleCfg.Id;
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            // The base data must come first because the reading constructor calls the base reader
            // before reading the version byte.
            base.SerializeOut(bw);

            bw.Write( VERSION_1 );

            bw.Write( deleteSystemTempFiles );
            bw.Write( deleteUserProfileTempFiles );
            bw.Write( maxDaysEnabled );
            bw.Write( maxDays );

            // After a successful write the config counts as neither new nor modified.
            isNew = false;
            isDirty = false;
        }
        /// <summary>
        /// Builds an eight-column header in this order: two left-aligned columns, four
        /// right-aligned counts and sizes, then Message and Time left-aligned.
        /// </summary>
        public override AsciiTable CreateSummaryHeader()
        {
            AsciiTable table = new AsciiTable();

            table.AddColumn( "Status", Alignment.LEFT );
            table.AddColumn( "Host", Alignment.LEFT );

            table.AddColumn( "# of Temp Directories", Alignment.RIGHT );
            table.AddColumn( "# of Files Deleted", Alignment.RIGHT );
            table.AddColumn( "Size of Files Deleted", Alignment.RIGHT );
            table.AddColumn( "# of Sub-Directories Deleted", Alignment.RIGHT );
            table.AddColumn( "Message", Alignment.LEFT );
            table.AddColumn( "Time", Alignment.LEFT );

            return table;
        }
        #endregion
    }
}
