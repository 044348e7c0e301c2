/*
 * Holds the settings for an Oracle data provider (connection type, host, service or TNS name,
 * credentials, timeouts and the Unicode flag) and round-trips them through a versioned binary
 * format with the user and password encrypted. Property setters raise isDirty only when a value
 * really changes, and SerializeOut clears isDirty, isNew and unicodeIsDirty to mark the saved
 * state. Every database action (status, liveness, testing, table initialization and column
 * conversion) builds a fresh OracleBase from this object, opens it and closes it when done. Column
 * conversion runs only while unicodeIsDirty is set, so it has to happen before the configuration
 * is serialized again.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using ServerManager.Lib.History.Oracle;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.LogRepository.Oracle;

namespace ServerManager.Lib.Data.Oracle
{
    /// <summary>
    /// Oracle Data Provider Configuration
    /// </summary>
    [Serializable]
    public class OracleDataProviderCfg : BaseDataProviderCfg
    {
        /// <summary>
        /// database is a service name for EZCONNECT and a TNS name for TNS, as GetAttributes,
        /// GetStatus and ValidateConfiguration show; user and pswd hold decrypted values and are
        /// encrypted again only when SerializeOut writes them.
        /// </summary>
        ConnectionTypes connectionType;
        string host;		
        string database;		
        string user;			
        string pswd;		
        bool integratedSecurity;		
        int connectionTimeout;
        int commandTimeout;

        /// <summary>
        /// Written right after the base class fields; the reading constructor accepts only this
        /// value and rejects 0 or anything higher.
        /// </summary>
        private const byte VERSION_1 = 1;

        /// <summary />
        public OracleDataProviderCfg(DataProviderCfg dataProviderCfg)
            : base(dataProviderCfg)
        {
            // SetDefaultValues goes through the property setters, which flag isDirty only for
            // values that differ from the fresh fields, so isDirty is set explicitly here to mark
            // every new configuration as unsaved.
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        /// <summary>
        /// Initializes from another instance
        /// </summary>
        public OracleDataProviderCfg(DataProviderCfg dataProviderCfg, OracleDataProviderCfg cfg, bool copy)
            : base(dataProviderCfg, cfg, copy)
        {
            // Fields are assigned directly rather than through the setters, so copying does not
            // touch isDirty beyond what the base constructor does.
            connectionType = cfg.ConnectionType;
            host = cfg.Host;
            database = cfg.Database;
            integratedSecurity = cfg.IntegratedSecurity;
            user = cfg.User;
            pswd = cfg.Pswd;
            connectionTimeout = cfg.ConnectionTimeout;
            commandTimeout = cfg.CommandTimeout;
            unicode = cfg.Unicode;
        }

        /// <summary>
        /// Initializes from a binary reader
        /// </summary>
        public OracleDataProviderCfg(DataProviderCfg dataProviderCfg, BinaryReader br)
            : base(dataProviderCfg, br)
        {
            // The read order below must match SerializeOut field for field; reading a stream
            // written in any other order shifts every later value.
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
                throw new Exception("OracleDataProviderCfg: Invalid version");

            connectionType = (ConnectionTypes)br.ReadByte();
            host = br.ReadString();
            database = br.ReadString();
            integratedSecurity = br.ReadBoolean();
            // User and password are stored encrypted, so they are decrypted here; the other
            // strings are stored as they are.
            user = CryptographyHelper.Decrypt(br.ReadString());
            pswd = CryptographyHelper.Decrypt(br.ReadString());
            connectionTimeout = br.ReadInt32();
            commandTimeout = br.ReadInt32();
            unicode = br.ReadBoolean();
        }

        public OracleDataProviderCfg(DataProviderCfg dataProviderCfg, SM.Data.Oracle.OracleDataProviderCfg legacyCfg)
            : this(dataProviderCfg)
        {
            // Chaining to the first constructor applies defaults and marks the object new and
            // dirty, and the legacy values then overwrite those defaults field by field.
            connectionType = legacyCfg.ConnectionType;
            host = legacyCfg.Host;
            database = legacyCfg.Database;
            integratedSecurity = legacyCfg.IntegratedSecurity;
            user = legacyCfg.User;
            pswd = legacyCfg.Pswd;
            connectionTimeout = legacyCfg.ConnectionTimeout;
            commandTimeout = legacyCfg.CommandTimeout;
            unicode = legacyCfg.Unicode;
        }

        #region "Properties"

        public ConnectionTypes ConnectionType
        {
            get { return connectionType;  }
            set
            {
                // Comparing before assigning keeps isDirty false when the same value is set again;
                // every setter in this class follows this rule.
                if (connectionType != value)
                {
                    connectionType = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Host
        /// </summary>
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

        /// <summary>
        /// Gets or sets the Database
        /// </summary>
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

        /// <summary>
        /// Gets or sets whether or not we should use Integrated Security
        /// </summary>
        public bool IntegratedSecurity
        {
            get { return integratedSecurity; }
            set
            {
                if (value != integratedSecurity)
                {
                    integratedSecurity = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the user
        /// </summary>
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

        /// <summary>
        /// Gets or sets the pswd
        /// </summary>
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

        /// <summary>
        /// Gets or sets the connection timeout
        /// </summary>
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

        /// <summary>
        /// Gets or sets the Command Timeout
        /// </summary>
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

        /// <summary>
        /// Gets the connection string
        /// </summary>
        public override string ConnectionString
        {
            get 
            {
                // A new OracleBase is built on each read, so the text always reflects the current
                // field values; the "Oracle: " prefix labels the provider type.
                OracleBase ob = new OracleBase(this);
                return "Oracle: " + ob.GetConnectionString(true);
            }
        }

        /// <summary>
        /// Gets the DataProvider Type
        /// </summary>
        public override DataProviderTypes Type
        {
            get { return DataProviderTypes.Oracle; }
        }

        #endregion

        #region "BaseDataProvider"

        /// <summary>
        /// Converts history role tables
        /// </summary>
        public override void ConvertHistoryRoleTables(ushort commandId, IClientObserver observer)
        {
            // unicodeIsDirty is cleared by SerializeOut, so this does nothing once the
            // configuration has been saved after the Unicode change.
            if (unicodeIsDirty)
                Convert(new HistoryRoleOracle(this).GetTablesToUpdate(), commandId, observer);
        }

        /// <summary>
        /// Converts log repository role tables
        /// </summary>
        public override void ConvertLogRepositoryRoleTables(ushort commandId, IClientObserver observer)
        {
            if (unicodeIsDirty)
                Convert(new LMOracle(this).GetTablesToUpdate(), commandId, observer);
        }

        /// <summary>
        /// Converts tables and columns
        /// </summary>
        void Convert(List<TableColumnToAlter> tablesColumnsToAlter, ushort commandId, IClientObserver observer)
        {
            // An empty list sends no progress message at all, and each entry that follows is
            // converted on its own connection and transaction.
            if (tablesColumnsToAlter.Count > 0)
            {
                observer.RequestSent(commandId, string.Format("Converting '{0}' columns...", tablesColumnsToAlter.Count));
                foreach (TableColumnToAlter tmp in tablesColumnsToAlter)
                {
                    observer.RequestSent(commandId, string.Format("Converting...  Table: {0}  Column: {1}  Maximum Length: {2}", tmp.Table, tmp.Column, tmp.Length));

                    string[] cmds;
                    // unicode false selects the resource that turns multibyte columns into byte
                    // columns, and true selects the reverse; splitting on ';' with empty entries
                    // removed means a trailing ';' adds no empty command.
                    if (!unicode)
                        cmds = BaseOracleResources.ALTER_COLUMN_MULTIBYTE_TO_BYTE.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    else
                        cmds = BaseOracleResources.ALTER_COLUMN_BYTE_TO_MULTIBYTE.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                    // Open is called outside the try, so a connection failure leaves Convert
                    // entirely and ends the loop instead of being reported for this one column.
                    OracleBase ob = new OracleBase(this);
                    ob.Open();
                    try
                    {
                        // Missing tables are skipped silently; only existing ones get their
                        // commands, all inside one transaction so a partial set of changes is not
                        // committed.
                        if (ob.TableExists(tmp.Table))
                        {
                            ob.BeginTransaction();
                            foreach (string command in cmds)
                            {
                                // Each command is a format string taking the table as {0}, the
                                // column as {1} and the maximum length as {2}; for a table T,
                                // column C and length 200 those values replace the placeholders.
                                string s = string.Format(command.Trim(), tmp.Table, tmp.Column, tmp.Length);
                                ob.Execute(s);
                            }

                            ob.CommitTransaction();
                        }
                    }
                    catch (Exception e)
                    {
                        // A failing column is rolled back and reported as an error, and the loop
                        // continues with the next entry.
                        ob.Rollback();
                        observer.ClientStatus(Priority.Error, string.Format("Unable to convert table.  Table: {0}  Column: {1}  Maximum Length: {2}  Error: {3}", tmp.Table, tmp.Column, tmp.Length, e.Message), commandId);
                    }
                    finally
                    {
                        ob.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the attributes
        /// </summary>
        public override Dictionary<string, string> GetAttributes()
        {
            // Keys are fixed and distinct, so Add never meets a duplicate; the password is never
            // included, and the user appears only without integrated security.
            Dictionary<string, string> ary = new Dictionary<string, string>();
            ary.Add("Connection Type", connectionType.ToString());
            switch (connectionType)
            {
                // EZCONNECT shows the host and the database as the service name, TNS shows only
                // the database as the TNS name, and any other connection type adds neither.
                case ConnectionTypes.EZCONNECT:
                    ary.Add("Host", host);
                    ary.Add("Service Name", database);
                    break;
                case ConnectionTypes.TNS:
                    ary.Add("TNS Name", database);
                    break;
                default:
                    break;
            }

            ary.Add("Integrated Security", integratedSecurity ? "Yes" : "No");
            if (!integratedSecurity)
                ary.Add("User", user);

            ary.Add("Connection Timeout", connectionTimeout.ToString());
            ary.Add("Command Timeout", commandTimeout.ToString());
            ary.Add("Encoding", !unicode ? "ASCII (VARCHAR)" : "UTF-16 (NVARCHAR)");
            return ary;
        }

        /// <summary>
        /// Gets the status of this data provider
        /// </summary>
        public override bool GetStatus(out string message)
        {
            // The message grows line by line with \r\n endings, and the status line is always
            // last.
            message = "Saving data to Oracle database\r\n";
            switch (connectionType)
            {
                case ConnectionTypes.EZCONNECT:
                    message += string.Format("  Host:  {0}\r\n", host);
                    // For EZCONNECT an empty service name is allowed, so its line is left out
                    // rather than printed blank.
                    if (!string.IsNullOrEmpty(database))
                        message += string.Format("  Service Name:  {0}\r\n", database);
                    break;
                case ConnectionTypes.TNS:
                    message += string.Format("  TNS Name:  {0}\r\n", database);
                    break;
                default:
                    break;
            }

            try
            {
                // Opening and closing at once is the whole check; if Open throws, the exception
                // text goes into the message and false is returned without Close being called.
                OracleBase ob = new OracleBase(this);
                ob.Open();
                ob.Close();
                message += string.Format("  Status:  Running");
                return true;
            }
            catch (Exception e)
            {
                message += string.Format("  Status:  Unable to connect. {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Initialize Oracle settings tables
        /// </summary>
        public override void Initialize(DataProviderRoles role, ushort commandId, IClientObserver observer)
        {
            // Validation throws before any connection is made, so a missing host or TNS name never
            // reaches the database.
            ValidateConfiguration();

            // A plain OracleBase is assigned before the try so the finally block always has an
            // object to close, even if the progress message throws; the switch below replaces it.
            OracleBase baseOracle = new OracleBase(this);
            try
            {
                observer.RequestSent(commandId, string.Format("Initializing '{0}' database ...", database));
                // The role picks the table set to create (log roles as for MySQL). Undefined and any unlisted role fall back
                // to the base tables only.
                switch (role)
                {
                    case DataProviderRoles.History:
                        baseOracle = new HistoryRoleOracle(this);
                        break;
                    case DataProviderRoles.LogRepository:
                    case DataProviderRoles.ArchiveLogRepository:
                    case DataProviderRoles.AuxilaryLogRepository:
                    case DataProviderRoles.ActionOutput:
                        baseOracle = new LMOracle(this);
                        break;
                    case DataProviderRoles.Undefined:
                    default:
                        baseOracle = new OracleBase(this);
                        break;
                }
                
                // Open comes before Initialize on the same object; if either throws, the finally
                // block still closes it and the exception reaches the caller.
                baseOracle.Open();
                baseOracle.Initialize(commandId, observer);
                observer.RequestSent(commandId, "Initialized");
            }
            finally
            {
                baseOracle.Close();
            }
        }

        /// <summary>
        /// Gets whether or not the DataProvider is running
        /// </summary>
        public override bool IsAlive()
        {
            try
            {
                // Any exception from opening or closing is swallowed and reported only as false;
                // no reason is kept, unlike GetStatus.
                OracleBase ob = new OracleBase(this);
                ob.Open();
                ob.Close();
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Serialize out
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            // Base fields come first, then the version byte and this class's fields in the exact
            // order the reading constructor expects; host and database must not be null, since
            // BinaryWriter.Write(string) rejects null, and SetDefaultValues starts them as empty
            // strings.
            base.SerializeOut(bw);
            bw.Write(VERSION_1);
            bw.Write((byte)connectionType);
            bw.Write(host);
            bw.Write(database);
            bw.Write(integratedSecurity);
            bw.Write(CryptographyHelper.Encrypt(user));
            bw.Write(CryptographyHelper.Encrypt(pswd));
            bw.Write(connectionTimeout);
            bw.Write(commandTimeout);
            bw.Write(unicode); 
       
            // Clearing these flags marks the written state as saved; after this,
            // ConvertHistoryRoleTables and ConvertLogRepositoryRoleTables do nothing until Unicode
            // changes again.
            unicodeIsDirty = false;
            isDirty = false;
            isNew = false;
        }

        /// <summary>
        /// Sets the default values
        /// </summary>
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            // Setting values through the properties lets each changed default flag isDirty; a new
            // provider starts as EZCONNECT with timeouts of 30 and 300 and non-Unicode columns.
            ConnectionType = ConnectionTypes.EZCONNECT;
            Host = string.Empty;
            Database = string.Empty;
            IntegratedSecurity = false;
            User = string.Empty;
            Pswd = string.Empty;
            ConnectionTimeout = 30;
            CommandTimeout = 300;
            Unicode = false;
        }

        /// <summary>
        /// Tests settings
        /// </summary>
        public override void Test(ushort commandId, IClientObserver observer)
        {
            // Only the OracleBase built here is used; opening, reporting and closing are left to
            // its Test method.
            OracleBase ob = new OracleBase(this);
            ob.Test(commandId, observer);
        }

        /// <summary>
        /// Validates configuration
        /// </summary>
        public override void ValidateConfiguration()
        {
            // Only the field that addresses the server for the chosen type is required: a host for
            // EZCONNECT, a TNS name for TNS; any other connection type passes without checks.
            switch (connectionType)
            {
                case ConnectionTypes.EZCONNECT:
                    if (string.IsNullOrEmpty(host))
                        throw new Exception("Please specify a host.");
                    break;
                case ConnectionTypes.TNS:
                    if (string.IsNullOrEmpty(database))
                        throw new Exception("Please specify a TNS name.");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Tests for equality
        /// </summary>
        public override bool Equals(object obj)
        {
            // Equals compares every setting, including password and both timeouts, so two
            // configurations that differ only in credentials are not equal.
            if (this == obj)
                return true;

            OracleDataProviderCfg cfg = obj as OracleDataProviderCfg;
            if (cfg == null)
                return false;

            if (connectionType != cfg.connectionType)
                return false;
            if (host != cfg.host)
                return false;
            if (database != cfg.database)
                return false;
            if (integratedSecurity != cfg.integratedSecurity)
                return false;
            if (user != cfg.user)
                return false;
            if (pswd != cfg.pswd)
                return false;
            if (connectionTimeout != cfg.connectionTimeout)
                return false;
            if (commandTimeout != cfg.commandTimeout)
                return false;
            if (unicode != cfg.unicode)
                return false;

            return true;
        }

        /// <summary>
        /// Tests for "target" equality.
        /// </summary>
        public override bool IsTargetEquivelent(BaseDataProviderCfg obj)
        {
            if (this == obj)
                return true;

            OracleDataProviderCfg cfg = obj as OracleDataProviderCfg;
            if (cfg == null)
                return false;

            // Only the connection type, host and database are compared, so two configurations that
            // point at the same server and database match even with different credentials,
            // timeouts or encoding.
            if (connectionType != cfg.connectionType)
                return false;
            if (host != cfg.host)
                return false;
            if (database != cfg.database)
                return false;

            return true;
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
