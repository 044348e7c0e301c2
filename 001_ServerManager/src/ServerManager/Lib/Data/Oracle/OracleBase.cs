/*
 * Wraps one Oracle connection and an optional transaction for DBBase callers, builds connection
 * strings from an OracleDataProviderCfg, and adds helpers that turn values into Oracle SQL literal
 * text. The constructor copies the config's host, database, credentials and timeouts into the base
 * fields, and Open builds the connection string and stores the opened connection in c. Execute,
 * ExecuteNonQuery and ExecuteQuery open a connection only when none is held, and they close it
 * again afterwards. A caller that wants several statements on one connection, or inside one
 * transaction, must call Open or BeginTransaction first and Close at the end. The string helpers
 * chain escaping, then truncation, then quoting, while the date and byte helpers produce to_date
 * and HEXTORAW expressions.
 */
using System;
using System.Data;
using System.Text;

using Oracle.DataAccess.Client;

using ServerManager.Lib.Logging;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.Data.Oracle
{
    public class OracleBase : DBBase
    {
        #region Consts

        /// <summary>
        /// Use this when detecting the error code of oracle when inserting data into a table which used to be there before previously, but not anymore.
        /// this means, the table is corrupted or some other trouble shall arise. at this point, the best solution is to drop the table and have a new one generated to use for this day.
        /// </summary>
        public const Int32 OBJECT_NOT_FOUND = 942;

        /// <summary>
        /// Oracle error number for a sequence that does not exist (ORA-02289), kept alongside
        /// OBJECT_NOT_FOUND (ORA-00942).
        /// </summary>
        public const Int32 SEQUENCE_DOES_NOT_EXIST = 2289;

        /// <summary>
        /// Must stay in step with the Oracle mask 'yyyy-mm-dd hh24:mi:ss' in FormatDateTimeEx, so
        /// that text written with this .NET pattern parses back under that to_date mask; change
        /// both together.
        /// </summary>
        public const String DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// varchar2 max length 4000
        /// </summary>
        public const Int32 MAX_STRING_LENGTH = 4000;

        /// <summary>
        /// nvarchar2 max length 2000
        /// </summary>
        public const Int32 MAX_UNICODE_STRING_LENGTH = 2000;

        /// <summary>
        /// Byte cap for RAW data. EntryDataAsSqlString passes it to ByteArrayAsSqlString, which
        /// stops emitting hex after this many bytes.
        /// </summary>
        public const Int32 MAX_RAW_LENGTH = 2000;

        /// <summary>
        /// 11gR2 and below
        /// </summary>
        public const Int32 MAX_TABLE_NAME_LENGTH = 30;

        /// <summary>
        /// 11gR2
        /// If you install Oracle Database 11gR2 database instead, the character limit is precisely 30, which corrects the behavior from Release 2 (11.2).
        /// </summary>
        public const Int32 MAX_LM_USER_TABLE_NAME_LENGTH = 26; // _FH_YYYY_MM_DD
        #endregion

        #region Fields

        /// <summary>
        /// The open connection, or null when closed. IsOpen and the auto-open check in the Execute
        /// methods both test this field.
        /// </summary>
        OracleConnection c;
        /// <summary>
        /// Transaction started by BeginTransaction, or null. Every command built here is enlisted
        /// in it when it is set, and CommitTransaction and Rollback reset it to null.
        /// </summary>
        OracleTransaction t;

        /// <summary>
        /// When true, both connection-string forms use Integrated Security=sspi and leave out the
        /// user id and password.
        /// </summary>
        public Boolean IntegratedSecurity;

        /// <summary>
        /// Selects which connection-string form GetConnectionString builds, EZCONNECT or TNS.
        /// </summary>
        ConnectionTypes connectionType;
        /// <summary>
        /// Kept so the Unicode flag can be read at call time by TruncateString and
        /// ParameterizeString.
        /// </summary>
        OracleDataProviderCfg cfg;

        #endregion

        /// <summary>
        /// Copies the connection settings into the DBBase fields. The Unicode setting is the one
        /// value later read through cfg rather than copied here.
        /// </summary>
        public OracleBase(OracleDataProviderCfg cfg)
        {
            this.cfg = cfg;

            connectionType = cfg.ConnectionType;
            Host = cfg.Host;
            Database = cfg.Database;
            IntegratedSecurity = cfg.IntegratedSecurity;
            Username = cfg.User;
            Password = cfg.Pswd;
            connectionTimeout = cfg.ConnectionTimeout;
            commandTimeout = cfg.CommandTimeout;
        }

        public OracleDataProviderCfg Cfg
        {
            get { return cfg; }
        }

        /// <summary>
        /// c is assigned only after conn.Open succeeds, so a failed open leaves IsOpen false.
        /// </summary>
        public override void Open()
        {
            OracleConnection conn = new OracleConnection(GetConnectionString(false));
            conn.Open();
            c = conn;
        }

        /// <summary>
        /// With showUser true the password goes through StringHelper.MaskString for display, as
        /// Test does; Open passes false to get the real password. Example: EZCONNECT with Host
        /// 'db1', Database 'orcl' and SQL credentials gives 'Data Source=//db1/orcl;User
        /// Id=...;Password=...;'.
        /// </summary>
        public string GetConnectionString(Boolean showUser)
        {
            StringBuilder conn = new StringBuilder();

            switch (connectionType)
            {
                case ConnectionTypes.EZCONNECT:

                    conn.AppendFormat("Data Source=//{0}", Host);

                    // An empty Database yields just '//host' with no service part.
                    if (!string.IsNullOrEmpty(Database))
                        conn.AppendFormat("/{0}", Database);
                        
                    conn.Append(";");

                    if (IntegratedSecurity)
                    {
                        conn.Append("Integrated Security=sspi;");                        
                    }
                    else
                    {
                        conn.AppendFormat("User Id={0};Password={1};", Username, showUser ? StringHelper.MaskString(Password) : Password);
                    }

                    break;

                // TNS form uses Database as the alias name and ignores Host.
                case ConnectionTypes.TNS:

                    if (IntegratedSecurity)
                    {
                        conn.AppendFormat("Data Source={0};Integrated Security=sspi;", Database);
                    }
                    else
                    {
                        conn.AppendFormat("Data Source={0};User Id={1};Password={2};", Database, Username, showUser ? StringHelper.MaskString(Password) : Password);
                    }

                    break;
            }

            // A connectionType that matches neither case returns an empty string.
            return conn.ToString();
        }

        /// <summary>
        /// Rolls back first, so an uncommitted transaction is discarded before the connection goes
        /// away. Does nothing when no connection or transaction is held.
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
        /// Reports the masked connection string, then opens. The finally block closes even when
        /// Open fails, and the exception still reaches the caller.
        /// </summary>
        public override void Test(UInt16 commandId, IClientObserver observer)
        {
            try 
	        {
                observer.RequestSent(commandId, String.Format("Opening connection... {0}", GetConnectionString(true)));
                Open();

                observer.RequestSent(commandId, String.Format("Successfully connected to database."));
	        }	        
	        finally
	        {
		        Close();
	        }
        }

        public Boolean IsOpen
        {
            get { return c != null; }
        }

        public Boolean IsTransacted
        {
            get { return t != null; }
        }

        /// <summary>
        /// Opens a connection if none is held. That connection then stays open until Close, because
        /// the Execute methods close only connections they opened themselves.
        /// </summary>
        public override void BeginTransaction()
        {
            if (c == null)
            {
                Open();
            }

            t = c.BeginTransaction();
        }

        /// <summary>
        /// Clearing t makes later commands run outside any transaction; the connection itself stays
        /// open.
        /// </summary>
        public override void CommitTransaction()
        {
            t.Commit();
            t = null;
        }

        /// <summary>
        /// Errors from the rollback are swallowed so that Close can still release the connection,
        /// and t is cleared either way.
        /// </summary>
        public override void Rollback()
        {
            if (t != null)
            {
                try
                {
                    t.Rollback();
                }
                catch (Exception)
                {
                }

                t = null;
            }
        }

        /// <summary>
        /// Checking existence first turns a missing table into a no-op instead of a database error;
        /// DropTable follows the same pattern.
        /// </summary>
        public override void DeleteAllRecords(string table)
        {
            if (TableExists(table))
            {
                Execute(string.Format(BaseOracleResources.DELETE_ALL_RECORDS, table));
            }
        }

        public override void DropTable(string table)
        {
            if (TableExists(table))
            {
                Execute(string.Format(BaseOracleResources.DROP_TABLE, table));
            }
        }

        /// <summary>
        /// Only spaces are removed and dots replaced, e.g. 'my host.name' becomes 'myhost_name';
        /// other characters pass through unchanged.
        /// </summary>
        public override string EscapeTableName(string val)
        {
            val = val.Replace(" ", "");
            val = val.Replace(".", "_");

            return val;
        }

        /// <summary>
        /// Cuts to MAX_LM_USER_TABLE_NAME_LENGTH (26), not MAX_TABLE_NAME_LENGTH, and logs a
        /// warning. Example: a 30-character name returns its first 26 characters.
        /// </summary>
        public override String TruncateTableName(String val)
        {
            if (val.Length > MAX_LM_USER_TABLE_NAME_LENGTH)
            {
                string ret = val.Substring(0, MAX_LM_USER_TABLE_NAME_LENGTH);
                Logger.Log(Priority.Warning, string.Format("Unable to create user table '{0}'.  Length exceeds {1}.  Name truncated to '{2}'.", val, MAX_LM_USER_TABLE_NAME_LENGTH, ret));
                return ret;
            }
            else
            {
                return val;
            }
        }

        /// <summary>
        /// True when the QUERY_TABLE_EXISTS query returns any row; the table name is formatted into
        /// the query text as given.
        /// </summary>
        public override Boolean TableExists(string table)
        {
            string q = string.Format(BaseOracleResources.QUERY_TABLE_EXISTS, table);
            DataTable dt = ExecuteQuery(q);

            return dt.Rows.Count > 0;
        }

        public Boolean SequenceExists(string sequence)
        {
            string q = string.Format(BaseOracleResources.QUERY_SEQUENCE_EXISTS, sequence);
            DataTable dt = ExecuteQuery(q);
        
            return dt.Rows.Count > 0;
        }

        public void DropSequence(string sequence)
        {
            if (SequenceExists(sequence))
            {
                Execute(string.Format(BaseOracleResources.DROP_SEQUENCE, sequence));
            }
        }

        /// <summary>
        /// o records whether this call opened the connection, so the finally block closes only a
        /// connection it opened. A connection opened by the caller or by BeginTransaction is left
        /// open.
        /// </summary>
        public override void Execute(string sqlcmd)
        {
            bool o = false;

            try
            {               
                if (c == null)
                {
                    Open();
                    o = true;
                }

                OracleCommand cmd = new OracleCommand(sqlcmd, c);
                cmd.CommandTimeout = commandTimeout;

                if (t != null)
                {
                    cmd.Transaction = t;
                }

                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (o)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Same open/close rule as Execute, but returns the affected-row count from the driver.
        /// </summary>
        public int ExecuteNonQuery(string sqlcmd)
        {
            bool o = false;

            try
            {
                if (c == null)
                {
                    Open();
                    o = true;
                }

                OracleCommand cmd = new OracleCommand(sqlcmd, c);
                cmd.CommandTimeout = commandTimeout;

                if (t != null)
                {
                    cmd.Transaction = t;
                }

                return cmd.ExecuteNonQuery();
            }
            finally
            {
                if (o)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Same auto-open rule. Fill buffers the whole result into a DataTable, so the result stays
        /// usable after the finally block closes the connection.
        /// </summary>
        public override DataTable ExecuteQuery(string sqlcmd)
        {
            bool o = false;

            try
            {
                if (c == null)
                {
                    Open();
                    o = true;
                }

                OracleCommand cmd = new OracleCommand(sqlcmd, c);
                cmd.CommandTimeout = commandTimeout;

                if (t != null)
                {
                    cmd.Transaction = t;
                }

                OracleDataAdapter da = new OracleDataAdapter(cmd);
                DataTable dt = new DataTable("tmp");
                da.Fill(dt);
                                
                return dt;
            }
            finally
            {
                if (o)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Returns the first column of the first row converted to Int32, or -1 when no rows come
        /// back. Example: a count query returning 42 yields 42.
        /// </summary>
        public override Int32 ExecuteQueryIdentity(string sqlcmd)
        {
            Int32 id = -1;

            DataTable dt = ExecuteQuery(sqlcmd);

            if (dt.Rows.Count > 0)
            {
                id = Convert.ToInt32(dt.Rows[0][0]);
            }

            return id;
        }

        /// <summary>
        /// Executes a query and returns a DataReader
        /// Pre:  Connection must remain open until entire DataReader has been consumed
        /// </summary>
        public override System.Data.Common.DbDataReader ExecuteReader(string sqlcmd)
        {
            // Unlike the Execute methods, there is no auto-open here: c is used as it is, so Open
            // or BeginTransaction must come first.
            OracleCommand cmd = new OracleCommand(sqlcmd, c);
            cmd.CommandTimeout = commandTimeout;

            if (t != null)
            {
                cmd.Transaction = t;
            }

            return cmd.ExecuteReader();
        }

        #region Formatting

        /// <summary>
        /// Invariant culture keeps the '-' and ':' separators fixed whatever the thread culture is.
        /// </summary>
        public static string FormatDateTime(DateTime dt)
        {
            return dt.ToString(OracleBase.DATE_TIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A DateTime with Ticks 0 (DateTime.MinValue) stands for no value. With nullable true it
        /// becomes the SQL literal null; otherwise it is written as a to_date call like any other
        /// date.
        /// </summary>
        public static string FormatDateTimeEx(DateTime dt, Boolean nullable)
        {
            if ((dt.Ticks == 0) && nullable)
            {
                return "null";
            }
            else
            {
                return string.Format("to_date('{0}', 'yyyy-mm-dd hh24:mi:ss')", dt.ToString(OracleBase.DATE_TIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted literal, e.g. it's becomes
        /// it''s. Null and empty strings are returned unchanged.
        /// </summary>
        public override string EscapeString(string val)
        {
            if ((val != null) && (val.Length > 0))
            {
                return val.Replace("'", "''");
            }
            else
            {
                return val;
            }
        }

        /// <summary>
        /// Escapes the value, then cuts it to maxLength characters.
        /// </summary>
        public string EscapeString(string val, int maxLength)
        {
            val = EscapeString(val);
            // Escaping runs before the cut, so maxLength counts the doubled quotes too.
            if (val != null && val.Length > maxLength)
                val = Trim(val.Substring(0, maxLength));
            return val;
        }

        /// <summary>
        /// The limit depends on cfg.Unicode: 2000 characters for NVARCHAR2 text, 4000 otherwise.
        /// Longer values are cut and passed through Trim. Example: a 2500-character value in
        /// Unicode mode keeps its first 2000 characters.
        /// </summary>
        public string TruncateString(string val)
        {
            if ((val != null) && (val.Length > 0))
            {
                if (cfg.Unicode)
                {
                    if (val.Length <= MAX_UNICODE_STRING_LENGTH)
                    {
                        return val;
                    }
                    else
                    {
                        return Trim(val.Substring(0, MAX_UNICODE_STRING_LENGTH));
                    }
                }
                else
                {
                    if (val.Length <= MAX_STRING_LENGTH)
                    {
                        return val;
                    }
                    else
                    {
                        return Trim(val.Substring(0, MAX_STRING_LENGTH));
                    }
                }
            }
            else
            {
                return val;
            }
        }

        /// <summary>
        /// Uses the 4000-character limit whatever cfg.Unicode says.
        /// </summary>
        public string TruncateAsciiString(string val)
        {
            if ((val != null) && (val.Length > 0))
            {
                if (val.Length <= MAX_STRING_LENGTH)
                {
                    return val;
                }
                else
                {
                    return Trim(val.Substring(0, MAX_STRING_LENGTH));
                }
            }
            else
            {
                return val;
            }
        }

        /// <summary>
        /// Wraps the value in single quotes, with an N prefix in Unicode mode; null or empty
        /// becomes the unquoted literal null. Example: abc becomes N'abc', or 'abc' when Unicode is
        /// off.
        /// </summary>
        public string ParameterizeString(string val)
        {
            if (!string.IsNullOrEmpty(val))
            {
                return string.Format("{0}'{1}'", cfg.Unicode ? "N" : null, val);                
            }
            else
            {
                return "null";
            }
        }

        public string ParameterizeAsciiString(string val)
        {
            if (!string.IsNullOrEmpty(val))
            {
                return string.Format("'{0}'", val);
            }
            else
            {
                return "null";
            }
        }

        /// <summary>
        /// Order matters: escape, then truncate, then quote. The length cap applies to the escaped
        /// text, and the quotes added last are never cut off.
        /// </summary>
        public string FormatString(string val)
        {
            val = EscapeString(val);
            val = TruncateString(val);
            return ParameterizeString(val);
        }

        public string FormatAsciiString(string val)
        {
            val = EscapeString(val);
            val = TruncateAsciiString(val);
            return ParameterizeAsciiString(val);
        }

        public override String EntryDataAsSqlString(byte[] data)
        {
            return ByteArrayAsSqlString(data, MAX_RAW_LENGTH);
        }

        /// <summary>
        /// Emits two uppercase hex digits per byte, stops after maxLength bytes, and wraps the
        /// result in HEXTORAW('...'). Example: bytes 0x0A,0xFF give HEXTORAW('0AFF'). Null or empty
        /// data gives null.
        /// </summary>
        public override String ByteArrayAsSqlString(byte[] data, Int32 maxLength)
        {
            if ((data != null) && (data.Length > 0))
            {
                StringBuilder sb = new StringBuilder(2 + (2 * data.Length));

                for (int i = 0; i < data.Length; i++)
                {
                    if (i >= maxLength)
                    {
                        break;
                    }

                    sb.Append(data[i].ToString("X2"));
                }

                return string.Format("HEXTORAW('{0}')", sb.ToString());
            }
            else
            {
                return string.Format("null");
            }
        }

        #endregion

        #region External

        /// <summary>
        /// Goes through ExecuteQueryIdentity, so -1 means the count query returned no rows.
        /// </summary>
        public int GetRecordCount(string table)
        {
            string q = string.Format(BaseOracleResources.QUERY_RECORD_COUNT, table);
            return ExecuteQueryIdentity(q);
        }

        /// <summary>
        /// Reads the 'size' column of the first row into vals[0]; an empty result leaves it at 0.
        /// </summary>
        public UInt64[] GetTableSize(string table)
        {
            UInt64[] vals = new UInt64[2];

            string q = string.Format(BaseOracleResources.QUERY_TABLE_SIZE, table);
            DataTable dt = ExecuteQuery(q);
            if (dt.Rows.Count > 0)
            {
                vals[0] = Convert.ToUInt64(dt.Rows[0]["size"]);
            }

            return vals;
        }

        #endregion
    }
}
