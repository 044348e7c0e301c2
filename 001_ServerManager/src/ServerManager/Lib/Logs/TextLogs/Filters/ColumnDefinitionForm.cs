using System;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Logs.TextLogs.Filters
{
  /// <summary>
  /// Adds a column to a CSV filter, or edits one: its name, its 0-based field index and whether
  /// it holds text or numbers. Names and indexes must stay unique (TableFilterCfg.AddColumn).
  /// </summary>
  public class ColumnDefinitionForm : Form
  {
    private readonly TableFilterCfg cfg;
    private readonly ColumnFilterCfg column;

    private TextBox txtName;
    private NumericUpDown numIndex;
    private ComboBox cbxType;

    public ColumnDefinitionForm(TableFilterCfg cfg)
      : this(cfg, null)
    {
    }

    public ColumnDefinitionForm(TableFilterCfg cfg, ColumnFilterCfg column)
    {
      this.cfg = cfg;
      this.column = column;

      Text = column == null ? "Add Column" : "Edit Column";
      ClientSize = new Size(300, 140);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = MinimizeBox = ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;

      Controls.Add(new Label { Text = "Name:", Location = new Point(12, 15), AutoSize = true });
      txtName = new TextBox { Location = new Point(100, 12), Width = 188 };
      Controls.Add(txtName);
      Controls.Add(new Label { Text = "Field index:", Location = new Point(12, 43), AutoSize = true });
      numIndex = new NumericUpDown { Location = new Point(100, 40), Width = 188, Minimum = 0, Maximum = 255 };
      Controls.Add(numIndex);
      Controls.Add(new Label { Text = "Type:", Location = new Point(12, 71), AutoSize = true });
      cbxType = new ComboBox { Location = new Point(100, 68), Width = 188, DropDownStyle = ComboBoxStyle.DropDownList };
      cbxType.Items.AddRange(new object[] { TableColumnDataTypes.String, TableColumnDataTypes.Decimal });
      Controls.Add(cbxType);

      if (column != null)
      {
        txtName.Text = column.Name;
        numIndex.Value = column.Index;
        cbxType.SelectedItem = column.DataType;
      }
      else
      {
        numIndex.Value = Math.Min(cfg.ColumnFilterCfgs.Count, 255);
        cbxType.SelectedItem = TableColumnDataTypes.String;
      }

      Button btnOk = new Button { Text = "OK", Location = new Point(132, 105), Size = new Size(75, 23) };
      btnOk.Click += btnOk_Click;
      Button btnCancel = new Button { Text = "Cancel", Location = new Point(213, 105), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
      Controls.Add(btnOk);
      Controls.Add(btnCancel);
      AcceptButton = btnOk;
      CancelButton = btnCancel;
    }

    /// <summary>
    /// An edited column is taken out and added back, so the uniqueness checks see the new values;
    /// if they fail the old column is put back.
    /// </summary>
    private void btnOk_Click(object sender, EventArgs e)
    {
      try
      {
        string name = txtName.Text.Trim();
        if (name.Length == 0)
          throw new Exception("Please enter a column name.");

        ColumnFilterCfg newColumn = new ColumnFilterCfg(name, (byte)numIndex.Value, (TableColumnDataTypes)cbxType.SelectedItem);
        if (column != null)
          cfg.RemoveColumn(column);
        try
        {
          cfg.AddColumn(newColumn);
        }
        catch
        {
          if (column != null)
            cfg.AddColumn(column);
          throw;
        }
        DialogResult = DialogResult.OK;
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }
  }
}
