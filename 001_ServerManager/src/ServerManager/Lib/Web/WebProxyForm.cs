using System;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Web
{
    /// <summary>
    /// Edits the web proxy (WebProxyDat) that web requests go through: host and port, and the
    /// account to sign in with (none: the current Windows logon). An empty host means no proxy.
    /// OK saves the settings and applies them to this process.
    /// </summary>
    public class WebProxyForm : Form
    {
        private readonly Dats dats;
        private readonly TextBox txtHost = new TextBox();
        private readonly TextBox txtPort = new TextBox();
        private readonly TextBox txtUser = new TextBox();
        private readonly TextBox txtPassword = new TextBox { UseSystemPasswordChar = true };
        private readonly TextBox txtDomain = new TextBox();

        public WebProxyForm(Dats dats)
        {
            this.dats = dats;

            Text = "Web Proxy";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 200);

            AddRow("&Host:", txtHost, 12, 230);
            AddRow("&Port:", txtPort, 40, 60);
            AddRow("&User:", txtUser, 68, 230);
            AddRow("Pass&word:", txtPassword, 96, 230);
            AddRow("&Domain:", txtDomain, 124, 230);

            Button btnOK = new Button { Text = "OK", Size = new Size(75, 23), Location = new Point(192, 164) };
            Button btnCancel = new Button { Text = "Cancel", Size = new Size(75, 23), Location = new Point(273, 164), DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { btnOK, btnCancel });

            WebProxyDat dat = dats.WebProxyDat;
            txtHost.Text = dat.Host;
            txtPort.Text = dat.Port.ToString();
            txtUser.Text = dat.User;
            txtPassword.Text = dat.Password;
            txtDomain.Text = dat.Domain;
        }

        private void AddRow(string label, TextBox txt, int y, int width)
        {
            Controls.Add(new Label { Text = label, Location = new Point(12, y + 3), AutoSize = true });
            txt.SetBounds(110, y, width, 20);
            Controls.Add(txt);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                ushort port;
                if (!ushort.TryParse(txtPort.Text, out port) || port == 0)
                {
                    txtPort.Focus();
                    throw new Exception("Please enter a port from 1 to 65535.");
                }

                WebProxyDat dat = dats.WebProxyDat;
                dat.Host = txtHost.Text.Trim();
                dat.Port = port;
                dat.User = txtUser.Text;
                dat.Password = txtPassword.Text;
                dat.Domain = txtDomain.Text;
                dat.Save();
                // This process's own web requests (registration, updates) go through it from now on.
                CBWebProxy.Initialize(dat);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
    }
}
