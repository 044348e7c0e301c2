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
    /// A connection to a SQL Server database: the history, the log repository, the database action
    /// and the SQL Server monitor run their statements through it. Like MySQLBase, a statement run
    /// without an open connection opens one for itself and closes it again.
    /// </summary>
    public class SqlServerBase : DBBase
    {
        /// <summary>
        /// SQL Server limits identifiers to 128 characters; EscapeTableName truncates to this.
        /// </summary>
        const int MAX_TABLENAME_LENGTH = 128;

        public const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss.fff";

        /// <summary>Longest varchar value.</summary>
        public const int MAX_STRING_LENGTH = 8000;

        /// <summary>Longest nvarchar value.</summary>
        public const int MAX_UNICODE_STRING_LENGTH = 4000;

        SqlServerDataProviderCfg cfg;
        string instance;
        bool integratedSecurity;
        bool encrypt;
        bool unicode;
        SqlConnection c;
        SqlTransaction t;

        public SqlServerBase(SqlServerDataProviderCfg cfg)
        {
            // Only this constructor keeps the configuration; with the other one Cfg returns null.
            this.cfg = cfg;
            Host = cfg.Host;
            Database = cfg.Database;
            integratedSecurity = cfg.IntegratedSecurity;
            Username = cfg.User;
            Password = cfg.Pswd;
            connectionTimeout = cfg.ConnectionTimeout;
            commandTimeout = cfg.CommandTimeout;
            encrypt = cfg.Encrypt;
            unicode = cfg.Unicode;
        }

        /// <summary>
        /// A connection to host\instance (host alone when no instance is given).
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

        #region Connection

        public override void Open()
        {
            Open(GetConnectionString(false, true));
        }

        /// <summary>
        /// Opens the server without naming a database, so the connection does not depend on the
        /// configured database existing.
        /// </summary>
        public void OpenRoot()
        {
            Open(GetConnectionString(false, false));
        }

        void Open(string connectionString)
        {
            c = new SqlConnection(connectionString);
            c.Open();
        }

        /// <summary>
        /// The connection string; showUser gives the display form, with the password masked.
        /// </summary>
        public string GetConnectionString(bool showUser)
        {
            return GetConnectionString(showUser, true);
        }

        string GetConnectionString(bool isForDisplay, bool connectToDatabase)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Data Source={0};", string.IsNullOrEmpty(instance) ? Host : Host + "\\" + instance);
            if (connectToDatabase && !string.IsNullOrEmpty(Database))
                sb.AppendFormat("Initial Catalog={0};", Database);
            if (integratedSecurity)
            {
                sb.Append("Integrated Security=SSPI;");
            }
            else
            {
                string s = !isForDisplay ? Password : StringHelper.MaskString(Password);
                sb.AppendFormat("User Id={0};Password={1};", Username, s);
            }
            sb.AppendFormat("Connect Timeout={0}", connectionTimeout);
            if (encrypt)
                sb.Append(";Encrypt=True;TrustServerCertificate=True");
            return sb.ToString();
        }

        /// <summary>
        /// Where the connection goes, for messages.
        /// </summary>
        public string ConnectionDisplayString
        {
            get
            {
                string server = string.IsNullOrEmpty(instance) ? Host : Host + "\\" + instance;
                return string.IsNullOrEmpty(Database) ? server : string.Format("{0}  Database: {1}", server, Database);
            }
        }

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

        public override void Test(UInt16 commandId, IClientObserver observer)
        {
            try
            {
                observer.RequestSent(commandId, string.Format("Opening connection... Host: {0}  Database: {1}  Username: {2}", Host, Database, integratedSecurity ? "(integrated security)" : Username));
                Open();
                CheckConnection();
                observer.RequestSent(commandId, "Successfully connected to database.");
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Runs a trivial statement, so a connection that opened but cannot query fails here.
        /// </summary>
        public void CheckConnection()
        {
            ExecuteQuery("SELECT 1");
        }

        public bool IsOpen { get { return (c != null); } }

        public bool IsTransacted { get { return (t != null); } }

        public override void BeginTransaction()
        {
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

        #endregion

        #region SQL helper

        public override void DeleteAllRecords(string table)
        {
            if (TableExists(table))
                Execute(string.Format("DELETE FROM {0}", table));
        }

        public override void DropTable(string table)
        {
            Execute(string.Format("DROP TABLE {0}", table));
        }

        /// <summary>
        /// Makes a plain identifier: "web-01.evt Security" becomes "web_01_evtSecurity", cut to
        /// 128 characters.
        /// </summary>
        public override string EscapeTableName(string val)
        {
            val = val.Replace(" ", "");
            StringBuilder sb = new StringBuilder(val.Length);
            foreach (char ch in val)
                sb.Append(char.IsLetterOrDigit(ch) || ch == '_' ? ch : '_');
            val = sb.ToString();
            if (val.Length > MAX_TABLENAME_LENGTH)
                val = val.Substring(0, MAX_TABLENAME_LENGTH);

            return val;
        }

        public override bool TableExists(string table)
        {
            DataTable dt = ExecuteQuery("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @table",
                new SqlParameter("@table", table));
            return dt.Rows.Count > 0 && Convert.ToInt32(dt.Rows[0][0]) > 0;
        }

        /// <summary>
        /// Whether the column is of the given data type (e.g. "varchar"), ignoring case.
        /// </summary>
        public bool IsColumnType(string type, string table, string column)
        {
            DataTable dt = ExecuteQuery("SELECT DATA_TYPE FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @table AND COLUMN_NAME = @column",
                new SqlParameter("@table", table), new SqlParameter("@column", column));
            return dt.Rows.Count > 0 && string.Compare(type, Convert.ToString(dt.Rows[0][0]), true) == 0;
        }

        public override void Execute(string sqlcmd)
        {
            ExecuteNonQuery(sqlcmd);
        }

        /// <summary>
        /// Runs the statement and returns the number of rows it changed.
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

                using (SqlCommand cmd = CreateCommand(sqlcmd))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (opened)
                    Close();
            }
        }

        public override DataTable ExecuteQuery(string sqlcmd)
        {
            return ExecuteQuery(sqlcmd, new SqlParameter[0]);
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

                using (SqlCommand cmd = CreateCommand(sqlcmd))
                {
                    cmd.Parameters.AddRange(parameters);
                    using (SqlDataAdapter sda = new SqlDataAdapter(cmd))
                    {
                        DataTable dt = new DataTable("tmp");
                        sda.Fill(dt);
                        return dt;
                    }
                }
            }
            finally
            {
                if (opened)
                    Close();
            }
        }

        /// <summary>
        /// The first column of the first row as an int (an identity or a count), or -1 when the
        /// statement returns no rows.
        /// </summary>
        public override int ExecuteQueryIdentity(string sqlcmd)
        {
            int id = -1;
            DataTable dt = ExecuteQuery(sqlcmd);
            if (dt.Rows.Count > 0 && dt.Rows[0][0] != DBNull.Value)
            {
                id = Convert.ToInt32(dt.Rows[0][0]);
            }
            return id;
        }

        /// <summary>
        /// Uses the current connection as is, so Open must be called first and the reader consumed
        /// before Close.
        /// </summary>
        public override DbDataReader ExecuteReader(string sqlcmd)
        {
            SqlCommand cmd = CreateCommand(sqlcmd);
            return cmd.ExecuteReader();
        }

        SqlCommand CreateCommand(string sqlcmd)
        {
            SqlCommand cmd = new SqlCommand(sqlcmd, c);
            cmd.CommandTimeout = commandTimeout;
            if (t != null)
                cmd.Transaction = t;
            return cmd;
        }

        /// <summary>
        /// A DateTime as a SQL Server date time string, without quotes.
        /// </summary>
        public static string FormatDateTime(DateTime dt)
        {
            return dt.ToString(DATE_TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Formatting

        /// <summary>
        /// Doubles single quotes (also the typographic ones, which SQL Server treats as quotes).
        /// </summary>
        public override string EscapeString(string val)
        {
            if (val == null || val.Length <= 0)
                return val;

            if (val.Contains("'"))
                val = val.Replace("'", "''");
            if (val.Contains("‘"))
                val = val.Replace("‘", "''");
            if (val.Contains("’"))
                val = val.Replace("’", "''");

            return val;
        }

        /// <summary>
        /// The value escaped, cut to maxCharacters and quoted (N'...' for a Unicode database);
        /// null and empty become an unquoted null.
        /// </summary>
        public string FormatString(string val, int maxCharacters)
        {
            if (string.IsNullOrEmpty(val))
                return "null";

            val = EscapeString(val);
            maxCharacters = Math.Min(maxCharacters, unicode ? MAX_UNICODE_STRING_LENGTH : MAX_STRING_LENGTH);
            if (val.Length > maxCharacters)
                val = Trim(val.Substring(0, maxCharacters));

            return string.Format(unicode ? "N'{0}'" : "'{0}'", val);
        }

        #endregion

        #region Utility

        public int GetRecordCount(string table)
        {
            return ExecuteQueryIdentity(string.Format("SELECT COUNT(*) FROM {0}", table));
        }

        /// <summary>
        /// Bytes of data (element 0) and of indexes (element 1) of the table.
        /// </summary>
        public UInt64[] GetTableSize(string table)
        {
            UInt64[] ary = new UInt64[2];
            DataTable dt = ExecuteQuery("EXEC sp_spaceused @table", new SqlParameter("@table", table));
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                ary[0] = ParseSize(Convert.ToString(dr["data"]));
                ary[1] = ParseSize(Convert.ToString(dr["index_size"]));
            }
            return ary;
        }

        /// <summary>
        /// sp_spaceused gives sizes as "1234 KB".
        /// </summary>
        static UInt64 ParseSize(string s)
        {
            UInt64 kb;
            if (s != null && UInt64.TryParse(s.Replace("KB", "").Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out kb))
                return kb * 1024;
            return 0;
        }

        #endregion
    }
}
