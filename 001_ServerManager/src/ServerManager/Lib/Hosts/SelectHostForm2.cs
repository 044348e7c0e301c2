using System;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Hosts
{
    /// <summary>
    /// Picks one of the configured hosts.
    /// </summary>
    public class SelectHostForm2 : CBForm
    {
        public SelectHostForm2(Dats dats)
        {
            InitializeComponent();
            ctrl.Initialize(dats);
        }

        /// <summary>The chosen host.</summary>
        public HostCfg Value
        {
            get { return ctrl.Value; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (ctrl.Value == null)
            {
                CBMessageBox.ShowInformation(Properties.Resources.STR_SELECT_HOST);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.ctrl = new ServerManager.Lib.Hosts.SelectHostCtrl2();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ctrl
            // 
            this.ctrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrl.Location = new System.Drawing.Point(8, 8);
            this.ctrl.Name = "ctrl";
            this.ctrl.ShowAssign = false;
            this.ctrl.ShowTest = false;
            this.ctrl.Size = new System.Drawing.Size(368, 48);
            this.ctrl.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(208, 64);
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
            this.btnCancel.Location = new System.Drawing.Point(296, 64);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // SelectHostForm2
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 96);
            this.Controls.Add(this.ctrl);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectHostForm2";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Host";
            this.ResumeLayout(false);
        }

        private SelectHostCtrl2 ctrl;
        private Button btnOK;
        private Button btnCancel;

        #endregion
    }
}
