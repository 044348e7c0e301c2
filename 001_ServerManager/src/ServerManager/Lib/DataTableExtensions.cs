using System;
using System.Data;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib
{
    public static class DataTableExtensions
    {
        /// <summary>The table as plain text: a column per data column, headed by its name, a row per data row.</summary>
        public static string ToAsciiTable(this DataTable dt)
        {
            AsciiTable table = new AsciiTable();
            foreach (DataColumn column in dt.Columns)
                table.AddColumn(column.ColumnName);
            foreach (DataRow row in dt.Rows)
            {
                string[] cells = new string[dt.Columns.Count];
                for (int i = 0; i < cells.Length; i++)
                    cells[i] = row.IsNull(i) ? String.Empty : Convert.ToString(row[i]);
                table.AddRow(cells);
            }
            return table.Generate();
        }
    }
}
