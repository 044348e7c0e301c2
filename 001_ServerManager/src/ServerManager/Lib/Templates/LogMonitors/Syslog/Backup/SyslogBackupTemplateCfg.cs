/*
 * Holds the settings of a syslog backup template type: whether to clear, a target file name
 * pattern, compression, optional encryption and signing, and whether and after how many days
 * target files are deleted. Instances come from defaults for a new template, a copy of another
 * instance, a versioned binary stream, or one of two legacy configuration shapes. Property setters
 * mark the object dirty only on a real change. SerializeOut writes fields in the order the stream
 * constructor reads them, then clears the new and dirty flags, and the other overrides create the
 * monitor, state, result, view and tree node objects for this template type.
 */
#region Usings and Namespace

using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.Syslog;
using ServerManager.Lib.Monitors.LogMonitors.Syslog.Backup;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.TreeNodes;

using SM.LogManager.Lib.Logs.Syslogs;
using SM.LogManager.Lib.Logs.Syslogs.Templates;


#endregion




namespace ServerManager.Lib.Templates.LogMonitors.Syslog.Backup
{

	[Serializable]
	public class SyslogBackupTemplateCfg : BaseTemplateTypeCfg
	{
		private bool clear;
		private string fileName;
		private bool compress;
		private bool encrypt;
		/// <summary>
		/// After a stream or legacy load this is the empty string whenever encrypt is false,
		/// because the key is only stored when encryption is on.
		/// </summary>
		private string encryptKey;
		private bool sign;
		/// <summary>
		/// Certificate and its password are only persisted while sign is true; otherwise a stream
		/// load leaves both empty.
		/// </summary>
		private string signCertificate;
		private string signCertificatePassword;
		private bool targetDeleteFiles;
		/// <summary>
		/// Stored as ushort, so the day limit ranges from 0 to 65535 and is written as two bytes.
		/// </summary>
		private ushort targetMaxDays;

		private const int DEFAULT_TARGET_MAX_DAYS = 365;

		/// <summary>
		/// Format version byte written right after the base class data so this class can change its
		/// layout without affecting the base.
		/// </summary>
		private const byte VERSION_1 = 1;



		public SyslogBackupTemplateCfg( TemplateCfg templateCfg )
			: base( templateCfg )
		{
			// SetDefaultValues runs through the property setters, and isDirty is then forced true
			// so a new template counts as unsaved even if no setter changed anything.
			SetDefaultValues();

			isNew = true;
			isDirty = true;
		}


		public SyslogBackupTemplateCfg( TemplateCfg templateCfg , SyslogBackupTemplateCfg cfg )
			: base( templateCfg, cfg )
		{
			// Fields are assigned directly rather than through the setters, so these assignments
			// do not touch isDirty.
			clear = cfg.clear;
			fileName = cfg.fileName;
			compress = cfg.compress;
			encrypt = cfg.encrypt;
			encryptKey = cfg.encryptKey;
			sign = cfg.sign;
			signCertificate = cfg.signCertificate;
			signCertificatePassword = cfg.signCertificatePassword;
			targetDeleteFiles = cfg.targetDeleteFiles;
			targetMaxDays = cfg.targetMaxDays;
		}


		public SyslogBackupTemplateCfg( TemplateCfg templateCfg, BinaryReader br )
			: base( templateCfg, br )
		{
			// The base constructor has already consumed its own part of the stream; the next byte
			// is this class's format version.
			byte version = br.ReadByte();

			switch ( version )
			{
				case VERSION_1:
					clear = br.ReadBoolean();
					fileName = br.ReadString();
					compress = br.ReadBoolean();
					encrypt = br.ReadBoolean();
					// The key is read only when the preceding encrypt flag is true, mirroring
					// SerializeOut; reading it unconditionally would shift every later field.
					if ( encrypt )
						encryptKey = br.ReadString();
					else
						encryptKey = String.Empty;
					sign = br.ReadBoolean();
					if ( sign )
					{
						signCertificate = br.ReadString();
						signCertificatePassword = br.ReadString();
					}
					else
					{
						signCertificate = String.Empty;
						signCertificatePassword = String.Empty;
					}
					targetDeleteFiles = br.ReadBoolean();
					targetMaxDays = br.ReadUInt16();
					break;

				default:
					// Any version other than 1, for example a byte of 2, stops loading with an
					// exception.
					throw new Exception( "SyslogBackupTemplateCfg: Invalid version" );
			}
		}


