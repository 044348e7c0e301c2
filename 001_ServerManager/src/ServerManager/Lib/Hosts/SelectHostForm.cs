using System;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;

namespace ServerManager.Lib.Hosts
{
    /// <summary>
    /// Maps one computer, device or host by its name or IP address ("name:port" keeps the port).
    /// A host already configured is taken as a copy; otherwise a new host is made, in the target
    /// host group when one is given.
    /// </summary>
    public class SelectHostForm : CBForm
    {
        private readonly Dats dats;
        private readonly HostGroupCfg targetHostGroupCfg;

        public SelectHostForm(Dats dats, HostGroupCfg targetHostGroupCfg)
        {
            this.dats = dats;
            this.targetHostGroupCfg = targetHostGroupCfg;
            InitializeComponent();
        }

        /// <summary>The mapped host; set when the dialog closes with OK.</summary>
        public HostCfg HostCfg { get; private set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                string host = txtHost.Text.Trim();
                if (host.Length == 0)
                {
                    throw new Exception(Properties.Resources.STR_SELECT_COMPUTER_OR_IP);
                }
                HostCfg existing = dats.HostsDat.GetItem(host);
                HostCfg = existing != null ? new HostCfg(dats, existing) : new HostCfg(dats, host);
                if (existing == null && targetHostGroupCfg != null)
                {
                    HostCfg.GroupAssignmentsCfg.MoveGroup(targetHostGroupCfg.Id);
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
            this.lblHost = new System.Windows.Forms.Label();
            this.txtHost = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblHost
            // 
            this.lblHost.AutoSize = true;
            this.lblHost.Location = new System.Drawing.Point(8, 12);
            this.lblHost.Name = "lblHost";
            this.lblHost.Text = "Computer, device or host name, or IP address:";
            // 
            // txtHost
            // 
            this.txtHost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHost.Location = new System.Drawing.Point(8, 30);
            this.txtHost.Name = "txtHost";
            this.txtHost.Size = new System.Drawing.Size(304, 20);
            this.txtHost.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(144, 64);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(232, 64);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // SelectHostForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(320, 96);
            this.Controls.Add(this.lblHost);
            this.Controls.Add(this.txtHost);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectHostForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Map Computer, Device, or Host";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label lblHost;
        private TextBox txtHost;
        private Button btnOK;
        private Button btnCancel;

        #endregion
    }
}
