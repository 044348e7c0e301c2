/*
 * Holds the settings for a MySQL data provider and acts on them: validation, connection checks,
 * creating and initializing the database, and a versioned binary form. Property setters mark the
 * object dirty only when a value really changes, and SerializeOut clears the dirty and new flags.
 * The deserializing constructor must read fields in exactly the order SerializeOut writes them:
 * version byte, host, database, encrypted user, encrypted password, then the two time-outs. The
 * default database name depends on the owning provider's role, both when defaults are set and when
 * the role changes.
 */
using System;
using System.IO;
using System.Collections.Generic;

using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository.MySql;

namespace ServerManager.Lib.Data.MySQL
{
	[Serializable()]
	public class MySQLDataProviderCfg : BaseDataProviderCfg
	{
		#region Fields (7) 

		private string host;

		private string database;

		private string user;

		private string pswd;

		private int connectionTimeout;

		private int commandTimeout;

		/// <summary>
		/// Only version 1 exists. The reader rejects 0 and anything higher, so a layout change
		/// needs a new version and a matching branch in the deserializing constructor.
		/// </summary>
		private const byte VERSION_1 = 1;   // Major version for serialization
		#endregion Fields

		#region CTor (3)

		public MySQLDataProviderCfg(DataProviderCfg dataProviderCfg)
			: base(dataProviderCfg)
		{
			// SetDefaultValues reads dataProviderCfg.Role to pick the database name. isNew and
			// isDirty are set afterwards so that a fresh config counts as unsaved.
			SetDefaultValues();
			isNew = true;
			isDirty = true;
		}

		public MySQLDataProviderCfg(DataProviderCfg dataProviderCfg, MySQLDataProviderCfg cfg, bool copy)
			: base(dataProviderCfg, cfg, copy)
		{
			host = cfg.Host;
			database = cfg.Database;
			user = cfg.User;
			pswd = cfg.Pswd;
			connectionTimeout = cfg.ConnectionTimeout;
			commandTimeout = cfg.CommandTimeout;
		}

		/// <summary>
		/// Deserializing constructor. Reconstructs a serialized object
		/// from its binary representation.
		/// </summary>
		/// <param name="dataProviderCfg">The containing data provider for this instance</param>
		/// <param name="br">The binary</param>
		public MySQLDataProviderCfg(DataProviderCfg dataProviderCfg, BinaryReader br)
			:
			base(dataProviderCfg, br)
		{
			byte major = br.ReadByte();
			if (major > VERSION_1 || major == 0)
				throw new Exception("MySQLDataProviderCfg: Invalid version");

			host = br.ReadString();
			database = br.ReadString();
			// User and password are stored encrypted and are decrypted here; the other strings are
			// read as written.
			user = CryptographyHelper.Decrypt(br.ReadString());
			pswd = CryptographyHelper.Decrypt(br.ReadString());
			connectionTimeout = br.ReadInt32();
			commandTimeout = br.ReadInt32();
		}

		/// <summary>
		/// Converts a legacy serialized data provider into this.
		/// </summary>
		/// <param name="dataProviderCfg">The containing data provider for this instance</param>
		/// <param name="legacyCfg">The legacy data provider being converted</param>
		public MySQLDataProviderCfg(DataProviderCfg dataProviderCfg, SM.Data.MySQL.MySQLDataProviderCfg legacyCfg)
			: this(dataProviderCfg)
		{
			host = legacyCfg.Host;
			database = legacyCfg.Database;
			user = legacyCfg.User;
			pswd = legacyCfg.Pswd;
			connectionTimeout = legacyCfg.ConnectionTimeout;
			commandTimeout = legacyCfg.CommandTimeout;
		}
		#endregion CTor

		#region Properties (8)

		public string Host
		{
			get { return host; }
			set
			{
				if (host != value)
				{
					host = value;
					isDirty = true;
				}
			}
		}

		public string Database
		{
			get { return database; }
			set
			{
				if (database != value)
				{
					database = value;
					isDirty = true;
				}
			}
		}

