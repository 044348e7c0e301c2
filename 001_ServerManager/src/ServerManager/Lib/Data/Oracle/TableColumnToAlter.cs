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

        public TableColumnToAlter(string table, string column, int length)
        {
            Table = table;
            Column = column;
            Length = length;
        }
    }
}
