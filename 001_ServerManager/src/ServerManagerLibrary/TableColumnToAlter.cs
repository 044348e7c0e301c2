/*
 * Plain data holder that names a table column and a length. Its optional SQL text stays null
 * unless the four-argument constructor is used.
 */
namespace ServerManagerLibrary
{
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

        public TableColumnToAlter(string table, string column, int length, string sql) : this(table, column, length)
        {
            Sql = sql;
        }
    }
}
