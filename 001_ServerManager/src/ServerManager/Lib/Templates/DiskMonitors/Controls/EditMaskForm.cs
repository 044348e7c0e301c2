using System;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.DiskMonitors.Controls
{
    /// <summary>
    /// Edits one file mask; Value holds the edited, trimmed text after OK.
    /// </summary>
    public class EditMaskForm : CBForm
    {
        private TextBox txt;
        private Button btnOK;
        private Button btnCancel;

        public EditMaskForm(string mask)
        {
            InitializeComponent();
            txt.Text = mask;
        }

        public string Value
        {
            get { return txt.Text.Trim(); }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (Value.Length == 0)
            {
                CBMessageBox.ShowWarning("Please enter a mask.");
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            txt = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            txt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txt.Location = new System.Drawing.Point(8, 12);
            txt.Size = new System.Drawing.Size(400, 20);
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Location = new System.Drawing.Point(240, 44);
            btnOK.Size = new System.Drawing.Size(80, 24);
            btnOK.Text = "OK";
            btnOK.Click += btnOK_Click;
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(328, 44);
            btnCancel.Size = new System.Drawing.Size(80, 24);
            btnCancel.Text = "Cancel";
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(416, 76);
            Controls.Add(txt);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Edit Mask";
            Name = "EditMaskForm";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