		public string User
		{
			get { return user; }
			set
			{
				if (user != value)
				{
					user = value;
					isDirty = true;
				}
			}
		}

		public string Pswd
		{
			get { return pswd; }
			set
			{
				if (pswd != value)
				{
					pswd = value;
					isDirty = true;
				}
			}
		}

		public int ConnectionTimeout
		{
			get { return connectionTimeout; }
			set
			{
				if (value != connectionTimeout)
				{
					connectionTimeout = value;
					isDirty = true;
				}
			}
		}

		public override int CommandTimeout
		{
			get { return commandTimeout; }
			set
			{
				if (value != commandTimeout)
				{
					commandTimeout = value;
					isDirty = true;
				}
			}
		}
		public override string ConnectionString
		{
			get
			{
				MySQLBase mySQL = new MySQLBase(this);
				// Built by a new MySQLBase from the current settings each time the property is
				// read.
				return "MySQL: " + mySQL.GetConnectionString(true);
			}
		}

		public override DataProviderTypes Type
		{
			get { return DataProviderTypes.MySQL; }
		}
		#endregion Properties

		#region Methods (17)

		// Public Methods (14) 

		public override Dictionary<string, string> GetAttributes()
		{
			// The password is left out of the attribute list; every other setting is included as
			// text.
			return new Dictionary<string, string>
            {
                { "Host", host },
                { "Database", database },
                { "User", user },
                { "Connection Timeout", connectionTimeout.ToString() },
                { "Command Timeout", commandTimeout.ToString() }
            };
		}

		public override bool GetStatus(out string message)
		{
			message = string.Format("Saving data to MySQL database\r\n  Host:  {0}\r\n  Database:  {1}\r\n",
				host, database);

			try
			{
				// Success means a connection could be opened and closed. Any exception becomes a
				// status line carrying its message, and the result is false.
				MySQLBase wdb = new MySQLBase(this);

				wdb.Open();
				wdb.Close();

				message += "  Status:  Running";

				return true;
			}
			catch (Exception ex)
			{
				message += string.Format("  Status:  Unable to connect. {0}", ex.Message);

				return false;
			}
		}

		/// <summary>
		/// Initialize the data provider
		/// </summary>
		/// <param name="role">The role this data provider should initialize as</param>
		public override void Initialize(DataProviderRoles role, ushort commandId, IClientObserver observer)
		{
			// Throws before any connection is made if host or database is empty.
			ValidateConfiguration();

			MySQLBase db = null;
			try
			{
				observer.RequestSent(commandId, string.Format("Initializing '{0}' database ...", database));

				// The log-repository and action-output roles use LMMySQL; History and any other
				// role use MySQLBase.
				switch(role)
				{
					case DataProviderRoles.History:
						db = new MySQLBase(this);
						break;
					case DataProviderRoles.LogRepository:
					case DataProviderRoles.ArchiveLogRepository:
					case DataProviderRoles.ActionOutput:
					case DataProviderRoles.AuxilaryLogRepository:
						db = new LMMySQL(this);
						break;
					default:
						db = new MySQLBase(this);
						break;
				}

				// OpenRoot is used for the create script and is closed before Open, so the
				// database exists before db.Initialize runs.
				db.OpenRoot();
				// The name is placed inside a single-quoted SQL literal, so backslashes and single
				// quotes are doubled; for example, log's becomes log''s.
				string sql = string.Format(BaseMySQLResources.CREATE_DATABASE_IF_NOT_EXISTS, database.Replace("\\", "\\\\").Replace("'", "''"));
				db.Execute(sql);
				db.Close();

				db.Open();
				db.Initialize(commandId, observer);

				observer.RequestSent(commandId, "Initialized");
			}
			finally
			{
				db.Close();
			}
		}

		public override bool IsAlive()
		{
			// Same open-and-close check as GetStatus, but any exception just yields false.
			try
			{
				MySQLBase wdb = new MySQLBase(this);

				wdb.Open();
				wdb.Close();

				return true;
			}
			catch (Exception)
			{
			}

			return false;
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_1);

