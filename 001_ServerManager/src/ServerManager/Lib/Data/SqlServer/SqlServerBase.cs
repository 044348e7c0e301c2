using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Data.SqlServer
{
    /// <summary>
    /// Connection and SQL helpers for a SQL Server database: the base of the SQL Server history
    /// stores and log repository, and the SQL Server monitor's connection.
    /// </summary>
    public class SqlServerBase : DBBase
    {
        /// <summary>
        /// SQL Server limits identifiers to 128 characters; EscapeTableName truncates to this.
        /// </summary>
        const int MAX_TABLENAME_LENGTH = 128;
        /// <summary>
        /// Error code for "invalid object name" (the table does not exist).
        /// </summary>
        public const Int32 OBJECT_NOT_FOUND = 208;

        public const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss.fff";
        /// <summary>
        /// Maximum length of a varchar value.
        /// </summary>
        public const int MAX_STRING_LENGTH = 8000;
        /// <summary>
        /// Maximum length of an nvarchar value.
        /// </summary>
        public const int MAX_UNICODE_STRING_LENGTH = 4000;
        /// <summary>
        /// A SQL null, for values put into statement text.
        /// </summary>
        public const string NULL_VALUE = "null";

        SqlServerDataProviderCfg cfg;
        string instance;
        bool integratedSecurity;
        bool encrypt;
        SqlConnection c;
        SqlTransaction t;

        /// <summary>
        /// Constructor
        /// </summary>
        public SqlServerBase(SqlServerDataProviderCfg cfg)
        {
            // Only this constructor keeps the configuration; with the other one Cfg returns null.
            this.cfg = cfg;
            Host = cfg.Host;
            Database = cfg.Database;
            Username = cfg.User;
            Password = cfg.Pswd;
            integratedSecurity = cfg.IntegratedSecurity;
            encrypt = cfg.Encrypt;
            connectionTimeout = cfg.ConnectionTimeout;
            commandTimeout = cfg.CommandTimeout;
        }

        /// <summary>
        /// Constructor; an instance name, when given, is added to the host as host\instance.
        /// </summary>
        public SqlServerBase(string host, string instance, string database, bool integratedSecurity, string userName, string password, int connectionTimeout, int commandTimeout, bool encrypt)
        {
            Host = host;
            this.instance = instance;
            Database = database;
            this.integratedSecurity = integratedSecurity;
            Username = userName;
            Password = password;
            this.connectionTimeout = connectionTimeout;
            this.commandTimeout = commandTimeout;
            this.encrypt = encrypt;
        }

        public SqlServerDataProviderCfg Cfg { get { return cfg; } }

        #region "Connection"

        string DataSource
        {
            get { return string.IsNullOrEmpty(instance) ? Host : Host + "\\" + instance; }
        }

        /// <summary>
        /// Create and open a database connection
        /// </summary>
        public override void Open()
        {
            Open(GetConnectionString(false, true));
        }

        /// <summary>
        /// Opens a connection without the Database setting, so it does not depend on the
        /// configured database existing.
        /// </summary>
        public void OpenRoot()
        {
            Open(GetConnectionString(false, false));
        }

        void Open(string connectionString)
        {
            SqlConnection conn = new SqlConnection(connectionString);
            conn.Open();
            c = conn;
        }

        /// <summary>
        /// Gets the connection string; showUser asks for the display form, which masks the password.
        /// </summary>
        public string GetConnectionString(bool showUser)
        {
            return GetConnectionString(showUser, true);
        }

        string GetConnectionString(bool isForDisplay, bool connectToDatabase)
        {
            SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder();
            sb.DataSource = DataSource;
            if (connectToDatabase && !string.IsNullOrEmpty(Database))
                sb.InitialCatalog = Database;
            if (integratedSecurity)
                sb.IntegratedSecurity = true;
            else
            {
                sb.UserID = Username ?? string.Empty;
                sb.Password = !isForDisplay ? (Password ?? string.Empty) : StringHelper.MaskString(Password);
            }
            sb.ConnectTimeout = connectionTimeout;
            sb.Encrypt = encrypt;
            return sb.ConnectionString;
        }

        /// <summary>
        /// Where the connection goes, for messages: server, database and how it signs in.
        /// </summary>
        public string ConnectionDisplayString
        {
            get
            {
                string s = string.IsNullOrEmpty(Database) ? string.Format("Host: {0}", DataSource) : string.Format("Host: {0}  Database: {1}", DataSource, Database);
                return integratedSecurity ? s + "  (integrated security)" : s + string.Format("  Username: {0}", Username);
            }
        }

        /// <summary>
        /// Closes the connection; any uncommitted transaction is rolled back first.
        /// </summary>
        public override void Close()
        {
            Rollback();

            if (c != null)
            {
                c.Close();
                c = null;
            }
        }

        /// <summary>
        /// Tests the connection
        /// </summary>
        public override void Test(UInt16 commandId, IClientObserver observer)
        {
            try
            {
                observer.RequestSent(commandId, string.Format("Opening connection... {0}", ConnectionDisplayString));
                Open();
                observer.RequestSent(commandId, "Successfully connected to database.");
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Checks that the open connection answers a query; throws when it does not.
        /// </summary>
        public void CheckConnection()
        {
            ExecuteQuery("SELECT 1");
        }

        public bool IsOpen { get { return (c != null); } }

        /// <summary>
        /// Gets whether or not we are in a transaction
        /// </summary>
        public bool IsTransacted { get { return (t != null); } }

        public override void BeginTransaction()
        {
            // Opens on demand; the connection then stays open until Close.
            if (c == null) Open();

            t = c.BeginTransaction();
        }

        public override void CommitTransaction()
        {
            t.Commit();
            t = null;
        }

        public override void Rollback()
        {
            if (t != null)
            {
                try
                {
                    t.Rollback();
                }
                catch (Exception) { }

                t = null;
            }
        }

        /// <summary>
        /// Whether the configured database exists on the server (asked on the open connection).
        /// </summary>
        public bool DatabaseExists
        {
            get
            {
                DataTable dt = ExecuteQuery(BaseSqlServerResources.QUERY_DATABASE_EXISTS, new SqlParameter("@name", Database));
                return dt.Rows.Count > 0;
            }
        }

        #endregion
        #region "SQL Helper"

        /// <summary>
        /// Delete all records in table
        /// </summary>
        public override void DeleteAllRecords(string table)
        {
            if (TableExists(table))
                Execute(string.Format(BaseSqlServerResources.DELETE_ALL_RECORDS, table));
        }

        /// <summary>
        /// Drops the specified table
        /// </summary>
        public override void DropTable(string table)
        {
            Execute(string.Format(BaseSqlServerResources.DROP_TABLE, table));
        }

        /// <summary>
        /// Escapes the table name for SQL Server: "my table.v2" becomes "mytable_v2", cut to 128
        /// characters.
        /// </summary>
        public override string EscapeTableName(string val)
        {
            val = val.Replace(" ", "");
            val = val.Replace(".", "_");
            if (val.Length > MAX_TABLENAME_LENGTH)
                val = val.Substring(0, MAX_TABLENAME_LENGTH);

            return val;
        }

        /// <summary>
        /// Tests to see if the table exists
        /// </summary>
        public override bool TableExists(string table)
        {
            DataTable dt = ExecuteQuery(BaseSqlServerResources.QUERY_TABLE_EXISTS, new SqlParameter("@table", table));
            return dt.Rows.Count > 0;
        }

        /// <summary>
        /// Whether the column of the table has the given data type (e.g. "varchar").
        /// </summary>
        public bool IsColumnType(string type, string table, string column)
        {
            DataTable dt = ExecuteQuery(BaseSqlServerResources.QUERY_COLUMN_TYPE, new SqlParameter("@table", table), new SqlParameter("@column", column));
            return dt.Rows.Count > 0 && string.Compare(GetString(dt.Rows[0], 0), type, true) == 0;
        }

        SqlCommand CreateCommand(string sqlcmd, SqlParameter[] parameters)
        {
            SqlCommand cmd = new SqlCommand(sqlcmd, c);
            cmd.CommandTimeout = commandTimeout;
            if (t != null)
                cmd.Transaction = t;
            if (parameters != null)
                cmd.Parameters.AddRange(parameters);
            return cmd;
        }

        /// <summary>
        /// Executes SQL. A connection opened here is closed here; an existing connection, and any
        /// transaction on it, is left open.
        /// </summary>
        public override void Execute(string sqlcmd)
        {
            ExecuteNonQuery(sqlcmd);
        }

        /// <summary>
        /// Executes a non query SQL and returns the no. of rows affected by the execution
        /// </summary>
        public int ExecuteNonQuery(string sqlcmd)
        {
            bool opened = false;
            try
            {
                if (c == null)
                {
                    Open();
                    opened = true;
                }
                using (SqlCommand cmd = CreateCommand(sqlcmd, null))
                    return cmd.ExecuteNonQuery();
            }
            finally
            {
                if (opened)
                    Close();
            }
        }

        /// <summary>
        /// Executes query
        /// </summary>
        public override DataTable ExecuteQuery(string sqlcmd)
        {
            return ExecuteQuery(sqlcmd, null);
        }

        DataTable ExecuteQuery(string sqlcmd, params SqlParameter[] parameters)
        {
            bool opened = false;
            try
            {
                if (c == null)
                {
                    Open();
                    opened = true;
                }
                using (SqlCommand cmd = CreateCommand(sqlcmd, parameters))
                using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                {
                    DataTable dt = new DataTable("tmp");
                    sda.Fill(dt);
                    return dt;
                }
            }
            finally
            {
                if (opened)
                    Close();
            }
        }

        /// <summary>
        /// Executes SQL and returns the first column of the first row, or -1 when there are no rows
        /// </summary>
        public override int ExecuteQueryIdentity(string sqlcmd)
        {
            DataTable dt = ExecuteQuery(sqlcmd);
            if (dt.Rows.Count > 0 && dt.Rows[0][0] != DBNull.Value)
                return Convert.ToInt32(dt.Rows[0][0]);
            return -1;
        }

        /// <summary>
        /// Executes data reader on the current connection: Open must be called first and the reader
        /// consumed before Close.
        /// </summary>
        public override DbDataReader ExecuteReader(string sqlcmd)
        {
            SqlCommand cmd = CreateCommand(sqlcmd, null);
            return cmd.ExecuteReader();
        }

        /// <summary>
        /// Converts DateTime to a SQL Server date time string (without quotes).
        /// </summary>
        public static string FormatDateTime(DateTime dt)
        {
            return dt.ToString(DATE_TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A quoted date time, or an unquoted SQL null for DateTime.MinValue in a nullable column.
        /// </summary>
        public string FormatDateTimeEx(DateTime val, bool nullable)
        {
            if ((val.Ticks == 0) && nullable)
                return NULL_VALUE;

            return "'" + FormatDateTime(val) + "'";
        }

        #endregion
        #region "Formatting"

        /// <summary>
        /// Escapes a string value for SQL Server (single quotes doubled; typographic quotes taken as
        /// single quotes).
        /// </summary>
        public override string EscapeString(string val)
        {
            if (val == null || val.Length <= 0)
                return val;

            if (val.Contains("‘"))
                val = val.Replace("‘", "'");
            if (val.Contains("’"))
                val = val.Replace("’", "'");
            if (val.Contains("'"))
                val = val.Replace("'", "''");

            return val;
        }

        /// <summary>
        /// Escapes the value, then cuts it to the given number of characters.
        /// </summary>
        public string EscapeString(string val, int maxCharacters)
        {
            return TruncateString(EscapeString(val), maxCharacters);
        }

        /// <summary>
        /// Cuts the string to maxCharacters (at most MAX_STRING_LENGTH), dropping a dangling half
        /// of a doubled quote.
        /// </summary>
        public string TruncateString(string val, int maxCharacters)
        {
            if (val == null || val.Length <= 0)
                return val;

            maxCharacters = Math.Min(maxCharacters, MAX_STRING_LENGTH);

            if (val.Length <= maxCharacters)
                return val;

            return Trim(val.Substring(0, maxCharacters));
        }

        /// <summary>
        /// Puts single quotes around the string (N'...' for a Unicode database); null and empty
        /// strings become an unquoted SQL null.
        /// </summary>
        public string ParameterizeString(string val)
        {
            if (string.IsNullOrEmpty(val))
                return NULL_VALUE;
            return string.Format((cfg != null && cfg.Unicode) ? "N'{0}'" : "'{0}'", val);
        }

        /// <summary>
        /// Formats the string by escaping it, cutting it and putting single quotes around it
        /// </summary>
        public string FormatString(string val, int maxCharacters)
        {
            val = EscapeString(val);
            val = TruncateString(val, maxCharacters);
            return ParameterizeString(val);
        }

        #endregion
        #region "Utility"

        /// <summary>
        /// Gets the record count for specified table
        /// </summary>
        public int GetRecordCount(string table)
        {
            return ExecuteQueryIdentity(string.Format(BaseSqlServerResources.QUERY_RECORD_COUNT, table));
        }

        /// <summary>
        /// Gets the size of the table in bytes: data in element 0, indexes in element 1 (both 0 when
        /// the table is not found).
        /// </summary>
        public UInt64[] GetTableSize(string table)
        {
            UInt64[] ary = new UInt64[2];
            DataTable dt = ExecuteQuery(BaseSqlServerResources.QUERY_TABLE_SIZE, new SqlParameter("@table", table));
            if (dt.Rows.Count > 0)
            {
                ary[0] = (UInt64)GetLong(dt.Rows[0], 0);
                ary[1] = (UInt64)GetLong(dt.Rows[0], 1);
            }
            return ary;
        }

        #endregion
    }
}
