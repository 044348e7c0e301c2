/*
 * Holds a template's MySQL monitor settings: database, user name, password, connection and command
 * timeouts, and SQL command. These settings come from defaults for a new template, from a copy of
 * another config, from a binary stream, or from a legacy config. The binary layout is the base
 * data, then a version byte, then the fields. User name and password pass through
 * CryptographyHelper in both directions. Property setters mark the object dirty only on a real
 * change, and SerializeOut clears the new and dirty flags.
 */
#region Using
using System;
using System.IO;
using System.Collections.Generic;

using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.MySql;

#endregion

namespace ServerManager.Lib.Templates.ServerMonitors.MySql
{
	#region MySqlTemplateCfg
	/// <summary>This class contains the MySql monitor configuration.</summary>
	[Serializable]
	public class MySqlTemplateCfg : BaseServerMonitorTemplateCfg
	{
		// Contants
		#region Constants
		const byte VERSION_1 = 1;
		#endregion

		// Variables
		#region Fields
		private string database;
		private string userName;
		private string password;
		/// <summary>
		/// Both defaults are also set in SetDefaultValues, so change the two places together.
		/// </summary>
		private int connectionTimeout = 15;
		private int commandTimeout = 30;
		private string sqlCommand;
		#endregion

		#region Construction
		/// <summary>
		/// Used for a brand-new template: defaults are applied, then both flags are forced on so
		/// the template counts as unsaved.
		/// </summary>
		public MySqlTemplateCfg(TemplateCfg templateCfg)
			: base(templateCfg)
		{
			// Set default values
			SetDefaultValues();
			isNew = true;
			isDirty = true;
		}

		/// <summary>
		/// Copies the MySQL fields from cfg after the base has copied its own state.
		/// </summary>
		public MySqlTemplateCfg(TemplateCfg templateCfg, MySqlTemplateCfg cfg)
			: base(templateCfg, cfg)
		{
			database = cfg.Database;
			userName = cfg.UserName;
			password = cfg.Password;
			connectionTimeout = cfg.ConnectionTimeout;
			commandTimeout = cfg.CommandTimeout;
			sqlCommand = cfg.SqlCommand;
		}

		/// <summary>
		/// Reads exactly what SerializeOut writes, in the same order, after the base has read its
		/// part of the stream.
		/// </summary>
		public MySqlTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
			: base(templateCfg, br)
		{
			byte version = br.ReadByte();
			// Only version 1 is read: a byte of 1 continues, while 0 or anything from 2 up throws.
			if (version > VERSION_1 || version == 0) throw new Exception("MySqlCfg: Invalid version");

			database = br.ReadString();
			// The stream holds encrypted values, so the fields keep the decrypted plain text.
			userName = CryptographyHelper.Decrypt(br.ReadString());
			password = CryptographyHelper.Decrypt(br.ReadString());
			connectionTimeout = br.ReadInt32();
			commandTimeout = br.ReadInt32();
			sqlCommand = br.ReadString();
		}

