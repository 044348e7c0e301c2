// Stand-in for Oracle.DataAccess.Client (ODP.NET), which no package registry serves for net48 here
// and whose server cannot be had. The connection, command, adapter, transaction and exception the
// callers use hand the SQL on to MariaDB through MySql.Data, with the session in MariaDB's Oracle
// mode (sql_mode=ORACLE: VARCHAR2, NUMBER, sequences, ...). What that mode lacks is rewritten here:
// ":name" parameters, to_date masks, to_char with one argument, hextoraw (MariaDB's unhex), the national types (nvarchar2,
// nchar, nclob become utf8mb4 varchar2, char, clob) and the data dictionary views user_tables,
// user_all_tables, all_tables (of the current database), user_sequences, user_tab_columns and user_segments.
// MariaDB's error numbers are given their Oracle numbers where the callers test them.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleConnection : DbConnection
    {
        private readonly MySqlConnection inner = new MySqlConnection();
        private string connectionString;

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal MySqlConnection Inner { get { return inner; } }

        /// <summary>
        /// An ODP.NET connection string. "Data Source" is an EZCONNECT "//host[:port][/database]" or a
        /// name that is taken the same way ("host[:port][/database]"); the port defaults to MariaDB's
        /// 3306. "Integrated Security" signs in as the operating system user without a password.
        /// </summary>
        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value;
                inner.ConnectionString = ToMySql(value);
            }
        }

        internal static string ToMySql(string oracle)
        {
            DbConnectionStringBuilder source = new DbConnectionStringBuilder { ConnectionString = oracle ?? string.Empty };
            MySqlConnectionStringBuilder target = new MySqlConnectionStringBuilder();
            object value;
            if (source.TryGetValue("Data Source", out value))
            {
                Match m = Regex.Match(((string)value).Trim(), @"^(//)?(?<host>\[[^\]]+\]|[^:/]+)(:(?<port>\d+))?(/(?<db>[^:/]+))?");
                if (!m.Success)
                    throw new ArgumentException("Unsupported Data Source: " + value);
                target.Server = m.Groups["host"].Value.Trim('[', ']');
                target.Port = m.Groups["port"].Success ? uint.Parse(m.Groups["port"].Value) : 3306;
                if (m.Groups["db"].Success)
                    target.Database = m.Groups["db"].Value;
            }
            if (source.TryGetValue("Integrated Security", out value))
            {
                target.UserID = Environment.UserName;
            }
            else
            {
                if (source.TryGetValue("User Id", out value))
                    target.UserID = (string)value;
                if (source.TryGetValue("Password", out value))
                    target.Password = (string)value;
            }
            if (source.TryGetValue("Connection Timeout", out value))
                target.ConnectionTimeout = uint.Parse((string)value);
            if (source.TryGetValue("Pooling", out value))
                target.Pooling = bool.Parse((string)value);
            target.SslMode = MySqlSslMode.Preferred;
            target.AllowUserVariables = true;
            return target.ConnectionString;
        }

        public override string Database { get { return inner.Database; } }
        public override string DataSource { get { return inner.DataSource; } }
        public override string ServerVersion { get { return inner.ServerVersion; } }
        public override ConnectionState State { get { return inner.State; } }

        public override void ChangeDatabase(string databaseName)
        {
            inner.ChangeDatabase(databaseName);
        }

        public override void Open()
        {
            try
            {
                inner.Open();
                SetOracleMode(true);
            }
            catch (MySqlException ex)
            {
                throw OracleException.From(ex);
            }
        }

        private void SetOracleMode(bool on)
        {
            using (MySqlCommand mode = new MySqlCommand(on ? "SET SESSION sql_mode = 'ORACLE'" : "SET SESSION sql_mode = DEFAULT", inner))
                mode.ExecuteNonQuery();
        }

        public override void Close()
        {
            inner.Close();
        }

        public new OracleTransaction BeginTransaction()
        {
            return (OracleTransaction)BeginDbTransaction(IsolationLevel.ReadCommitted);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            try
            {
                // The provider starts it with "BEGIN", which Oracle mode reads as a PL/SQL block.
                SetOracleMode(false);
                try
                {
                    return new OracleTransaction(this, inner.BeginTransaction(isolationLevel));
                }
                finally
                {
                    SetOracleMode(true);
                }
            }
            catch (MySqlException ex)
            {
                throw OracleException.From(ex);
            }
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OracleCommand(null, this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class OracleTransaction : DbTransaction
    {
        private readonly OracleConnection connection;

        internal OracleTransaction(OracleConnection connection, MySqlTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        internal MySqlTransaction Inner { get; private set; }

        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        protected override DbConnection DbConnection { get { return connection; } }

        public override void Commit()
        {
            try
            {
                Inner.Commit();
            }
            catch (MySqlException ex)
            {
                throw OracleException.From(ex);
            }
        }

        public override void Rollback()
        {
            try
            {
                Inner.Rollback();
            }
            catch (MySqlException ex)
            {
                throw OracleException.From(ex);
            }
        }
    }

    public sealed class OracleCommand : DbCommand
    {
        private readonly MySqlCommand inner = new MySqlCommand();
        private OracleConnection connection;
        private OracleTransaction transaction;
        private string commandText;

        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        /// <summary>The SQL as written for Oracle; MariaDB is sent the rewritten form.</summary>
        public override string CommandText
        {
            get { return commandText; }
            set
            {
                commandText = value;
                inner.CommandText = value == null ? null : SqlDialect.ToMariaDb(value);
            }
        }

        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }

        public new OracleConnection Connection
        {
            get { return connection; }
            set
            {
                connection = value;
                inner.Connection = value == null ? null : value.Inner;
            }
        }

        public new OracleTransaction Transaction
        {
            get { return transaction; }
            set
            {
                transaction = value;
                inner.Transaction = value == null ? null : value.Inner;
            }
        }

        protected override DbConnection DbConnection { get { return Connection; } set { Connection = (OracleConnection)value; } }
        protected override DbTransaction DbTransaction { get { return Transaction; } set { Transaction = (OracleTransaction)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }

        public override void Cancel()
        {
            inner.Cancel();
        }

        public override void Prepare()
        {
            inner.Prepare();
        }

        protected override DbParameter CreateDbParameter()
        {
            return inner.CreateParameter();
        }

        public override int ExecuteNonQuery()
        {
            try
            {
                return inner.ExecuteNonQuery();
            }
            catch (MySqlException ex)
            {
                throw OracleException.From(ex);
            }
        }

        public override object ExecuteScalar()
        {
            try
            {
                return inner.ExecuteScalar();
            }
            catch (MySqlException ex)
            {
                throw OracleException.From(ex);
            }
        }

        public new DbDataReader ExecuteReader()
        {
            return ExecuteDbDataReader(CommandBehavior.Default);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            try
            {
                return inner.ExecuteReader(behavior);
            }
            catch (MySqlException ex)
            {
                throw OracleException.From(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class OracleDataAdapter : DbDataAdapter
    {
        public OracleDataAdapter(OracleCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }
    }

    /// <summary>An error from the server, numbered as Oracle numbers it where the callers test the number.</summary>
    public sealed class OracleException : DbException
    {
        private OracleException(string message, int number, Exception inner) : base(message, inner)
        {
            Number = number;
        }

        /// <summary>The ORA- error number (942: no such table or view, 2289: no such sequence, ...).</summary>
        public int Number { get; private set; }

        public override int ErrorCode { get { return Number; } }

        internal static OracleException From(MySqlException ex)
        {
            int number;
            switch (ex.Number)
            {
                case 1146: // ER_NO_SUCH_TABLE, also given for a sequence that does not exist
                    number = ex.Message.IndexOf("sequence", StringComparison.OrdinalIgnoreCase) >= 0 ? 2289 : 942;
                    break;
                case 4091: // ER_UNKNOWN_SEQUENCES
                    number = 2289;
                    break;
                case 1050: // ER_TABLE_EXISTS_ERROR
                    number = 955;
                    break;
                case 1062: // ER_DUP_ENTRY
                    number = 1;
                    break;
                case 1406: // ER_DATA_TOO_LONG
                    number = 12899;
                    break;
                case 1045: // ER_ACCESS_DENIED_ERROR
                    number = 1017;
                    break;
                case 1054: // ER_BAD_FIELD_ERROR
                    number = 904;
                    break;
                case 1064: // ER_PARSE_ERROR
                    number = 900;
                    break;
                default:
                    number = ex.Number;
                    break;
            }
            return new OracleException(string.Format("ORA-{0:00000}: {1}", number, ex.Message), number, ex);
        }
    }

    /// <summary>Rewrites the Oracle SQL that MariaDB's Oracle mode does not take.</summary>
    internal static class SqlDialect
    {
        private static readonly Dictionary<string, string> Dictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "user_tables", "(select upper(table_name) as table_name, table_rows as num_rows from information_schema.tables where table_schema = database() and table_type = 'BASE TABLE') user_tables" },
            { "user_all_tables", "(select upper(table_name) as table_name, table_rows as num_rows from information_schema.tables where table_schema = database() and table_type = 'BASE TABLE') user_all_tables" },
            { "all_tables", "(select upper(table_schema) as owner, upper(table_name) as table_name, table_rows as num_rows from information_schema.tables where table_schema = database() and table_type = 'BASE TABLE') all_tables" },
            { "user_sequences", "(select upper(table_name) as sequence_name from information_schema.tables where table_schema = database() and table_type = 'SEQUENCE') user_sequences" },
            { "user_segments", "(select upper(table_name) as segment_name, data_length + index_length as bytes from information_schema.tables where table_schema = database()) user_segments" },
            { "user_tab_columns", "(select upper(table_name) as table_name, upper(column_name) as column_name, upper(data_type) as data_type, character_maximum_length as data_length, character_maximum_length as char_length from information_schema.columns where table_schema = database()) user_tab_columns" },
        };

        private static readonly Regex Token = new Regex(
            @"'(?:[^']|'')*'|""[^""]*""|(?<dict>\b(?:user_tables|user_all_tables|all_tables|user_sequences|user_tab_columns|user_segments)\b(?!\s*\.))|(?<ntype>\bn(?<type>varchar2|char|clob)\b(?<len>\s*\(\s*\d+\s*(?:char|byte)?\s*\))?)|(?<param>(?<![\w:]):(?<name>[A-Za-z_]\w*))|(?<hextoraw>\bhextoraw(?=\s*\())|(?<todate>\bto_date\s*\(\s*(?<value>'(?:[^']|'')*')\s*,\s*(?<mask>'[^']*')\s*\))",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        internal static string ToMariaDb(string sql)
        {
            return Token.Replace(OneArgumentToChar(sql), m =>
            {
                if (m.Groups["dict"].Success)
                    return Dictionary[m.Groups["dict"].Value];
                if (m.Groups["ntype"].Success)
                    return m.Groups["type"].Value + m.Groups["len"].Value + " character set utf8mb4";
                if (m.Groups["param"].Success)
                    return "@" + m.Groups["name"].Value;
                if (m.Groups["hextoraw"].Success)
                    return "unhex";
                if (m.Groups["todate"].Success)
                    return string.Format("str_to_date({0}, '{1}')", m.Groups["value"].Value, ToMariaDbMask(m.Groups["mask"].Value.Trim('\'')));
                return m.Value;
            });
        }

        /// <summary>
        /// to_char(x) with one argument turns any value into text in Oracle; MariaDB's to_char takes
        /// only dates, so it becomes cast(x as char). to_char(date, mask) stays.
        /// </summary>
        private static string OneArgumentToChar(string sql)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;
            while (i < sql.Length)
            {
                char ch = sql[i];
                if (ch == '\'' || ch == '"')
                {
                    int end = SkipQuoted(sql, i);
                    sb.Append(sql, i, end - i);
                    i = end;
                    continue;
                }
                Match m = ToChar.Match(sql, i);
                if (m.Success && m.Index == i && (i == 0 || !IsWordChar(sql[i - 1])))
                {
                    int open = i + m.Length - 1;
                    int close;
                    bool comma;
                    if (FindClose(sql, open, out close, out comma) && !comma)
                    {
                        sb.Append("cast(").Append(OneArgumentToChar(sql.Substring(open + 1, close - open - 1))).Append(" as char)");
                        i = close + 1;
                        continue;
                    }
                }
                sb.Append(ch);
                i++;
            }
            return sb.ToString();
        }

        private static readonly Regex ToChar = new Regex(@"\Gto_char\s*\(", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private static bool IsWordChar(char ch)
        {
            return char.IsLetterOrDigit(ch) || ch == '_' || ch == '.';
        }

        private static int SkipQuoted(string sql, int start)
        {
            char quote = sql[start];
            int i = start + 1;
            while (i < sql.Length)
            {
                if (sql[i] == quote)
                {
                    if (quote == '\'' && i + 1 < sql.Length && sql[i + 1] == '\'')
                    {
                        i += 2;
                        continue;
                    }
                    return i + 1;
                }
                i++;
            }
            return sql.Length;
        }

        /// <summary>The parenthesis that closes the one at open, and whether a comma stands at its level.</summary>
        private static bool FindClose(string sql, int open, out int close, out bool comma)
        {
            int depth = 0;
            comma = false;
            for (int i = open; i < sql.Length; i++)
            {
                char ch = sql[i];
                if (ch == '\'' || ch == '"')
                {
                    i = SkipQuoted(sql, i) - 1;
                }
                else if (ch == '(')
                {
                    depth++;
                }
                else if (ch == ')')
                {
                    if (--depth == 0)
                    {
                        close = i;
                        return true;
                    }
                }
                else if (ch == ',' && depth == 1)
                {
                    comma = true;
                }
            }
            close = -1;
            return false;
        }

        /// <summary>An Oracle date mask (yyyy-mm-dd hh24:mi:ss ...) as a MariaDB str_to_date format.</summary>
        private static string ToMariaDbMask(string mask)
        {
            string[,] parts =
            {
                { "yyyy", "%Y" }, { "yy", "%y" }, { "mon", "%b" }, { "mm", "%m" }, { "dd", "%d" },
                { "hh24", "%H" }, { "hh12", "%h" }, { "hh", "%h" }, { "mi", "%i" }, { "ss", "%s" }, { "am", "%p" }, { "pm", "%p" }
            };
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < mask.Length;)
            {
                bool found = false;
                for (int p = 0; p < parts.GetLength(0); p++)
                {
                    string token = parts[p, 0];
                    if (string.Compare(mask, i, token, 0, token.Length, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        sb.Append(parts[p, 1]);
                        i += token.Length;
                        found = true;
                        break;
                    }
                }
                if (!found)
                    sb.Append(mask[i++]);
            }
            return sb.ToString();
        }
    }
}
