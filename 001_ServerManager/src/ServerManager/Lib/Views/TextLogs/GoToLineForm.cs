using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServerManager.Lib.Views.TextLogs
{
  /// <summary>
  /// Asks for the line (entry number, 1 to the number of entries) the real-time text log view
  /// moves to; it starts at the line shown now.
  /// </summary>
  public class GoToLineForm : Form
  {
    private Label lbl;
    private NumericUpDown num;
    private Button btnOk;
    private Button btnCancel;

    public GoToLineForm(long currentLine, long totalLines)
    {
      InitializeComponent();

      long max = Math.Max(totalLines, 1);
      num.Minimum = 1;
      num.Maximum = max;
      num.Value = Math.Min(Math.Max(currentLine, 1), max);
      lbl.Text = string.Format("Line number (1 - {0:n0}):", max);
    }

    /// <summary>The line chosen, 1-based.</summary>
    public long GoToLine
    {
      get { return (long)num.Value; }
    }

    private void InitializeComponent()
    {
      this.lbl = new Label();
      this.num = new NumericUpDown();
      this.btnOk = new Button();
      this.btnCancel = new Button();
      this.SuspendLayout();

      this.lbl.AutoSize = true;
      this.lbl.Location = new Point(12, 15);
      this.lbl.Name = "lbl";

      this.num.Location = new Point(12, 36);
      this.num.Name = "num";
      this.num.Size = new Size(256, 20);
      this.num.ThousandsSeparator = true;

      this.btnOk.DialogResult = DialogResult.OK;
      this.btnOk.Location = new Point(112, 70);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new Size(75, 23);
      this.btnOk.Text = "OK";

      this.btnCancel.DialogResult = DialogResult.Cancel;
      this.btnCancel.Location = new Point(193, 70);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new Size(75, 23);
      this.btnCancel.Text = "Cancel";

      this.AcceptButton = this.btnOk;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new Size(280, 105);
      this.Controls.Add(this.lbl);
      this.Controls.Add(this.num);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.btnCancel);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "GoToLineForm";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Go To Line";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
