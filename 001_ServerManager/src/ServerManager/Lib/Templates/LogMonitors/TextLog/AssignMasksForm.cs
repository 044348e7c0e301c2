using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    /// <summary>
    /// Takes the files or file masks (* and ? wildcards) to add for a host, one a line; Values
    /// holds the non-empty, trimmed lines after OK.
    /// </summary>
    public class AssignMasksForm : CBForm
    {
        private TextBox txt;
        private List<string> values = new List<string>();

        public AssignMasksForm(HostCfg hostCfg)
        {
            InitializeComponent();
            Text = string.Format("Add Files ({0})", hostCfg);
        }

        public List<string> Values
        {
            get { return values; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            values = new List<string>();
            foreach (string line in txt.Lines)
            {
                if (line.Trim().Length > 0)
                    values.Add(line.Trim());
            }
            if (values.Count == 0)
            {
                CBMessageBox.ShowWarning("Please enter at least one file or mask.");
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            Label lbl = new Label();
            Button btnOK = new Button();
            Button btnCancel = new Button();
            txt = new TextBox();
            SuspendLayout();
            lbl.AutoSize = true;
            lbl.Location = new System.Drawing.Point(8, 8);
            lbl.Text = "Files or masks (e.g. C:\\Logs\\*.log), one a line:";
            txt.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txt.Location = new System.Drawing.Point(8, 28);
            txt.Multiline = true;
            txt.ScrollBars = ScrollBars.Both;
            txt.WordWrap = false;
            txt.Size = new System.Drawing.Size(464, 200);
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Location = new System.Drawing.Point(304, 236);
            btnOK.Size = new System.Drawing.Size(80, 24);
            btnOK.Text = "OK";
            btnOK.Click += btnOK_Click;
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(392, 236);
            btnCancel.Size = new System.Drawing.Size(80, 24);
            btnCancel.Text = "Cancel";
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(480, 268);
            Controls.Add(lbl);
            Controls.Add(txt);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "AssignMasksForm";
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// The same for files reached over SFTP: paths as the SFTP server names them (e.g.
    /// /var/log/*.log).
    /// </summary>
    public class AssignSftpMasksForm : AssignMasksForm
    {
        public AssignSftpMasksForm(HostCfg hostCfg)
            : base(hostCfg)
        {
            Text = string.Format("Add SFTP Files ({0})", hostCfg);
        }
    }
}