		/// <summary>
		/// Converts a legacy config: the base maps schedules and actions, and the six MySQL values
		/// are copied as they are, with no decryption.
		/// </summary>
		public MySqlTemplateCfg(TemplateCfg templateCfg, SM.ISM.Lib.Monitors9.MySql.MySqlCfg legacyCfg,
			TemplatesDat templatesDat, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg,
			Dictionary<uint, ActionCfg> triggerActionMappings, Dictionary<uint, ActionCfg> recoveryActionMappings)
			: base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, recoveryActionMappings)
		{
			database = legacyCfg.Database;
			userName = legacyCfg.UserName;
			password = legacyCfg.Password;
			connectionTimeout = legacyCfg.ConnectionTimeout;
			commandTimeout = legacyCfg.CommandTimeout;
			sqlCommand = legacyCfg.SqlCommand;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Goes through the property setters, so any value that changes also marks the object
		/// dirty.
		/// </summary>
		public override void SetDefaultValues()
		{
			base.SetDefaultValues();
			Database = String.Empty;
			UserName = String.Empty;
			Password = String.Empty;
			ConnectionTimeout = 15;
			CommandTimeout = 30;
			SqlCommand = String.Empty;
		}
		#endregion

		#region Properties

		#region Type
		/// <summary>Gets the Type.</summary>
		public override TemplateTypes Type
		{
			get { return TemplateTypes.MySql; }
		}
		#endregion

		#region Definition
		/// <summary>Gets the Definition.</summary>
		public override ITemplateDefinition Definition
		{
			get { return new MySqlDefinition(); }
		}
		#endregion

		#region Database
		/// <summary>Gets or sets the Database.</summary>
		public string Database
		{
			get { return database; }
			set
			{
				// An equal value leaves isDirty as it was, so retyping the same text does not flag
				// the template as changed.
				if (database != value)
				{
					database = value;
					isDirty = true;
				}
			}
		}
		#endregion

		#region UserName
		/// <summary>Gets or sets the UserName.</summary>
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
		#endregion

		#region Password
		/// <summary>Gets or sets the Password.</summary>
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

		#region ConnectionTimeout
		/// <summary>Gets or sets the ConnectionTimeout.</summary>
		public int ConnectionTimeout
		{
			get { return connectionTimeout; }
			set
			{
				if (connectionTimeout != value)
				{
					connectionTimeout = value;
					isDirty = true;
				}
			}
		}
		#endregion

		#region CommandTimeout
		/// <summary>Gets or sets the CommandTimeout.</summary>
		public int CommandTimeout
		{
			get { return commandTimeout; }
			set
			{
				if (commandTimeout != value)
				{
					commandTimeout = value;
					isDirty = true;
				}
			}
		}
		#endregion

		#region SqlCommand
		/// <summary>Gets or sets the SqlCommand.</summary>
		public string SqlCommand
		{
			get { return sqlCommand; }
			set
			{
				if (sqlCommand != value)
				{
					sqlCommand = value;
					isDirty = true;
				}
			}
		}
		#endregion

		#endregion

		#region CreateServerMonitorTemplateCfgCtrl
		public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
		{
			return new MySqlTemplateCfgCtrl();
		}
		#endregion

		#region CreateMonitor
		public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
		{
			// The monitor receives the wrapping templateCfg held by the base, not this settings
			// object.
			return new MySqlMonitor(hostCfg, templateCfg, startDateTime, observer);
		}
		#endregion

		#region SerializeOut
		/// <summary>Serialize the configuration data out.</summary>
		/// <param name="bw">The binary stream to write the configuration data to.</param>
		public override void SerializeOut(BinaryWriter bw)
		{
			// The write order must mirror the reading constructor. BinaryWriter.Write throws on a
			// null string, so database and sqlCommand must be non-null.
			base.SerializeOut(bw);

			bw.Write(VERSION_1);

			bw.Write(database);
			bw.Write(CryptographyHelper.Encrypt(userName));
			bw.Write(CryptographyHelper.Encrypt(password));
			bw.Write(connectionTimeout);
			bw.Write(commandTimeout);
			bw.Write(sqlCommand);

			isNew = false;
			isDirty = false;
		}
		#endregion

		#region Equals
		/// <summary>Comparison Equals.</summary>
		/// <param name="obj">The object to compare with.</param>
		public override bool Equals(object obj)
		{
			// The base state is compared first, then every MySQL field, including the plain-text
			// password, must match exactly.
			if (base.Equals(obj) == false) return false;

			MySqlTemplateCfg cfg = obj as MySqlTemplateCfg;
			if (cfg == null) return false;

			if (database != cfg.database) return false;
			if (userName != cfg.userName) return false;
			if (password != cfg.password) return false;
			if (connectionTimeout != cfg.connectionTimeout) return false;
			if (commandTimeout != cfg.commandTimeout) return false;
			if (sqlCommand != cfg.sqlCommand) return false;

			return true;
		}
		#endregion

		#region GetHashCode
		/// <summary>
		/// Only base state feeds the hash, so configs that differ just in MySQL fields share a hash
		/// code while Equals still tells them apart.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
	#endregion
}
