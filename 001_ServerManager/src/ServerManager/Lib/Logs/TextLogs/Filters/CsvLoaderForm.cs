using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Logs.TextLogs.Filters
{
  /// <summary>
  /// Builds a CSV filter's columns from the first lines of a sample file: the user picks the
  /// delimiter and the header line (0 = no header), and OK makes one column per field, typed from
  /// the values below the header (TableFilterCfg.LoadColumns).
  /// </summary>
  public class CsvLoaderForm : Form
  {
    private readonly TableFilterCfg cfg;
    private readonly List<string> lines;

    private ComboBox cbxDelimiter;
    private NumericUpDown numHeader;
    private TextBox txtPreview;

    public CsvLoaderForm(TableFilterCfg cfg, List<string> lines)
    {
      this.cfg = cfg;
      this.lines = lines;

      Text = "Load Columns";
      ClientSize = new Size(520, 330);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = MinimizeBox = ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;

      Controls.Add(new Label { Text = "Delimiter:", Location = new Point(12, 15), AutoSize = true });
      cbxDelimiter = new ComboBox { Location = new Point(120, 12), Width = 120 };
      cbxDelimiter.Items.AddRange(new object[] { "COMMA", "SEMICOLON", "SPACE", "TAB" });
      cbxDelimiter.Text = string.IsNullOrEmpty(cfg.Delimiter) ? "COMMA" : cfg.Delimiter;
      Controls.Add(cbxDelimiter);

      Controls.Add(new Label { Text = "Header line:", Location = new Point(12, 43), AutoSize = true });
      numHeader = new NumericUpDown { Location = new Point(120, 40), Width = 120, Minimum = 0, Maximum = Math.Max(lines.Count, 1) };
      numHeader.Value = Math.Min(cfg.FirstRecordIndex, numHeader.Maximum);
      Controls.Add(numHeader);

      txtPreview = new TextBox { Location = new Point(12, 70), Size = new Size(496, 215), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 8.25F) };
      txtPreview.Text = string.Join(Environment.NewLine, lines.ToArray());
      Controls.Add(txtPreview);

      Button btnOk = new Button { Text = "OK", Location = new Point(352, 295), Size = new Size(75, 23) };
      btnOk.Click += btnOk_Click;
      Button btnCancel = new Button { Text = "Cancel", Location = new Point(433, 295), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
      Controls.Add(btnOk);
      Controls.Add(btnCancel);
      AcceptButton = btnOk;
      CancelButton = btnCancel;
    }

    private void btnOk_Click(object sender, EventArgs e)
    {
      try
      {
        cfg.Delimiter = cbxDelimiter.Text;
        cfg.FirstRecordIndex = (ushort)numHeader.Value;
        cfg.LoadColumns(lines);
        DialogResult = DialogResult.OK;
      }
      catch (Exception ex)
      {
        CBMessageBox.Show(ex);
      }
    }
  }
}
