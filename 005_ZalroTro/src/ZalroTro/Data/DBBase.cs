using System;
using System.Data;

namespace ZalroTro.Data
{
    /// <summary>
    /// Reads typed values from a licence database row, by column position or by column name. A
    /// DBNull cell gives the type's empty value ("" for strings).
    /// </summary>
    public static class DBBase
    {
        public static int GetInt(DataRow dr, int i) => IsNull(dr[i]) ? 0 : Convert.ToInt32(dr[i]);
        public static int GetInt(DataRow dr, string name) => IsNull(dr[name]) ? 0 : Convert.ToInt32(dr[name]);

        public static short GetShort(DataRow dr, int i) => IsNull(dr[i]) ? (short)0 : Convert.ToInt16(dr[i]);

        public static bool GetBool(DataRow dr, int i) => !IsNull(dr[i]) && Convert.ToBoolean(dr[i]);
        public static bool GetBool(DataRow dr, string name) => !IsNull(dr[name]) && Convert.ToBoolean(dr[name]);

        public static string GetString(DataRow dr, int i) => IsNull(dr[i]) ? string.Empty : Convert.ToString(dr[i]);
        public static string GetString(DataRow dr, string name) => IsNull(dr[name]) ? string.Empty : Convert.ToString(dr[name]);

        public static DateTime GetDateTime(DataRow dr, int i) => IsNull(dr[i]) ? DateTime.MinValue : Convert.ToDateTime(dr[i]);

        private static bool IsNull(object value) => value == null || value == DBNull.Value;
    }
}