			bw.Write(host);
			bw.Write(database);
			// Encrypted on the way out, matching the Decrypt calls in the deserializing
			// constructor.
			bw.Write(CryptographyHelper.Encrypt(user));
			bw.Write(CryptographyHelper.Encrypt(pswd));
			bw.Write(connectionTimeout);
			bw.Write(commandTimeout);

			isDirty = false;
			isNew = false;
		}

		public override void SetDefaultValues()
		{
			base.SetDefaultValues();

			Host = string.Empty;
			// There is no default branch: a role not listed here leaves Database unchanged.
			switch (dataProviderCfg.Role)
			{
				case DataProviderRoles.LogRepository:
					Database = DEFAULT_PRIMARY_LOG_REPOSITORY_DATABASE_NAME;
					break;
				case DataProviderRoles.ArchiveLogRepository:
					Database = DEFAULT_ARCHIVE_DATABASE_NAME;
					break;
				case DataProviderRoles.AuxilaryLogRepository:
					Database = DEFAULT_AUXILIARY_DATABASE_NAME;
					break;
				case DataProviderRoles.History:
					Database = DEFAULT_HISTORY_DATABASE_NAME;
					break;
				case DataProviderRoles.Undefined:
					Database = DEFAULT_UNDEFINED_DATABASE_NAME;
					break;
				case DataProviderRoles.ActionOutput:
					Database = DEFAULT_ACTION_OUTPUT_DATABASE_NAME;
					break;
			}
			User = string.Empty;
			Pswd = string.Empty;
			// The time-outs default to 30 and 300; the editing control labels both in seconds.
			ConnectionTimeout = 30;
			CommandTimeout = 300;
		}

		public override void Test(ushort commandId, IClientObserver observer)
		{
			MySQLBase wdb = new MySQLBase(this);
			wdb.Test(commandId, observer);
		}

		public override void ValidateConfiguration()
		{
			if (string.IsNullOrEmpty(host))
			{
				throw new Exception("Please specify a host.");
			}

			if (string.IsNullOrEmpty(database))
			{
				throw new Exception("Please specify a database.");
			}
		}

		public override bool Equals(object obj)
		{
			// Quick test
			if (this == obj)
				return true;

			MySQLDataProviderCfg myo = obj as MySQLDataProviderCfg;
			if (myo == null)
				return false;

			// Every setting counts, including the password and both time-outs, so two configs that
			// differ only in a time-out are not equal.
			if (host != myo.host)
				return false;

			if (database != myo.database)
				return false;

			if (user != myo.user)
				return false;

			if (pswd != myo.pswd)
				return false;

			if (connectionTimeout != myo.connectionTimeout)
				return false;

			if (commandTimeout != myo.commandTimeout)
				return false;

			return true;
		}

		// Public Methods (3) 

		public override bool IsTargetEquivelent(BaseDataProviderCfg obj)
		{
			// Quick test
			if (this == obj)
				return true;

			MySQLDataProviderCfg myo = obj as MySQLDataProviderCfg;
			if (myo == null)
				return false;

			// Only host and database decide whether two configs point at the same target; user,
			// password and time-outs are ignored.
			if (host != myo.host)
				return false;

			if (database != myo.database)
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override void OnRoleUpdated()
		{
			// Assigns the field rather than the Database property, so this does not set isDirty.
			// Roles without a case here, such as AuxilaryLogRepository and Undefined, keep the
			// current name.
			switch (dataProviderCfg.Role)
			{
				case DataProviderRoles.History:
					database = DEFAULT_HISTORY_DATABASE_NAME;
					break;
				case DataProviderRoles.LogRepository:
					database = DEFAULT_PRIMARY_LOG_REPOSITORY_DATABASE_NAME;
					break;
				case DataProviderRoles.ArchiveLogRepository:
					database = DEFAULT_ARCHIVE_DATABASE_NAME;
					break;
				case DataProviderRoles.ActionOutput:
					database = DEFAULT_ACTION_OUTPUT_DATABASE_NAME;
					break;
				default:
					break;
			}
		}
		#endregion Methods
	}
}
