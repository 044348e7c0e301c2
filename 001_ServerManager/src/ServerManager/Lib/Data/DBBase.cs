using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Data
{
    /// <summary>
    /// Common ground of the database providers (SQL Server, MySQL, Oracle): the connection settings,
    /// the operations each provider implements, and typed readers of result rows. A DBNull cell
    /// reads as the type's empty value.
    /// </summary>
    public abstract class DBBase
    {
        public string Host;
        public string Database;
        public string Username;
        public string Password;
        protected int connectionTimeout;
        protected int commandTimeout;

        public abstract void Open();
        public abstract void Close();
        public abstract void Test(UInt16 commandId, IClientObserver observer);
        public abstract void BeginTransaction();
        public abstract void CommitTransaction();
        public abstract void Rollback();
        public abstract void DeleteAllRecords(string table);
        public abstract void DropTable(string table);
        public abstract string EscapeTableName(string val);
        public abstract bool TableExists(string table);
        public abstract void Execute(string sqlcmd);
        public abstract DataTable ExecuteQuery(string sqlcmd);
        public abstract int ExecuteQueryIdentity(string sqlcmd);
        public abstract DbDataReader ExecuteReader(string sqlcmd);
        public abstract string EscapeString(string val);

        /// <summary>
        /// Prepares a freshly opened database for its role. History tables are made when first
        /// written, so the base has nothing to set up; the log repositories override this.
        /// </summary>
        public virtual void Initialize(UInt16 commandId, IClientObserver observer)
        {
        }

        /// <summary>
        /// A table name cut to what the server allows; unchanged unless the provider limits it.
        /// </summary>
        public virtual string TruncateTableName(string val)
        {
            return val;
        }

        /// <summary>
        /// Binary data as a SQL literal (0x followed by hex digits), or null when there is none.
        /// </summary>
        public virtual string EntryDataAsSqlString(byte[] data)
        {
            return ByteArrayAsSqlString(data, data == null ? 0 : data.Length);
        }

        /// <summary>
        /// The first maxLength bytes of data as a SQL literal, or null when there are none.
        /// </summary>
        public virtual string ByteArrayAsSqlString(byte[] data, int maxLength)
        {
            if (data == null || data.Length == 0 || maxLength <= 0)
                return "null";
            int n = Math.Min(data.Length, maxLength);
            StringBuilder sb = new StringBuilder("0x", 2 + 2 * n);
            for (int i = 0; i < n; i++)
                sb.Append(data[i].ToString("X2"));
            return sb.ToString();
        }

        /// <summary>
        /// Drops what a cut left dangling at the end of an escaped value: half of a doubled quote
        /// or of a doubled backslash.
        /// </summary>
        protected static string Trim(string val)
        {
            if (string.IsNullOrEmpty(val))
                return val;
            foreach (char ch in new[] { '\'', '\\' })
            {
                int n = 0;
                while (n < val.Length && val[val.Length - 1 - n] == ch)
                    n++;
                if (n % 2 == 1)
                    val = val.Substring(0, val.Length - 1);
            }
            return val;
        }

        #region Row readers

        static bool IsNull(object o) { return o == null || o == DBNull.Value; }

        public static string GetString(DataRow dr, int i) { return IsNull(dr[i]) ? string.Empty : Convert.ToString(dr[i]); }
        public static string GetString(DataRow dr, string column) { return IsNull(dr[column]) ? string.Empty : Convert.ToString(dr[column]); }
        public static string GetString(IDataRecord dr, int i) { return IsNull(dr[i]) ? string.Empty : Convert.ToString(dr[i]); }
        public static int GetInt(DataRow dr, int i) { return IsNull(dr[i]) ? 0 : Convert.ToInt32(dr[i]); }
        public static int GetInt(DataRow dr, string column) { return IsNull(dr[column]) ? 0 : Convert.ToInt32(dr[column]); }
        public static int GetInt(IDataRecord dr, int i) { return IsNull(dr[i]) ? 0 : Convert.ToInt32(dr[i]); }
        public static uint GetUInt(DataRow dr, int i) { return IsNull(dr[i]) ? 0 : Convert.ToUInt32(dr[i]); }
        public static uint GetUInt(IDataRecord dr, int i) { return IsNull(dr[i]) ? 0 : Convert.ToUInt32(dr[i]); }
        public static ushort GetUShort(DataRow dr, int i) { return IsNull(dr[i]) ? (ushort)0 : Convert.ToUInt16(dr[i]); }
        public static ushort GetUShort(IDataRecord dr, int i) { return IsNull(dr[i]) ? (ushort)0 : Convert.ToUInt16(dr[i]); }
        public static long GetLong(DataRow dr, int i) { return IsNull(dr[i]) ? 0 : Convert.ToInt64(dr[i]); }
        public static ulong GetUInt64(DataRow dr, int i) { return IsNull(dr[i]) ? 0 : Convert.ToUInt64(dr[i]); }
        public static byte GetByte(DataRow dr, int i) { return IsNull(dr[i]) ? (byte)0 : Convert.ToByte(dr[i]); }
        public static byte GetByte(IDataRecord dr, int i) { return IsNull(dr[i]) ? (byte)0 : Convert.ToByte(dr[i]); }
        public static float GetFloat(DataRow dr, int i) { return IsNull(dr[i]) ? 0f : Convert.ToSingle(dr[i]); }
        public static bool GetBool(DataRow dr, int i) { return !IsNull(dr[i]) && Convert.ToBoolean(dr[i]); }
        public static DateTime GetDateTime(DataRow dr, int i) { return IsNull(dr[i]) ? DateTime.MinValue : Convert.ToDateTime(dr[i]); }
        public static DateTime GetDateTime(IDataRecord dr, int i) { return IsNull(dr[i]) ? DateTime.MinValue : Convert.ToDateTime(dr[i]); }
        public static byte[] GetByteArray(DataRow dr, int i) { return IsNull(dr[i]) ? new byte[0] : (byte[])dr[i]; }
        public static byte[] GetByteArray(IDataRecord dr, int i) { return IsNull(dr[i]) ? new byte[0] : (byte[])dr[i]; }

        /// <summary>
        /// Reads strings stored as UTF-16, each followed by a two-byte zero terminator (the form the
        /// writers use); a last string without terminator is kept.
        /// </summary>
        public static string[] GetStringArray(DataRow dr, int i) { return ToStringArray(GetByteArray(dr, i)); }
        public static string[] GetStringArray(IDataRecord dr, int i) { return ToStringArray(GetByteArray(dr, i)); }

        static string[] ToStringArray(byte[] data)
        {
            List<string> list = new List<string>();
            int start = 0;
            for (int p = 0; p + 1 < data.Length; p += 2)
            {
                if (data[p] == 0 && data[p + 1] == 0)
                {
                    list.Add(Encoding.Unicode.GetString(data, start, p - start));
                    start = p + 2;
                }
            }
            if (start + 1 < data.Length)
                list.Add(Encoding.Unicode.GetString(data, start, (data.Length - start) & ~1));
            return list.ToArray();
        }

        #endregion

        /// <summary>
        /// A result table as text: the column names, then one line per row, cells separated by tabs.
        /// </summary>
        public static string DataTableToString(DataTable dt)
        {
            StringBuilder sb = new StringBuilder();
            if (dt == null)
                return string.Empty;
            for (int c = 0; c < dt.Columns.Count; c++)
                sb.Append(c == 0 ? "" : "\t").Append(dt.Columns[c].ColumnName);
            sb.Append("\r\n");
            foreach (DataRow row in dt.Rows)
            {
                for (int c = 0; c < dt.Columns.Count; c++)
                    sb.Append(c == 0 ? "" : "\t").Append(Convert.ToString(row[c]));
                sb.Append("\r\n");
            }
            return sb.ToString();
        }
    }
}
