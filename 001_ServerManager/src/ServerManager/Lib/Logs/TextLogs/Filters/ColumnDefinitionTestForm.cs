using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Logs.TextLogs.Entries;

namespace ServerManager.Lib.Logs.TextLogs.Filters
{
  /// <summary>
  /// Shows how a CSV filter's columns read the first lines of a sample file: one row per line
  /// after the header line, one grid column per defined column.
  /// </summary>
  public class ColumnDefinitionTestForm : Form
  {
    public ColumnDefinitionTestForm(TableFilterCfg cfg, List<string> lines)
    {
      Text = "Test Column Definitions";
      ClientSize = new Size(640, 400);
      StartPosition = FormStartPosition.CenterParent;
      ShowInTaskbar = false;

      DataGridView grid = new DataGridView
      {
        Dock = DockStyle.Fill,
        ReadOnly = true,
        AllowUserToAddRows = false,
        AllowUserToDeleteRows = false,
        RowHeadersVisible = false
      };
      List<ColumnFilterCfg> columns = cfg.ColumnFilterCfgs;
      foreach (ColumnFilterCfg c in columns)
        grid.Columns.Add(c.Name, string.Format("{0} ({1})", c.Name, c.DataType));

      // FirstRecordIndex is the 1-based header line; the lines up to it are not data.
      for (int i = cfg.FirstRecordIndex; i < lines.Count; i++)
      {
        TextLogEntry entry = new TextLogEntry(null, lines[i]);
        entry.Parse(cfg.Delimiter);
        object[] values = new object[columns.Count];
        for (int j = 0; j < columns.Count; j++)
        {
          if (columns[j].DataType == TableColumnDataTypes.Decimal)
            values[j] = entry.GetDecimal(columns[j].Index);
          else
            values[j] = entry.GetString(columns[j].Index);
        }
        grid.Rows.Add(values);
      }
      Controls.Add(grid);
    }
  }
}