		/// <summary>
		/// Builds settings from a legacy log configuration; the base takes the legacy backup
		/// schedule and error settings, and actionMappings is handed to the base.
		/// </summary>
		public SyslogBackupTemplateCfg( TemplateCfg templateCfg, LogCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint,ActionCfg> actionMappings )
			: base( templateCfg, legacyCfg.DataBackupCfg.ScheduleCfg, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings )
		{
			clear = legacyCfg.DataBackupCfg.Clear;
			fileName = legacyCfg.DataBackupCfg.FileName;
			compress = legacyCfg.DataBackupCfg.Compress;
			encrypt = legacyCfg.DataBackupCfg.Encrypt;
			if ( encrypt )
				encryptKey = legacyCfg.DataBackupCfg.Password;
			else
				encryptKey = String.Empty;
			// The legacy data has no target cleanup setting, so deletion is off and the age limit
			// is the 365 day default.
			targetDeleteFiles = false;
			targetMaxDays = DEFAULT_TARGET_MAX_DAYS;
		}


		/// <summary>
		/// Same mapping as the LogCfg constructor, taken from a legacy log template configuration
		/// instead.
		/// </summary>
		public SyslogBackupTemplateCfg( TemplateCfg templateCfg, LogTemplateCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint,ActionCfg> actionMappings )
			: base( templateCfg, legacyCfg.DataBackupCfg.ScheduleCfg, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings )
		{
			clear = legacyCfg.DataBackupCfg.Clear;
			fileName = legacyCfg.DataBackupCfg.FileName;
			compress = legacyCfg.DataBackupCfg.Compress;
			encrypt = legacyCfg.DataBackupCfg.Encrypt;
			if ( encrypt )
				encryptKey = legacyCfg.DataBackupCfg.Password;
			else
				encryptKey = String.Empty;
			targetDeleteFiles = false;
			targetMaxDays = DEFAULT_TARGET_MAX_DAYS;
		}





		public override TemplateTypes Type
		{
			get
			{
				return TemplateTypes.SyslogBackup;
			}
		}


		public override ITemplateDefinition Definition
		{
			get
			{
				// A new definition object is returned on each call.
				return new SyslogBackupDefinition();
			}
		}


		public bool Clear
		{
			get
			{
				return clear;
			}
			set
			{
				// Comparing first means assigning the current value leaves isDirty as it was;
				// string properties compare by value.
				if ( clear != value )
				{
					clear = value;
					isDirty = true;
				}
			}
		}


		public string FileName
		{
			get
			{
				return fileName;
			}
			set
			{
				if ( fileName != value )
				{
					fileName = value;
					isDirty = true;
				}
			}
		}


		public bool Compress
		{
			get
			{
				return compress;
			}
			set
			{
				if ( compress != value )
				{
					compress = value;
					isDirty = true;
				}
			}
		}


		public bool Encrypt
		{
			get
			{
				return encrypt;
			}
			set
			{
				if ( encrypt != value )
				{
					encrypt = value;
					isDirty = true;
				}
			}
		}


		public string EncryptKey
		{
			get
			{
				return encryptKey;
			}
			set
			{
				if ( encryptKey != value )
				{
					encryptKey = value;
					isDirty = true;
				}
			}
		}


		public bool Sign
		{
			get
			{
				return sign;
			}
			set
			{
				if ( sign != value )
				{
					sign = value;
					isDirty = true;
				}
			}
		}


		public string SignCertificate
		{
			get
			{
				return signCertificate;
			}
			set
			{
				if ( signCertificate != value )
				{
					signCertificate = value;
					isDirty = true;
				}
			}
		}


		public string SignCertificatePassword
		{
			get
			{
				return signCertificatePassword;
			}
			set
			{
				if ( signCertificatePassword != value )
				{
					signCertificatePassword = value;
					isDirty = true;
				}
			}
		}


		public bool TargetDeleteFiles
		{
			get
			{
				return targetDeleteFiles;
			}
			set
			{
				if ( targetDeleteFiles != value )
				{
					targetDeleteFiles = value;
					isDirty = true;
				}
			}
		}


		public ushort TargetMaxDays
		{
			get
			{
				return targetMaxDays;
			}
			set
			{
				if ( targetMaxDays != value )
				{
					targetMaxDays = value;
					isDirty = true;
				}
			}
		}




		public override BaseTemplateCfgCtrl CreateCfgCtrl()
		{
			return new TemplateCfgCtrl();
		}


