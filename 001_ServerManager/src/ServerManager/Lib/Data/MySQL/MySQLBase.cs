using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using MySql.Data.MySqlClient;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Data.MySQL
{
    public class MySQLBase : DBBase
    {
        /// <summary>
        /// MySQL limits identifiers to 64 characters; EscapeTableName truncates to this.
        /// </summary>
        const int MAX_TABLENAME_LENGTH = 64;
        /// <summary>
        /// Error code for object not found
        /// </summary>
        /// <remarks>
        /// This error indicates that the table does not exist
        /// </remarks>
        public const Int32 OBJECT_NOT_FOUND = 1146; //(0x0000047A)

        public const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Maximum length of string
        /// </summary>
        public const int MAX_STRING_LENGTH = 8000;

        MySQLDataProviderCfg cfg;
        MySqlConnection c;
        MySqlTransaction t;

        /// <summary>
        /// Constructor
        /// </summary>
        public MySQLBase(MySQLDataProviderCfg cfg)
        {
            // Only this constructor keeps the configuration; with the other one Cfg returns null.
            this.cfg = cfg;
            Host = cfg.Host;
            Database = cfg.Database;
            Username = cfg.User;
            Password = cfg.Pswd;
            connectionTimeout = cfg.ConnectionTimeout;
            commandTimeout = cfg.CommandTimeout;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MySQLBase(string host, string database, string userName, string password, int connectionTimeout, int commandTimeout)
        {
            Host = host;
            Database = database;
            Username = userName;
            Password = password;
            this.connectionTimeout = connectionTimeout;
            this.commandTimeout = commandTimeout;
        }

        public MySQLDataProviderCfg Cfg { get { return cfg; } }

        #region "Connection"

        /// <summary>
        /// Create and open a database connection
        /// </summary>
        public override void Open()
        {
            Open(GetConnectionString(false));
        }

        void Open(string connectionString)
        {
            MySqlConnection conn = new MySqlConnection(connectionString);
            conn.Open();
            c = conn;
        }

        public void OpenRoot()
        {
            // Leaves out the Database setting, so the connection does not depend on the configured
            // database existing.
            Open(GetConnectionString(false, false));
        }

        /// <summary>
        /// Gets connection string
        /// </summary>
        public string GetConnectionString(bool showUser)
        {
            // The parameter asks for the display form, which masks the password; Open uses the
            // unmasked form.
            return GetConnectionString(showUser, true);
        }

        string GetConnectionString(bool isForDisplay, bool connectToDatabase)
        {
            string hostname = Host;
            string port = null;

            // Only a single colon is read as a port: "db1:3307" gives Server=db1;Port=3307. A host
            // with more colons is used whole.
            string[] ary = hostname.Split(':');
            if (ary != null && ary.Length == 2)
            {
                hostname = ary[0];
                port = ary[1];
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Server={0};", hostname);
            if (port != null)
                sb.AppendFormat("Port={0};", port);

            if (connectToDatabase)
                sb.AppendFormat("Database={0};", Database);
            string s = !isForDisplay ? Password : StringHelper.MaskString(Password);
            sb.AppendFormat("User Id={0};Password={1};Connect Timeout={2}", Username, s, connectionTimeout);

            return sb.ToString();
        }

        /// <summary>
        /// Closes the connection.
        /// </summary>
        public override void Close()
        {
            // Any uncommitted transaction is rolled back before the connection is closed.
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
                observer.RequestSent(commandId, string.Format("Opening connection... Host: {0}  Database: {1}  Username: {2}", Host, Database, Username));
                Open();
                observer.RequestSent(commandId, string.Format("Successfully connected to database."));
            }
            finally
            {
                Close();
            }
        }

        public bool IsOpen { get { return (c != null); } }

        /// <summary>
        /// Gets whether or not we are in a transaction
        /// </summary>
        public bool IsTransacted { get { return (t != null); } }

        public override void BeginTransaction()
        {
            // Opens on demand; the connection then stays open until Close, and Execute and
            // ExecuteQuery reuse it.
            if (c == null) Open();

            t = c.BeginTransaction();
        }

        public override void CommitTransaction()
        {
            // Must follow BeginTransaction; with no transaction t is null and this throws.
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

        #endregion
        #region "SQL Helper"

        /// <summary>
        /// Delete all records in table
        /// </summary>
        public override void DeleteAllRecords(string table)
        {
            if (TableExists(table))
                Execute(string.Format(BaseMySQLResources.DELETE_ALL_RECORDS, table));
        }

        /// <summary>
        /// Drops the specified table
        /// </summary>
        public override void DropTable(string table)
        {
            // Unlike DeleteAllRecords, this does not check that the table exists first.
            Execute(string.Format(BaseMySQLResources.DROP_TABLE, table));
        }

        /// <summary>
        /// Escapes the table name for MySql.
        /// </summary>
        public override string EscapeTableName(string val)
        {
            // "my table.v2" becomes "mytable_v2", then is cut to 64 characters.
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
            string s = string.Format(BaseMySQLResources.QUERY_TABLE_EXISTS, EscapeString(table));

            DataTable dt = ExecuteQuery(s);
            // LIKE treats '_' and '%' as wildcards, so only a case-insensitive exact match on the
            // first row counts.
            if (dt.Rows.Count > 0 && string.Compare(table, (string)dt.Rows[0][0], true) == 0)
                return true;

            return false;
        }

        /// <summary>
        /// Executes SQL
        /// </summary>
        public override void Execute(string sqlcmd)
        {
            // A connection opened here is closed here; an existing connection, and any transaction
            // on it, is left open.
            bool opened = false;
            try
            {
                if (c == null)
                {
                    Open();
                    opened = true;
                }

                MySqlCommand cmd = new MySqlCommand(sqlcmd, c);
                cmd.CommandTimeout = commandTimeout;
                if (t != null)
                    cmd.Transaction = t;
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (opened)
                    Close();
            }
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

                MySqlCommand cmd = new MySqlCommand(sqlcmd, c);

                cmd.CommandTimeout = commandTimeout;
                if (t != null)
                    cmd.Transaction = t;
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
            bool opened = false;
            try
            {
                if (c == null)
                {
                    Open();
                    opened = true;
                }

                MySqlCommand cmd = new MySqlCommand(sqlcmd, c);
                cmd.CommandTimeout = commandTimeout;
                if (t != null)
                    cmd.Transaction = t;

                using (MySqlDataAdapter sda = new MySqlDataAdapter(cmd))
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
        /// Executes SQL and returns the first identity field
        /// </summary>
        public override int ExecuteQueryIdentity(string sqlcmd)
        {
            int id = -1;
            DataTable dt = ExecuteQuery(sqlcmd);
            if (dt.Rows.Count > 0)
            {
                // Returns -1 when the query gives no rows.
                id = Convert.ToInt32(dt.Rows[0][0]);
            }
            return id;
        }

        /// <summary>
        /// Executes data reader
        /// </summary>
        public override DbDataReader ExecuteReader(string sqlcmd)
        {
            // Uses the current connection as is, so Open must be called first and the reader
            // consumed before Close.
            MySqlCommand cmd = new MySqlCommand(sqlcmd, c);
            cmd.CommandTimeout = commandTimeout;
            return cmd.ExecuteReader();
        }

        /// <summary>
        /// Converts DateTime to MySql-formatted date time string.
        /// </summary>
        /// <remarks>
        /// MySql does not provide a means of escaping date's so we always need to do this
        /// </remarks>
        public static string FormatDateTime(DateTime dt)
        {
            return dt.ToString(DATE_TIME_FORMAT, CultureInfo.InvariantCulture);
        }


        public string FormatDateTimeEx(DateTime val, bool nullable)
        {
            // Ticks 0 is DateTime.MinValue; for nullable columns it becomes an unquoted SQL null.
            if ((val.Ticks == 0) && nullable)
                return "null";

            return "'" + FormatDateTime(val) + "'";
        }

        #endregion
        #region "Formatting"

        /// <summary>
        /// Escapes a string value for MySql
        /// </summary>
        public override string EscapeString(string val)
        {
            //only applies to strings
            if (val == null || val.Length <= 0)
                return val;

            //escape single quotes
            if (val.Contains("'"))
                val = val.Replace("'", "''");

            //escape open single quote
            if (val.Contains("‘"))
                val = val.Replace("‘", "''");

            //escape close single quotes
            if (val.Contains("’"))
                val = val.Replace("’", "''");

            // escape backslashes
            if (val.Contains(@"\"))
                val = val.Replace(@"\", @"\\"); // mysql uses "\\" as escape sequence

            return val;
        }

        /// <summary>
        /// Escapes the value, then cuts it to the given number of single-byte characters.
        /// </summary>
        public string EscapeString(string val, int maxSingleByteCharacters)
        {
            return TruncateString(EscapeString(val), maxSingleByteCharacters);
        }

        /// <summary>
        /// Truncates the string to the specified number of (single-byte) 
        /// characters allocated.  (If multi-byte characters are present, 
        /// the resulting truncated string may be less than the number of 
        /// characters specified.)
        /// </summary>
        /// <param name="val">Value to truncate</param>
        /// <param name="maxCharacters">No. of maximum single-byte characters allotted</param>
        /// <returns>The truncated string</returns>
        public string TruncateString(string val, int maxCharacters)
        {
            if (val == null || val.Length <= 0)
                return val;

            //limit to the maximum string length
            maxCharacters = Math.Min(maxCharacters, MAX_STRING_LENGTH);

            if (val.Length <= maxCharacters)
                return val;

            return Trim(val.Substring(0, maxCharacters));
        }

        /// <summary>
        /// Parameterizes the string by putting single quotes around the string
        /// </summary>
        public string ParameterizeString(string val)
        {
            // Both null and empty strings become an unquoted SQL null.
            if (!string.IsNullOrEmpty(val))
                return string.Format("'{0}'", val);
            return "null";
        }

        /// <summary>
        /// Formats the string by escaping it and putting single quotes around the string
        /// </summary>
        public string FormatString(string val, int maxSingleByteCharacters)
        {
            // Escaping happens before truncation, so the limit applies to the escaped text.
            val = EscapeString(val);
            val = TruncateString(val, maxSingleByteCharacters);
            return ParameterizeString(val);
        }

        #endregion
        #region "Utility"
        /// <summary>
        /// Gets the record count for specified table
        /// </summary>
        public int GetRecordCount(string table)
        {
            string s = string.Format(BaseMySQLResources.QUERY_RECORD_COUNT, table);
            return ExecuteQueryIdentity(s);
        }

        /// <summary>
        /// Gets the table size for the specified table
        /// </summary>
        public UInt64[] GetTableSize(string table)
        {
            UInt64[] ary = new UInt64[2];
            string s = string.Format(BaseMySQLResources.QUERY_TABLE_SIZE, EscapeString(table));

            DataTable dt = ExecuteQuery(s);
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                // Data length goes in element 0 and index length in element 1; with no matching
                // row both stay 0.
                ary[0] = (UInt64)dr["Data_length"];
                ary[1] = (UInt64)dr["Index_length"];
            }

            return ary;
        }
        #endregion



    }
}
