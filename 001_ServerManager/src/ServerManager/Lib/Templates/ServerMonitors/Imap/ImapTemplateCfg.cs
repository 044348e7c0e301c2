using System;
using System.Collections.Generic;

using SM.ISM.Lib.Monitors9;
using SM.ISM.Lib.Monitors9.Imap;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using SM.ISM.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Monitors.ServerMonitors.Imap;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Templates.ServerMonitors.Imap
{
	/// <summary>
	/// Saved settings for a IMAP login check. Fields must stay in step across copying,
	/// serialization and Equals.
	/// </summary>
	[Serializable]
	public class ImapTemplateCfg : BaseServerMonitorTemplateCfg
	{
		#region Fields - Constants

		// Version

		private const byte VERSION_1 = 1;

		#endregion

		#region Fields - Member

		ushort port;
		bool useSsl;
		string userName;
		string password;

		#endregion

		#region Constructors - Public

		public ImapTemplateCfg(TemplateCfg templateCfg)
			: base(templateCfg)
		{
			// Defaults are applied through setters, then the config is marked new and dirty so it
			// gets saved.
			SetDefaultValues();

			isNew = true;
			isDirty = true;
		}

		public ImapTemplateCfg(TemplateCfg templateCfg, ImapTemplateCfg cfg)
			: base(templateCfg, cfg)
		{
			port = cfg.Port;
			useSsl = cfg.UseSsl;
			userName = cfg.UserName;
			password = cfg.Password;
		}

		/// <summary>
		/// Reads fields in the same order SerializeOut writes them.
		/// </summary>
		public ImapTemplateCfg(TemplateCfg templateCfg, System.IO.BinaryReader br)
			: base(templateCfg, br)
		{
			byte version = br.ReadByte();
			// Only version 1 exists. 0 or a newer version stops the load.
			if (version > VERSION_1 || version == 0) throw new Exception("ImapCfg: Invalid version");

			port = br.ReadUInt16();
			useSsl = br.ReadBoolean();
			// Credentials are stored encrypted and decrypted on read.
			userName = CryptographyHelper.Decrypt(br.ReadString());
			password = CryptographyHelper.Decrypt(br.ReadString());
		}

		public ImapTemplateCfg(TemplateCfg templateCfg, ImapCfg legacyCfg, TemplatesDat templatesDat, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> triggerActionMappings, Dictionary<uint, ActionCfg> recoveryActionMappings)
			: base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, recoveryActionMappings)
		{
			port = legacyCfg.Port;
			useSsl = legacyCfg.UseSSL;
			userName = legacyCfg.UserName;
			password = legacyCfg.Password;
		}

		#endregion

		#region Methods - Defaults

		public override void SetDefaultValues()
		{
			base.SetDefaultValues();

			// 143 is the standard IMAP port. SSL is off by default.
			Port = 143;
			UseSsl = false;
			UserName = String.Empty;
			Password = String.Empty;
		}

		#endregion

		#region Properties - Abstract

		public override TemplateTypes Type
		{
			get { return TemplateTypes.Imap; }
		}

		public override ITemplateDefinition Definition
		{
			get { return new ImapDefinition(); }
		}

		#endregion

		#region Properties - Public

		public ushort Port
		{
			get { return port; }
			set
			{
				if (port != value)
				{
					port = value;
					isDirty = true;
				}
			}
		}

		public bool UseSsl
		{
			get { return useSsl; }
			set
			{
				if (useSsl != value)
				{
					useSsl = value;
					isDirty = true;
				}
			}
		}

		public string UserName
		{
			get { return userName; }
			set
			{
				if (userName != value)
				{
					userName = value;
					isDirty = true;
				}
			}
		}

		public string Password
		{
			get { return password; }
			set
			{
				if (password != value)
				{
					password = value;
					isDirty = true;
				}
			}
		}

		#endregion

		#region Methods - CFG

		public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
		{
			return new ImapTemplateCfgCtrl();
		}

		#endregion

		#region Methods - Factory

		public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
		{
			return new ImapMonitor(hostCfg, templateCfg, startDateTime, observer);
		}

		#endregion

		#region Methods - Serialize

		/// <summary>
		/// Writes the version 1 layout, then clears the new and dirty flags.
		/// </summary>
		public override void SerializeOut(System.IO.BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_1);

			bw.Write(port);
			bw.Write(useSsl);
			bw.Write(CryptographyHelper.Encrypt(userName));
			bw.Write(CryptographyHelper.Encrypt(password));

			isNew = false;
			isDirty = false;
		}

		#endregion

		#region Methods - ValidateMonitor

		/// <summary>
		/// Both credentials are required, because the check logs in. Null or empty text fails, but
		/// whitespace is accepted.
		/// </summary>
		public override void ValidateMonitor()
		{
			if (String.IsNullOrEmpty(userName))
			{
				throw new Exception("Please specify a username.");
			}

			if (String.IsNullOrEmpty(password))
			{
				throw new Exception("Please specify a password.");
			}
		}

		#endregion

		#region Methods - Comparison

		public override bool Equals(object obj)
		{
			// Base settings must match before the IMAP fields are compared.
			if (!base.Equals(obj)) return false;

			ImapTemplateCfg cfg = obj as ImapTemplateCfg;

			if (cfg == null) return false;
			if (port != cfg.port) return false;
			if (useSsl != cfg.useSsl) return false;
			if (userName != cfg.userName) return false;
			if (password != cfg.password) return false;

			return true;
		}

		/// <summary>
		/// Equal configs are also equal under base.Equals, so the base hash stays consistent.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion
	}
}
