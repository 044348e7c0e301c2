/*
 * Holds the SQL Server connection settings for one data provider and persists them in a versioned
 * binary layout, with user and password passed through CryptographyHelper on write and read.
 * Property setters raise isDirty only when a value actually changes, and SerializeOut clears
 * isDirty and isNew. Test, GetStatus, IsAlive, Initialize and the conversion path each build a
 * short-lived SqlServerBase or LMSqlServer from this object to reach the target database. When the
 * Unicode flag differs from the saved provider entry, the Convert routines collect history or log
 * repository columns and alter them inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Data.Oracle;

namespace ServerManager.Lib.Data.SqlServer
{
    [Serializable]
    public class SqlServerDataProviderCfg : BaseDataProviderCfg
    {
        #region Consts

        /// <summary>
        /// Version byte that SerializeOut writes after the base part and the BinaryReader
        /// constructor checks. A new field layout needs a new version and a matching case there.
        /// </summary>
        const byte VERSION_1 = 1;
        
        #endregion

        #region Fields

        string host;
        string database;
        string user;
        string pswd;
        bool integratedSecurity;
        int connectionTimeout;
        int commandTimeout;
        bool encrypt;
        
        #endregion Fields

        #region Constructors

        /// <summary>
        /// A brand-new configuration: SetDefaultValues fills the fields, then isNew and isDirty
        /// mark it as unsaved.
        /// </summary>
        public SqlServerDataProviderCfg(DataProviderCfg dataProviderCfg)
            : base(dataProviderCfg)
        {
            SetDefaultValues();

            isNew = true;
            isDirty = true;
        }

        /// <summary>
        /// Copies every connection field plus Unicode from cfg; the base constructor handles the
        /// shared part according to copy.
        /// </summary>
        public SqlServerDataProviderCfg(DataProviderCfg dataProviderCfg, SqlServerDataProviderCfg cfg, bool copy)
            : base(dataProviderCfg, cfg, copy)
        {
            host = cfg.Host;
            database = cfg.Database;
            integratedSecurity = cfg.IntegratedSecurity;
            user = cfg.User;
            pswd = cfg.Pswd;
            connectionTimeout = cfg.ConnectionTimeout;
            commandTimeout = cfg.CommandTimeout;
            encrypt = cfg.Encrypt;

            unicode = cfg.Unicode;
        }

        /// <summary>
        /// Reads the fields in exactly the order SerializeOut writes them, after the base
        /// constructor has read its own part. Any version byte other than VERSION_1 throws.
        /// </summary>
        public SqlServerDataProviderCfg(DataProviderCfg dataProviderCfg, System.IO.BinaryReader br)
            : base(dataProviderCfg, br)
        {
            byte version = br.ReadByte();

            switch (version)
            {
                case SqlServerDataProviderCfg.VERSION_1:

                    host = br.ReadString();
                    database = br.ReadString();
                    integratedSecurity = br.ReadBoolean();
                    user = CryptographyHelper.Decrypt(br.ReadString());
                    pswd = CryptographyHelper.Decrypt(br.ReadString());
                    connectionTimeout = br.ReadInt32();
                    commandTimeout = br.ReadInt32();
                    encrypt = br.ReadBoolean();
                    unicode = br.ReadBoolean();

                    break;
                default:
                    throw new Exception("SqlServerDataProviderCfg: Invalid version");
            }
        }
        
        /// <summary>
        /// Starts from defaults through the one-argument constructor, then overwrites each setting
        /// from legacyCfg, so the result stays marked new and dirty.
        /// </summary>
        public SqlServerDataProviderCfg(DataProviderCfg dataProviderCfg, SM.Data.SqlServer.SqlServerDataProviderCfg legacyCfg)
            : this(dataProviderCfg)
        {
            host = legacyCfg.Host;
            database = legacyCfg.Database;
            integratedSecurity = legacyCfg.IntegratedSecurity;
            user = legacyCfg.User;
            pswd = legacyCfg.Pswd;
            connectionTimeout = legacyCfg.ConnectionTimeout;
            commandTimeout = legacyCfg.CommandTimeout;
            encrypt = legacyCfg.Encrypt;

            unicode = legacyCfg.Unicode;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Each setter compares before assigning, so setting an unchanged value leaves isDirty as
        /// it was.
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

        public bool Encrypt
        {
            get { return encrypt; }
            set
            {
                if (value != encrypt)
                {
                    encrypt = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Builds a throwaway SqlServerBase only to render its connection string with showUser
        /// true, then prefixes it with 'SQL Server: '.
        /// </summary>
        public override string ConnectionString
        {
            get
            {
                SqlServerBase sqlServer = new SqlServerBase(this);

                return "SQL Server: " + sqlServer.GetConnectionString(true);
            }
        }

        public override DataProviderTypes Type
        {
            get { return DataProviderTypes.SqlServer; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Acts only when a saved entry with the same Id exists and its Unicode flag differs from
        /// this one, i.e. when the encoding is being switched. The cast throws InvalidCastException
        /// if the saved entry holds another config type.
        /// </summary>
        public override void ConvertHistoryRoleTables(UInt16 commandId, IClientObserver observer)
        {
            DataProviderCfg existing = dataProviderCfg.Dats.DataProvidersDat.GetItem(dataProviderCfg.Id);
            if ((existing != null) && (((SqlServerDataProviderCfg)existing.BaseCfg).Unicode != Unicode))
            {
                Convert(GetTablesToUpdate(), commandId, observer);
            }
        }

        /// <summary>
        /// Same Unicode-change check, but the column list comes from an LMSqlServer built on this
        /// configuration.
        /// </summary>
        public override void ConvertLogRepositoryRoleTables(UInt16 commandId, IClientObserver observer)
        {
            DataProviderCfg existing = dataProviderCfg.Dats.DataProvidersDat.GetItem(dataProviderCfg.Id);
            if ((existing != null) && (((SqlServerDataProviderCfg)existing.BaseCfg).Unicode != Unicode))
            {
                Convert(new LogRepository.SqlServer.LMSqlServer(this).GetTablesToUpdate(), commandId, observer);
            }
        }

        /// <summary>
        /// All alterations share one transaction on one SqlServerBase. A failure on a single column
        /// is reported to the observer and the loop carries on; only an exception outside the
        /// per-item catch, such as a failing commit, reaches the outer catch, which rolls back and
        /// rethrows. This object's Unicode flag picks the direction: true converts byte columns to
        /// multibyte, false the reverse. Tables that do not exist are skipped without a message.
        /// </summary>
        void Convert(List<TableColumnToAlter> tablesColumnsToAlter, UInt16 commandId, IClientObserver observer)
        {
            if (tablesColumnsToAlter.Count > 0)
            {
                observer.RequestSent(commandId, string.Format("Converting '{0}' columns...", tablesColumnsToAlter.Count));

                SqlServerBase sqlServer = new SqlServerBase(this);

                sqlServer.BeginTransaction();

                try
                {
                    foreach (TableColumnToAlter tableColumnLength in tablesColumnsToAlter)
                    {
                        try
                        {
                            observer.RequestSent(commandId, string.Format("Converting...  Table: {0}  Column: {1}  Maximum Length: {2}", tableColumnLength.Table, tableColumnLength.Column, tableColumnLength.Length));

                            if (sqlServer.TableExists(tableColumnLength.Table))
                            {
                                string cmd = Unicode ? string.Format(BaseSqlServerResources.ALTER_COLUMN_BYTE_TO_MULTIBYTE, tableColumnLength.Table, tableColumnLength.Column, tableColumnLength.Length) :
                                                        string.Format(BaseSqlServerResources.ALTER_COLUMN_MULTIBYTE_TO_BYTE, tableColumnLength.Table, tableColumnLength.Column, tableColumnLength.Length);
                                sqlServer.Execute(cmd);
                            }
                        }
                        catch (Exception ex)
                        {
                            observer.ClientStatus(Priority.Error, string.Format("Unable to convert table.  Table: {0}  Column: {1}  Maximum Length: {2}  Error: {3}", tableColumnLength.Table, tableColumnLength.Column, tableColumnLength.Length, ex.Message), commandId);
                        }
                    }

                    sqlServer.CommitTransaction();
                }
                catch (Exception)
                {
                    observer.RequestSent(commandId, "Unable to commit transaction. Rolling back changes...");
                    sqlServer.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// User is listed only when integrated security is off, and the password is never included.
        /// </summary>
        public override Dictionary<string, string> GetAttributes()
        {
            Dictionary<string, string> attrs = new Dictionary<string, string>();
            attrs.Add("Host", host);
            attrs.Add("Database", database);
            attrs.Add("Integrated Security", integratedSecurity ? "Yes" : "No");
            if (!integratedSecurity)
            {
                attrs.Add("User", user);
            }
            attrs.Add("Connection Timeout", connectionTimeout.ToString());
            attrs.Add("Command Timeout", commandTimeout.ToString());
            attrs.Add("Encrypt Packets", encrypt ? "Yes" : "No");
            attrs.Add("Encoding", Unicode ? "UTF-16 (NVARCHAR)" : "ASCII (VARCHAR)");

            return attrs;
        }

        /// <summary>
        /// Opens and closes a fresh connection as a probe. Success appends Running and returns
        /// true; failure appends the exception message and returns false instead of throwing.
        /// </summary>
        public override Boolean GetStatus(out String message)
        {
            message = String.Format("Saving data to SQL Server database\r\n" +
                                    "  Host:  {0}\r\n" +
                                    "  Database:  {1}\r\n",
                                    host,
                                    database);

            try
            {
                SqlServerBase sqlServer = new SqlServerBase(this);
                sqlServer.Open();
                sqlServer.Close();

                message += "  Status:  Running";
                return true;
            }
            catch (Exception ex)
            {
                message += String.Format("  Status:  Unable to connect. {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Validates first, so a missing host, database or user throws before any connection is
        /// made. The role picks the class: the three log repository roles and Undefined use
        /// LMSqlServer, and every other role uses SqlServerBase. The existence check and creation
        /// run on the OpenRoot connection, which is then closed and reopened with Open before the
        /// role-specific Initialize runs.
        /// </summary>
        public override void Initialize(DataProviderRoles role, UInt16 commandId, IClientObserver observer)
        {
            ValidateConfiguration();

            SqlServerBase sqlServer = new SqlServerBase(this);

            try
            {
                observer.RequestSent(commandId, String.Format("Initializing '{0}' database ...", database));                

                switch (role)
                {
                    case DataProviderRoles.History:
                        sqlServer = new SqlServerBase(this);
                        break;

                    case DataProviderRoles.LogRepository:
                    case DataProviderRoles.ArchiveLogRepository:
                    case DataProviderRoles.AuxilaryLogRepository:
                    case DataProviderRoles.Undefined:
                        sqlServer = new LogRepository.SqlServer.LMSqlServer(this);
                        break;

                    default:
                        sqlServer = new SqlServerBase(this);
                        break;
                }

                sqlServer.OpenRoot();

                if (!sqlServer.DatabaseExists)
                {
                    observer.RequestSent(commandId, String.Format("'{0}' database does not exist.  Creating...", database));

                    // The data path comes from the first column of the first row and is passed
                    // into the CREATE statement; no rows aborts creation with an exception.
                    System.Data.DataTable dtPath = sqlServer.ExecuteQuery(BaseSqlServerResources.QUERY_DATA_PATH);

                    if ((dtPath.Rows.Count == 0))
                    {
                        throw new Exception("Unable to create database.  Data path query failed to return results.");
                    }

                    string dataPath = SqlServerBase.GetString(dtPath.Rows[0], 0);
                    string cmd;
                    
                    // Primary and archive log repositories get CREATE_LARGE_DATABASE; every other
                    // role, including auxiliary, gets CREATE_DATABASE.
                    switch (role)
                    {
                        case DataProviderRoles.LogRepository:
                        case DataProviderRoles.ArchiveLogRepository:
                            cmd = string.Format(BaseSqlServerResources.CREATE_LARGE_DATABASE, database, dataPath);
                            break;

                        default:
                            cmd = string.Format(BaseSqlServerResources.CREATE_DATABASE, database, dataPath);
                            break;
                    }

                    sqlServer.Execute(cmd);
                }

                sqlServer.Close();
                sqlServer.Open();

                sqlServer.Initialize(commandId, observer);

                observer.RequestSent(commandId, "Initialized");
            }
            finally
            {
                // Closes whichever instance the role switch chose, on both success and failure.
                sqlServer.Close();
            }
        }

        /// <summary>
        /// A GetStatus without the message: any exception while opening maps to false.
        /// </summary>
        public override Boolean IsAlive()
        {
            try
            {
                SqlServerBase sqlServer = new SqlServerBase(this);
                sqlServer.Open();
                sqlServer.Close();

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Writes the base part first, then the version byte, then the fields in the order the
        /// BinaryReader constructor reads them, with user and password through
        /// CryptographyHelper.Encrypt. Afterwards the object counts as saved, because isDirty and
        /// isNew are cleared.
        /// </summary>
        public override void SerializeOut(System.IO.BinaryWriter bw)
        {
            // Base
            base.SerializeOut(bw);

            // Serialize
            bw.Write(SqlServerDataProviderCfg.VERSION_1);

            bw.Write(host);
            bw.Write(database);
            bw.Write(integratedSecurity);
            bw.Write(CryptographyHelper.Encrypt(user));
            bw.Write(CryptographyHelper.Encrypt(pswd));
            bw.Write(connectionTimeout);
            bw.Write(commandTimeout);
            bw.Write(encrypt);
            bw.Write(Unicode);

            isDirty = false;
            isNew = false;
        }

        /// <summary>
        /// Goes through the property setters, so any value that changes also sets isDirty. Host
        /// starts empty, so ValidateConfiguration and Test fail until a host is entered. The other
        /// defaults are SQL authentication, connection timeout 30, command timeout 300, no packet
        /// encryption and non-Unicode (VARCHAR) columns.
        /// </summary>
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            Host = string.Empty;

            // The default database name depends on the role; a role with no case keeps whatever
            // Database already held.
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

                default:
                    break;
            }

            IntegratedSecurity = false;
            User = string.Empty;
            Pswd = string.Empty;
            ConnectionTimeout = 30;
            CommandTimeout = 300;
            Encrypt = false;

            Unicode = false;
        }

        /// <summary>
        /// Checks the host and the user, but not the database, then hands the actual connection
        /// attempt to SqlServerBase.Test.
        /// </summary>
        public override void Test(UInt16 commandId, IClientObserver observer)
        {
            if (String.IsNullOrEmpty(host))
            {
                throw new Exception("Please specify a host.");
            }

            if ((!integratedSecurity) && (String.IsNullOrEmpty(user)))
            {
                throw new Exception("Please specify a username.");
            }

            SqlServerBase sqlServer = new SqlServerBase(this);
            sqlServer.Test(commandId, observer);
        }

        /// <summary>
        /// Throws on the first missing value, checked in this order: host, then database, then user
        /// when SQL authentication is used.
        /// </summary>
        public override void ValidateConfiguration()
        {
            if (String.IsNullOrEmpty(host))
            {
                throw new Exception("Please specify a host.");
            }

            if (String.IsNullOrEmpty(database))
            {
                throw new Exception("Please specify a database.");
            }

            if ((!integratedSecurity) && (String.IsNullOrEmpty(user)))
            {
                throw new Exception("Please specify a username.");
            }
        }

        /// <summary>
        /// Compares every persisted field of this class, including password and Unicode; the base
        /// part of the configuration is not compared.
        /// </summary>
        public override Boolean Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            SqlServerDataProviderCfg cfg = obj as SqlServerDataProviderCfg;
            if (cfg == null)
            {
                return false;
            }
            if (host != cfg.host)
            {
                return false;
            }
            if (database != cfg.database)
            {
                return false;
            }
            if (integratedSecurity != cfg.integratedSecurity)
            {
                return false;
            }
            if (user != cfg.user)
            {
                return false;
            }
            if (pswd != cfg.pswd)
            {
                return false;
            }
            if (connectionTimeout != cfg.connectionTimeout)
            {
                return false;
            }
            if (commandTimeout != cfg.commandTimeout)
            {
                return false;
            }
            if (encrypt != cfg.encrypt)
            {
                return false;
            }
            if (Unicode != cfg.Unicode)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Two configurations target the same place when host and database match by exact string
        /// comparison; credentials, timeouts and encoding are ignored.
        /// </summary>
        public override Boolean IsTargetEquivelent(BaseDataProviderCfg obj)
        {
            if (this == obj)
            {
                return true;
            }

            SqlServerDataProviderCfg cfg = obj as SqlServerDataProviderCfg;
            if (cfg == null)
            {
                return false;
            }
            if (host != cfg.host)
            {
                return false;
            }
            if (database != cfg.database)
            {
                return false;
            }

            return true;
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Assigns the database field rather than the Database property. AuxilaryLogRepository and
        /// Undefined keep the current name.
        /// </summary>
        public override void OnRoleUpdated()
        {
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

                case DataProviderRoles.AuxilaryLogRepository:
                    break;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Collects the history-role columns. For every host and template pair it adds the history
        /// table's message column (1024), plus a key column (260) when the history object is a
        /// collection-monitor type, then the message column of each auto-config and report history
        /// table. Example: 3 hosts and 4 templates give 12 message entries before the auto-config
        /// and report ones.
        /// </summary>
        private List<TableColumnToAlter> GetTablesToUpdate()
        {
            List<TableColumnToAlter> list = new List<TableColumnToAlter>();

            foreach (Hosts.HostCfg host in dataProviderCfg.Dats.HostsDat.Items)
            {
                foreach (Templates.TemplateCfg template in dataProviderCfg.Dats.TemplatesDat.Items)
                {
                    Monitors.HostTemplateContainer hostTemplateBinding = new Monitors.HostTemplateContainer(host, template);
                    History.SqlServer.HistorySqlServer historyRepository = (History.SqlServer.HistorySqlServer)History.HistoryFactory.Create(dataProviderCfg, hostTemplateBinding, null);

                    list.Add(new TableColumnToAlter(historyRepository.TableName, "message", 1024));

                    History.SqlServer.BaseCollectionMonitorHistorySqlServer hsc = historyRepository as History.SqlServer.BaseCollectionMonitorHistorySqlServer;
                    if (hsc != null)
                    {
                        list.Add(new TableColumnToAlter(hsc.TableName, "key", 260));
                    }
                }
            }

            foreach (AutoConfigs.AutoConfigCfg autoConfig in dataProviderCfg.Dats.AutoConfigsDat.Items)
            {
                History.SqlServer.HistorySqlServer historyRepository = new History.SqlServer.HistorySqlServer(this, autoConfig, null);

                list.Add(new TableColumnToAlter(historyRepository.TableName, "message", 1024));
            }

            foreach (Reports.ReportCfg report in dataProviderCfg.Dats.ReportsDat.Items)
            {
                History.SqlServer.HistorySqlServer historyRepository = new History.SqlServer.HistorySqlServer(this, report, null);

                list.Add(new TableColumnToAlter(historyRepository.TableName, "message", 1024));
            }

            return list;
        }

        #endregion
    }
}
