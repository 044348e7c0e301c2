namespace ServerManager.Lib.Data.Oracle
{
    /// <summary>
    /// One text column to convert. Length is the maximum length given to the ALTER.
    /// </summary>
    public class TableColumnToAlter
    {
        public string Table;
        public string Column;
        public int Length;
        public string Sql;

        public TableColumnToAlter(string table, string column, int length)
        {
            Table = table;
            Column = column;
            Length = length;
        }

        /// <summary>
        /// sql is the statement that alters the table itself before its columns are converted.
        /// </summary>
        public TableColumnToAlter(string table, string column, int length, string sql) : this(table, column, length)
        {
            Sql = sql;
        }
    }
}
