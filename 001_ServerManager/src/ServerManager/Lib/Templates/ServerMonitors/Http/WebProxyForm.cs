using System;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.ServerMonitors.Http
{
    /// <summary>
    /// Edits the web proxy the HTTP monitors go through (WebProxyDat); OK stores it. An empty host
    /// means no proxy.
    /// </summary>
    public class WebProxyForm : CBForm
    {
        private readonly Dats dats;
        private TextBox txtHost;
        private TextBox txtPort;
        private TextBox txtUser;
        private TextBox txtPassword;
        private TextBox txtDomain;

        public WebProxyForm(Dats dats)
        {
            this.dats = dats;
            InitializeComponent();
            WebProxyDat dat = dats.WebProxyDat;
            txtHost.Text = dat.Host;
            txtPort.Text = dat.Port == 0 ? String.Empty : dat.Port.ToString();
            txtUser.Text = dat.User;
            txtPassword.Text = dat.Password;
            txtDomain.Text = dat.Domain;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                ushort port = 0;
                if (txtHost.Text.Trim().Length > 0 && !UInt16.TryParse(txtPort.Text.Trim(), out port))
                    throw new Exception("Please enter a port from 1 to 65535.");

                WebProxyDat dat = dats.WebProxyDat;
                dat.Host = txtHost.Text.Trim();
                dat.Port = port;
                dat.User = txtUser.Text.Trim();
                dat.Password = txtPassword.Text;
                dat.Domain = txtDomain.Text.Trim();
                dat.Save();

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private TextBox AddRow(TableLayoutPanel pnl, string label, int row)
        {
            pnl.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            TextBox txt = new TextBox { Dock = DockStyle.Fill };
            pnl.Controls.Add(txt, 1, row);
            return txt;
        }

        private void InitializeComponent()
        {
            TableLayoutPanel pnl = new TableLayoutPanel();
            Button btnOK = new Button();
            Button btnCancel = new Button();
            SuspendLayout();
            pnl.ColumnCount = 2;
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            pnl.Location = new System.Drawing.Point(8, 8);
            pnl.Size = new System.Drawing.Size(360, 140);
            txtHost = AddRow(pnl, "Proxy host:", 0);
            txtPort = AddRow(pnl, "Port:", 1);
            txtUser = AddRow(pnl, "User name:", 2);
            txtPassword = AddRow(pnl, "Password:", 3);
            txtPassword.UseSystemPasswordChar = true;
            txtDomain = AddRow(pnl, "Domain:", 4);
            btnOK.Location = new System.Drawing.Point(200, 156);
            btnOK.Size = new System.Drawing.Size(80, 24);
            btnOK.Text = "OK";
            btnOK.Click += btnOK_Click;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(288, 156);
            btnCancel.Size = new System.Drawing.Size(80, 24);
            btnCancel.Text = "Cancel";
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(376, 188);
            Controls.Add(pnl);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Web Proxy";
            Name = "WebProxyForm";
            ResumeLayout(false);
        }
    }
}