		public override BaseMonitorStateDat GetState( HostCfg hostCfg )
		{
			// The full namespace picks the backup StateDat type; this overload starts a fresh
			// state for the host.
			return new ServerManager.Lib.Monitors.LogMonitors.Syslog.Backup.StateDat( hostCfg, templateCfg );
		}


		/// <summary>
		/// Rebuilds saved state from a stream, passing the caller's version byte on to the state
		/// reader.
		/// </summary>
		public override BaseMonitorStateDat GetState( HostCfg hostCfg, byte version, BinaryReader br )
		{
			return new ServerManager.Lib.Monitors.LogMonitors.Syslog.Backup.StateDat( hostCfg, templateCfg, version, br );
		}


		public override MonitorResult ReadResult( BinaryReader br )
		{
			return new SyslogBackupResult( br );
		}


		public override BaseMonitor CreateMonitor( HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer )
		{
			return new SyslogBackupMonitor( hostCfg, templateCfg, startDateTime, observer );
		}


		public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
		{
			return new SyslogBackupDocumentViewCtrl();
		}


		public override MonitorResult CreateResult()
		{
			return new SyslogBackupResult();
		}


		public override MonitorTreeNode CreateTreeNode( IMainForm mainForm, HostCfg cfg )
		{
			// The node receives the host paired with this template's templateCfg.
			return new SyslogMonitorTreeNode( mainForm, new HostTemplateContainer( cfg, templateCfg ) );
		}




		public override void SerializeOut( BinaryWriter bw )
		{
			base.SerializeOut( bw );

			// Written after the base data, matching the read order of the stream constructor.
			bw.Write( VERSION_1 );
			bw.Write( clear );
			bw.WriteString( fileName );
			bw.Write( compress );
			bw.Write( encrypt );
			// Optional values are written only when their flag is set, so the reader knows from
			// the flag whether they follow.
			if ( encrypt )
				bw.WriteString( encryptKey );
			bw.Write( sign );
			if ( sign )
			{
				bw.WriteString( signCertificate );
				bw.WriteString( signCertificatePassword );
			}
			bw.Write( targetDeleteFiles );
			bw.Write( targetMaxDays );

			// A successful write marks the settings as saved.
			isNew = false;
			isDirty = false;
		}


		public override void SetDefaultValues()
		{
			base.SetDefaultValues();

			// Uses the schedule named "Daily" when one exists; otherwise the schedule set by the
			// base defaults is kept.
			ScheduleCfg scheduleCfg = templateCfg.Dats.SchedulesDat.GetItem( "Daily" );
			if ( scheduleCfg != null )
				SchedulesCfg.ScheduleId = scheduleCfg.Id;
			Clear = false;
			// Builds a path under the common application data folder with backslash separators;
			// the braced tokens stay literal in the stored name.
			FileName = FileSystemHelper.CommonApplicationDataPath + "\\" + "SyslogBackups" + "\\" + "{HOST}" + "\\" + "{LOG}" + "_" + "{DATE}" + "{TIME}";
			Compress = true;
			Encrypt = false;
			EncryptKey = String.Empty;
			Sign = false;
			SignCertificate = String.Empty;
			SignCertificatePassword = String.Empty;
			TargetDeleteFiles = true;
			TargetMaxDays = DEFAULT_TARGET_MAX_DAYS;
		}




		/// <summary>
		/// Base equality is checked first, then every field of this class, with strings compared by
		/// value.
		/// </summary>
		public override bool Equals( object obj )
		{
			if ( !base.Equals( obj ) )
				return false;
			SyslogBackupTemplateCfg cfg = obj as SyslogBackupTemplateCfg;
			if ( cfg == null )
				return false;
			if ( clear != cfg.clear )
				return false;
			if ( fileName != cfg.fileName )
				return false;
			if ( compress != cfg.compress )
				return false;
			if ( encrypt != cfg.encrypt )
				return false;
			if ( encryptKey != cfg.encryptKey )
				return false;
			if ( sign != cfg.sign )
				return false;
			if ( signCertificate != cfg.signCertificate )
				return false;
			if ( signCertificatePassword != cfg.signCertificatePassword )
				return false;
			if ( targetDeleteFiles != cfg.targetDeleteFiles )
				return false;
			if ( targetMaxDays != cfg.targetMaxDays )
				return false;

			return true;
		}


		public override int GetHashCode()
		{
			// Only the base hash is used; since Equals requires base equality, objects equal here
			// also pass the base comparison.
			return base.GetHashCode();
		}
	}
}
