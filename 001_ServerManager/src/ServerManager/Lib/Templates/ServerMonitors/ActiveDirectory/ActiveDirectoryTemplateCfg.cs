/*
 * Holds the settings of an Active Directory monitor template: a directory path plus optional
 * credentials and domain, on top of the shared server-monitor settings in the base class. A config
 * is created with defaults, copied from another, read back from a binary stream, or converted from
 * a legacy ActiveDirectoryCfg. Every setter marks the object dirty only on a real change, and
 * SerializeOut clears the new and dirty flags after writing. The fields feed the editor from
 * CreateServerMonitorTemplateCfgCtrl and the monitor built by CreateMonitor.
 */
using System;
using System.IO;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.ActiveDirectory;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.DirectoryServices;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;

using SM.ISM.Lib.Monitors9.ActiveDirectory;


namespace ServerManager.Lib.Templates.ServerMonitors.ActiveDirectory
{
	[Serializable]
	public class ActiveDirectoryTemplateCfg : BaseServerMonitorTemplateCfg
	{
		/// <summary>
		/// Format version written after the base fields; the reading constructor accepts only this
		/// value and rejects 0 or anything higher.
		/// </summary>
		private const byte VERSION_1 = 1;

		private string				path;
		private bool				authenticate;
		private string				userName;
		private string				password;
		private string				domain;
		
		
		public ActiveDirectoryTemplateCfg(TemplateCfg templateCfg) : base(templateCfg)
		{
			this.SetDefaultValues();

			// A new template counts as unsaved and changed, whatever the setters in
			// SetDefaultValues already did to isDirty.
			this.isNew = true;
			this.isDirty = true;
		}
		
		public ActiveDirectoryTemplateCfg(TemplateCfg templateCfg, ActiveDirectoryTemplateCfg cfg) : base(templateCfg, cfg)
		{
			this.path = cfg.Path;
			this.authenticate = cfg.Authenticate;
			this.userName = cfg.UserName;
			this.password = cfg.Password;
			this.domain = cfg.Domain;
		}
		
		public ActiveDirectoryTemplateCfg(TemplateCfg templateCfg, BinaryReader br) : base(templateCfg, br)
		{
			// Reads fields in exactly the order SerializeOut writes them: version, path,
			// authenticate flag, encrypted username, encrypted password, domain; the credentials
			// are decrypted as they are read.
			byte version = br.ReadByte();
			if ((version > ActiveDirectoryTemplateCfg.VERSION_1) || (version == 0))
				throw new Exception("ActiveDirectoryCfg: Invalid version");

			this.path = br.ReadString();
			this.authenticate = br.ReadBoolean();
			this.userName = CryptographyHelper.Decrypt(br.ReadString());
			this.password = CryptographyHelper.Decrypt(br.ReadString());
			this.domain = br.ReadString();
		}
		
		public ActiveDirectoryTemplateCfg(TemplateCfg templateCfg, ActiveDirectoryCfg legacyCfg, TemplatesDat templatesDat, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, System.Collections.Generic.Dictionary<uint, ActionCfg> triggerActionMappings, System.Collections.Generic.Dictionary<uint, ActionCfg> recoveryActionMappings) : base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, recoveryActionMappings)
		{
			this.path = legacyCfg.Path;
			this.authenticate = legacyCfg.Authenticate;
			this.userName = legacyCfg.UserName;
			this.password = legacyCfg.Password;
			this.domain = legacyCfg.Domain;
		}

		public override void SetDefaultValues()
		{
			base.SetDefaultValues();
            
            try
            {
                System.DirectoryServices.DirectoryEntry root = new System.DirectoryServices.DirectoryEntry("LDAP://rootDSE");
                this.Path = (string)root.Properties["defaultNamingContext"].Value;
            }
            catch (Exception)
            {
                this.Path = "LDAP://";
            }
            
			// Authentication starts off, so the empty username set below still passes
			// ValidateMonitor.
			this.Authenticate = false;
			this.UserName = string.Empty;
			this.Password = string.Empty;
			this.Domain = string.Empty;
		}

		public override TemplateTypes Type
		{
			get
			{
				return TemplateTypes.ActiveDirectory;
			}
		}

		public override ITemplateDefinition Definition
		{
			get
			{
                return new ActiveDirectoryDefinition();
			}
		}

		public string Path
		{
			get
			{
				return this.path;
			}
			set
			{
				// Setters in this class assign and set isDirty only when the value differs, so
				// reassigning the same value leaves the config clean.
				if (this.path != value)
				{
					this.path = value;
					this.isDirty = true;
				}
			}
		}

		public bool Authenticate
		{
			get
			{
				return this.authenticate;
			}
			set
			{
				if (this.authenticate != value)
				{
					this.authenticate = value;
					this.isDirty = true;
				}
			}
		}

		public string UserName
		{
			get
			{
				return this.userName;
			}
			set
			{
				if (this.userName != value)
				{
					this.userName = value;
					this.isDirty = true;
				}
			}
		}

		public string Password
		{
			get
			{
				return this.password;
			}
			set
			{
				if (this.password != value)
				{
					this.password = value;
					this.isDirty = true;
				}
			}
		}

		public string Domain
		{
			get
			{
				return this.domain;
			}
			set
			{
				if (this.domain != value)
				{
					this.domain = value;
					this.isDirty = true;
				}
			}
		}

		public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
		{
			return new ActiveDirectoryTemplateCfgCtrl();
		}
		
		public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
		{
			return new ActiveDirectoryMonitor(hostCfg, templateCfg, startDateTime, observer);
		}
        
		public string GetConnectionString(HostCfg hostCfg)
		{
			// Combines the host's name with this template's path; the editor preview builds the
			// same string for whichever host is selected.
			return DirectoryServiceCfg.GetConnectionString(hostCfg.Host, this.path); 
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(ActiveDirectoryTemplateCfg.VERSION_1);
			bw.Write(this.path);
			bw.Write(this.authenticate);
			// Only the credentials are encrypted in the stream; path and domain are written as
			// plain strings.
			bw.Write(CryptographyHelper.Encrypt(this.userName));
			bw.Write(CryptographyHelper.Encrypt(this.password));
			bw.Write(this.domain);
	
			// After a write the object matches its stored form, so both flags are cleared.
			this.isNew = false;
			this.isDirty = false;
		}

		public override void ValidateMonitor()
		{
			// A username is required only when authenticating; password and domain may stay empty.
			if ((this.authenticate) && (string.IsNullOrEmpty(this.userName)))
				throw new Exception("Please specify the username to authenticate with.");
		}

		public override bool Equals(object obj)
		{
			// Equal only when the base settings match and every Active Directory field, the
			// password included, matches as well.
			if (!base.Equals (obj))
				return false;

			ActiveDirectoryTemplateCfg s = obj as ActiveDirectoryTemplateCfg;
			if (s == null)
				return false;
			
			if (this.path != s.path)
				return false;
		
			if (this.authenticate != s.authenticate)
				return false;
		
			if (this.userName != s.userName)
				return false;
		
			if (this.password != s.password)
				return false;
		
			if (this.domain != s.domain)
				return false;
			
			return true;			
		}
		
		public override int GetHashCode()
		{
			// Reuses the base hash, which does not draw on the fields compared in Equals above.
			return base.GetHashCode();
		}		
	}
}
