using System;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Email
{
    /// <summary>
    /// Sets up the mail server the service sends through (the "Configure SMTP" button of the
    /// e-mail forms): edits a copy of the EmailDat settings in an EmailClientCfgCtrl, which also
    /// sends a test message, and stores them on OK.
    /// </summary>
    public class EmailWizardForm : CBForm
    {
        private readonly Dats dats;
        private readonly EmailClientCfg cfg;
        private readonly EmailClientCfgCtrl ctrl = new EmailClientCfgCtrl();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();

        public EmailWizardForm(Dats dats)
        {
            this.dats = dats;
            cfg = new EmailClientCfg(dats.EmailDat.Cfg);

            Text = "E-mail Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(ctrl.Width + 16, ctrl.Height + 52);

            ctrl.Location = new Point(8, 8);
            ctrl.Initialize(dats);
            ctrl.Value = cfg;

            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(ClientSize.Width - 83, ClientSize.Height - 32);
            btnOK.Text = "OK";
            btnOK.Location = new Point(btnCancel.Left - 81, btnCancel.Top);
            btnOK.Click += btnOK_Click;

            Controls.AddRange(new Control[] { ctrl, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                cfg.ValidateConfiguration();
                dats.EmailDat.Cfg = cfg;
                dats.EmailDat.Save();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
    }
}
