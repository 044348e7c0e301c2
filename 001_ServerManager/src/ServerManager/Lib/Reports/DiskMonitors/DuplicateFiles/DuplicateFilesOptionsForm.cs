using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles
{
    /// <summary>
    /// Asked before a duplicate files scan runs in the client: what makes two files duplicates.
    /// The choice is written into the report's settings; OK runs the scan.
    /// </summary>
    public class DuplicateFilesOptionsForm : Form
    {
        private readonly DuplicateFilesReportCfg cfg;
        private readonly DuplicateFilesReportCfgCtrl ctrl = new DuplicateFilesReportCfgCtrl();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();

        public DuplicateFilesOptionsForm(DuplicateFilesReportCfg cfg)
        {
            this.cfg = cfg;
            this.ctrl.Location = new Point(16, 16);
            this.btnOK.Location = new Point(109, 136);
            this.btnOK.Size = new Size(80, 24);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(197, 136);
            this.btnCancel.Size = new Size(80, 24);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(386, 168);
            this.Controls.AddRange(new Control[] { this.ctrl, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Duplicate Files Options";
            this.ctrl.Values = new List<ReportCfg> { cfg.ReportCfg };
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                this.cfg.ValidateConfiguration();
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
    }
}
