using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.ServiceProcess;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.StartupWizard
{
    /// <summary>
    /// Changes the account the local service logs on as (the local system account or a Windows
    /// account) and restarts the service so the change takes effect. The connected local servers
    /// are listed; they reconnect once the service runs again.
    /// </summary>
    public class ServiceWizardForm : CBForm
    {
        private readonly List<IpcServerTreeNode> tns;

        public ServiceWizardForm(List<IpcServerTreeNode> tns)
        {
            this.tns = tns ?? new List<IpcServerTreeNode>();
            InitializeComponent();
            lblServers.Text = this.tns.Count == 0
                ? "No connected server on this computer."
                : "Connected servers on this computer: " + string.Join(", ", this.tns.Select(t => t.Text));
            rbLocalSystem_CheckedChanged(this, EventArgs.Empty);
        }

        private void rbLocalSystem_CheckedChanged(object sender, EventArgs e)
        {
            txtUser.Enabled = txtPswd.Enabled = txtConfirm.Enabled = rbAccount.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                string account = null;
                if (rbAccount.Checked)
                {
                    account = txtUser.Text.Trim();
                    if (account.Length == 0)
                        throw new Exception("Please enter the account as domain\\user.");
                    if (!account.Contains("\\") && !account.Contains("@"))
                        account = ".\\" + account;
                    if (txtPswd.Text != txtConfirm.Text)
                        throw new Exception("The passwords do not match.");
                }
                SetWaitCursor();
                try
                {
                    ServiceUtil.ChangeLogon(Application.ProductName, account, txtPswd.Text);
                    ServiceUtil.StopService(Application.ProductName);
                    ServiceUtil.StartService(Application.ProductName, null);
                }
                finally
                {
                    SetDefaultCursor();
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblServers = new System.Windows.Forms.Label();
            this.rbLocalSystem = new System.Windows.Forms.RadioButton();
            this.rbAccount = new System.Windows.Forms.RadioButton();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lblPswd = new System.Windows.Forms.Label();
            this.txtPswd = new System.Windows.Forms.TextBox();
            this.lblConfirm = new System.Windows.Forms.Label();
            this.txtConfirm = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblServers
            // 
            this.lblServers.Location = new System.Drawing.Point(8, 8);
            this.lblServers.Name = "lblServers";
            this.lblServers.Size = new System.Drawing.Size(368, 32);
            // 
            // rbLocalSystem
            // 
            this.rbLocalSystem.AutoSize = true;
            this.rbLocalSystem.Checked = true;
            this.rbLocalSystem.Location = new System.Drawing.Point(8, 44);
            this.rbLocalSystem.Name = "rbLocalSystem";
            this.rbLocalSystem.TabIndex = 0;
            this.rbLocalSystem.Text = "&Local System account";
            this.rbLocalSystem.CheckedChanged += new System.EventHandler(this.rbLocalSystem_CheckedChanged);
            // 
            // rbAccount
            // 
            this.rbAccount.AutoSize = true;
            this.rbAccount.Location = new System.Drawing.Point(8, 68);
            this.rbAccount.Name = "rbAccount";
            this.rbAccount.TabIndex = 1;
            this.rbAccount.Text = "&This account:";
            this.rbAccount.CheckedChanged += new System.EventHandler(this.rbLocalSystem_CheckedChanged);
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(24, 96);
            this.lblUser.Name = "lblUser";
            this.lblUser.Text = "Account:";
            // 
            // txtUser
            // 
            this.txtUser.Location = new System.Drawing.Point(128, 92);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(248, 20);
            this.txtUser.TabIndex = 2;
            // 
            // lblPswd
            // 
            this.lblPswd.AutoSize = true;
            this.lblPswd.Location = new System.Drawing.Point(24, 124);
            this.lblPswd.Name = "lblPswd";
            this.lblPswd.Text = "Password:";
            // 
            // txtPswd
            // 
            this.txtPswd.Location = new System.Drawing.Point(128, 120);
            this.txtPswd.Name = "txtPswd";
            this.txtPswd.Size = new System.Drawing.Size(248, 20);
            this.txtPswd.TabIndex = 3;
            this.txtPswd.UseSystemPasswordChar = true;
            // 
            // lblConfirm
            // 
            this.lblConfirm.AutoSize = true;
            this.lblConfirm.Location = new System.Drawing.Point(24, 152);
            this.lblConfirm.Name = "lblConfirm";
            this.lblConfirm.Text = "Confirm password:";
            // 
            // txtConfirm
            // 
            this.txtConfirm.Location = new System.Drawing.Point(128, 148);
            this.txtConfirm.Name = "txtConfirm";
            this.txtConfirm.Size = new System.Drawing.Size(248, 20);
            this.txtConfirm.TabIndex = 4;
            this.txtConfirm.UseSystemPasswordChar = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(208, 184);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(296, 184);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            // 
            // ServiceWizardForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 216);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblServers, this.rbLocalSystem, this.rbAccount, this.lblUser, this.txtUser, this.lblPswd, this.txtPswd, this.lblConfirm, this.txtConfirm, this.btnOK, this.btnCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServiceWizardForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Service Logon Account";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label lblServers;
        private RadioButton rbLocalSystem;
        private RadioButton rbAccount;
        private Label lblUser;
        private TextBox txtUser;
        private Label lblPswd;
        private TextBox txtPswd;
        private Label lblConfirm;
        private TextBox txtConfirm;
        private Button btnOK;
        private Button btnCancel;

        #endregion
    }
}
