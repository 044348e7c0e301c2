/*
 * Holds the settings for an account-lockout monitoring template: whether to watch the domain
 * instead of the host, a directory service configuration id, a directory path, and the actions to
 * run on results. An instance is built from defaults, copied from another instance, or read from a
 * binary stream. SerializeOut writes the base data, a version byte and then the fields in the same
 * order the stream constructor reads them back. Property setters raise the dirty flag, and IsDirty
 * also reports pending changes in the base data or the action settings. The remaining overrides
 * hand out the monitor, result, state and control objects for this template type.
 */
using System;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.AccountLockout;
using ServerManager.Lib.Templates.AccountLockout;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Templates.AccountLockout {
    [Serializable]
    public class AccountLockoutTemplateCfg : BaseTemplateTypeCfg {
        #region Constants

        /// <summary>
        /// Written right after the base data; the stream constructor accepts only this value and
        /// rejects 0 or anything higher.
        /// </summary>
        private const byte						VERSION_1						= 1;
		public const ushort						DEFAULT_DAYS					= 30;
		public const ushort						DEFAULT_HISTORY_DAYS			= 30;
		private const int						DEFAULT_TIMEOUT					= 100*1000;	// Default is 100 seconds

        #endregion

        #region Fields

		private		bool						isDomainMonitor;
		private		uint						directoryServiceCfgId;
		private		string						path;
		private		ActionsCfg					triggerActionsCfg;

        #endregion

        #region Constructors

        public AccountLockoutTemplateCfg(
            TemplateCfg				templateCfg)
            : base(
            templateCfg) {
            // Defaults are assigned through the property setters, and isNew stays true until the
            // first SerializeOut clears it.
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        /// <summary>
		/// Copy constructor
		/// </summary>
		public AccountLockoutTemplateCfg(
            TemplateCfg             templateCfg, 
			AccountLockoutTemplateCfg	cfg)
            : base(
            templateCfg, 
			cfg) {
			isDomainMonitor				= cfg.isDomainMonitor;
			directoryServiceCfgId		= cfg.directoryServiceCfgId;
			path						= cfg.path;
			// A new ActionsCfg is built from the source's rather than sharing the same reference,
			// so edits to the copy's actions don't reach the original's object.
			triggerActionsCfg			= new ActionsCfg(cfg.triggerActionsCfg);
        }

        /// <summary>
        /// Construct the object from serialized data
        /// </summary>
        public AccountLockoutTemplateCfg(
			TemplateCfg				templateCfg,
			BinaryReader			br)
			:base(
			templateCfg, 
			br) {
            // Version
			byte version			= br.ReadByte();
			// A stored byte of 1 passes, while 0 or 2 throws, so a stream in an unknown layout
			// fails here instead of being misread.
			if (version>VERSION_1 || version==0)
				throw new Exception("AccountLockoutTemplateCfg: Invalid version");
			
			// Read order must match SerializeOut: bool, uint, string, then the action settings.
			isDomainMonitor		= br.ReadBoolean();
			directoryServiceCfgId	= br.ReadUInt32();
			path					= br.ReadString();
            triggerActionsCfg		= new ActionsCfg(br);
        }

        #endregion

        #region Properties
        public override TemplateTypes Type {
            get {
                return TemplateTypes.AccountLockout;
            }
        }

        public override ITemplateDefinition Definition {
            get {
                return new AccountLockoutDefinition();
            }
        }

        /// <summary>
        /// True if Cfg has changed in memory and is different
        /// from the last time it was serialized
        /// </summary>
        public override bool IsDirty {
            get {
				if (base.IsDirty)
                    return true;

				// The action settings keep their own dirty state, so an edit inside them makes
				// this config dirty without touching isDirty.
				if (triggerActionsCfg.IsDirty)
					return true;

				return isDirty;
            }
        }
		
		/// <summary>
		/// True to monitor the domain instead of the host
		/// </summary>
		public bool IsDomainMonitor {
			get {
				return isDomainMonitor;
			}
			set {
				// Assigning the current value leaves the dirty flag alone.
				if (isDomainMonitor != value) {
					isDomainMonitor = value;
					isDirty = true;
				}
			}
		}
		
		/// <summary>
		/// Directory service
		/// </summary>
		public uint DirectoryServiceCfgId {
			get {
				return directoryServiceCfgId;
			}
			set {
				directoryServiceCfgId = value;
				isDirty = true;
			}
		}
		
		/// <summary>
		/// OU To Monitor
		/// </summary>
		public string Path {
			get {
				return path;
			}
			set {
				// The comparison ignores case, so changing only letter case, for example
				// "OU=Users" to "ou=users", keeps the old text and doesn't mark the object dirty.
				if (String.Compare(path, value, true) != 0) {
					path = value;
					isDirty = true;
				}
			}
		}

		/// <summary>
		/// Actions based on monitor results
		/// </summary>
		public ActionsCfg TriggerActionsCfg {
			get { 
				return triggerActionsCfg; 
			}
			set { 
				triggerActionsCfg = value;
				isDirty = true;
			}
		}
		#endregion
		
		#region overriden methods

        /// <summary>
        /// Base templateCfg says if they reference it, but
		/// this references it as well
        /// </summary>
		public override bool References(ActionCfg actionCfg) {
			if (base.References(actionCfg))
				return true;
			
			// Any reference held by the trigger actions also counts as a reference from this
			// template.
			if (triggerActionsCfg.References(actionCfg))
                    return true;
				
            return false;
        }

        /// <summary>
        /// Base templateCfg says if they reference it, but
		/// this references it as well
        /// </summary>
		public override void RemoveReferences(ActionCfg actionCfg) {
			base.RemoveReferences(actionCfg);
			triggerActionsCfg.RemoveReference(actionCfg);
        }

        /// <summary>
        /// Base templateCfg says if they reference it, but
		/// this references it as well
        /// </summary>
		public override bool References(DirectoryServiceCfg	dsCfg) {
			if (base.References(dsCfg))
				return true;
			
			// The directory service is held only by its id, so a match on Id counts as a
			// reference.
			if (directoryServiceCfgId == dsCfg.Id)
                    return true;
				
            return false;
        }

        /// <summary>
        /// Base templateCfg says if they reference it, but
		/// this references it as well
        /// </summary>
		public override void RemoveReferences(DirectoryServiceCfg dsCfg) {
			base.RemoveReferences(dsCfg);
			
			// The id is reset to 0 through the setter when it points at the removed directory
			// service.
			if (directoryServiceCfgId == dsCfg.Id) {
					DirectoryServiceCfgId = 0;
					isDirty = true;
			}
        }

        /// <summary>
		/// Return the correct TemplateCfgCtrl implementation.
		/// </summary>
		public override BaseTemplateCfgCtrl CreateCfgCtrl() {
			return new TemplateCfgCtrl();
		}

		public override ServerManager.Lib.Forms.BaseDocumentViewCtrl CreateMonitorDetailCtrl() {
			return new ServerManager.Lib.Monitors.ServerMonitors.ServerMonitorDocumentViewCtrl();
		}
		
		public override BaseMonitorStateDat GetState(
			HostCfg									hostCfg) {
			// The state is built from the owning template held by the base, not from this settings
			// object.
			return new StateDat(
				hostCfg,
                templateCfg);
		}
		
		public override BaseMonitorStateDat GetState(
			HostCfg									hostCfg,
			byte									version,
			BinaryReader							br) {
			return new StateDat(
				hostCfg,
                templateCfg,
				version,
				br);
		}
		
		public override MonitorResult ReadResult(
			BinaryReader							br) {
			return new AccountLockoutResult(
				br);
		}
		
		public override BaseMonitor CreateMonitor(
			HostCfg									hostCfg,
			DateTime								startDateTime,
			IMonitorObserver						observer) {
			// The monitor is handed the owning template, from which it can reach these settings.
			return new AccountLockoutMonitor(
				hostCfg,
                templateCfg,
				startDateTime, 
				observer);
		} 

		public override MonitorResult CreateResult() {
			return new AccountLockoutResult();
		}
		/// <summary>
		/// Columns are added left to right: Status, Host, User, Message, Time.
		/// </summary>
		public override AsciiTable CreateSummaryHeader() {
			AsciiTable			at;
			
			at = new AsciiTable();
			at.AddColumn("Status",	Alignment.LEFT);
			at.AddColumn("Host",	Alignment.LEFT);
			at.AddColumn("User",	Alignment.LEFT);
			at.AddColumn("Message",	Alignment.LEFT);
			at.AddColumn("Time",		Alignment.LEFT);
			return at;
		}

        /// <summary>
        /// Set default values
        /// </summary>
        public override void SetDefaultValues() {
            base.SetDefaultValues();

            Scan = true;
			
			// The schedule is looked up by its name; if none is found, the schedule from the base
			// defaults stays.
			ScheduleCfg	scheduleCfg = Dats.SchedulesDat.GetItem("Every 01 Minutes");
            if (scheduleCfg != null)
				SchedulesCfg.ScheduleId = scheduleCfg.Id;
            
			IsDomainMonitor				= false;
			Path						= String.Empty;
			TriggerActionsCfg			= new ActionsCfg();
        }
		#endregion

		#region Serialization methods

        /// <summary>
        /// Store values in a stream
        /// </summary>
        public override void SerializeOut(
            BinaryWriter			bw) {
            // Base data comes first, so the stream constructor's base call consumes it before this
            // class reads its version byte.
            base.SerializeOut(bw);

            // Current version
            bw.Write(VERSION_1);
           
            // Version 1
			bw.Write(isDomainMonitor);
			bw.Write(directoryServiceCfgId);
			bw.WriteString(path);
			triggerActionsCfg.SerializeOut(bw);
			
            // No longer new so reset this flag
            isNew	= false;
            isDirty	= false;
        }

        #endregion
		
		public override bool Equals(object obj) {
			if (base.Equals(obj) == false)
				return false;
			
			AccountLockoutTemplateCfg		cfg;
			
			cfg = obj as AccountLockoutTemplateCfg;
			if (cfg==null)
				return false;
			
			if (isDomainMonitor != cfg.isDomainMonitor)
				return false;
			
			if (directoryServiceCfgId != cfg.directoryServiceCfgId)
				return false;
			
			// Here the path is compared with ordinal, case-sensitive equality, while the Path
			// setter ignores case.
			if (path != cfg.path)
				return false;
			
			if (triggerActionsCfg.Equals(cfg.triggerActionsCfg) == false)
				return false;
			
			return true;
        }

        public override int GetHashCode() {
            // The hash comes from base state only; the fields compared in Equals don't change it.
            return base.GetHashCode();
        }
		
        public override void ValidateMonitor() {
		// Domain mode needs a directory path to scan, while host mode passes with an empty path.
		if (isDomainMonitor && String.IsNullOrEmpty(path))
			throw new Exception("Please select the Active Directory entry to scan.");
        }
		
		public override int HelpTopic { 
			get { 
				return ServerManager.Lib.Forms.HelpTopics.TEMPLATE_ACCOUNT_LOCKOUT;
			}
		}
    }
}
