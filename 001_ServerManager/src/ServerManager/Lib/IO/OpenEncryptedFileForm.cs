using System;
using System.IO;
using System.Windows.Forms;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.IO
{
    /// <summary>
    /// Extracts the contents of an encrypted file (.cbx, written with an encryption key by the
    /// backup, consolidation and save-as functions) into a folder, with the key the user gives.
    /// Opened for a file, FileName is the extracted file; otherwise the user may open it at once.
    /// </summary>
    public class OpenEncryptedFileForm : CBForm
    {
        public string FileName;
        private readonly bool open;

        public OpenEncryptedFileForm(bool open)
        {
            this.open = open;
            InitializeComponent();
        }

        public OpenEncryptedFileForm(FileInfo fi)
        {
            open = true;
            InitializeComponent();
            txtSource.Text = fi.FullName;
            txtTarget.Text = fi.DirectoryName;
            txtSource.ReadOnly = true;
            btnBrowseSource.Visible = false;
        }

        private void btnBrowseSource_Click(object sender, EventArgs e)
        {
            try
            {
                var ofd = new OpenFileDialog { Filter = "Encrypted files (*.cbx)|*.cbx|All files (*.*)|*.*" };
                if (DialogResult.OK == ofd.ShowDialog(this))
                {
                    txtSource.Text = ofd.FileName;
                    txtTarget.Text = Path.GetDirectoryName(ofd.FileName);
                }
            }
            catch (Exception x)
            {
                CBMessageBox.Show(x);
            }
        }

        private void btnBrowseTarget_Click(object sender, EventArgs e)
        {
            try
            {
                FileSystemHelper.SelectFolder(txtTarget);
            }
            catch (Exception x)
            {
                CBMessageBox.Show(x);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                string source = txtSource.Text.Trim();
                if (source.Length == 0)
                    throw new Exception("Please specify the encrypted filename.");
                string target = txtTarget.Text.Trim();
                if (target.Length == 0)
                    throw new Exception("Please specify the directory to extract the encrypted file contents.");
                if (txtKey.Text.Length == 0)
                    throw new Exception("Please specify the encryption key.");

                SetWaitCursor();
                FileName = CryptographyHelper.Decrypt(source, txtKey.Text, target);
                SetDefaultCursor();

                if (!open && DialogResult.Yes == CBMessageBox.AskYesQuestion(string.Format("Open '{0}'?", FileName)))
                {
                    System.Diagnostics.Process.Start(FileName);
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception x)
            {
                SetDefaultCursor();
                CBMessageBox.Show(x);
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblSource = new System.Windows.Forms.Label();
            this.txtSource = new System.Windows.Forms.TextBox();
            this.btnBrowseSource = new System.Windows.Forms.Button();
            this.lblTarget = new System.Windows.Forms.Label();
            this.txtTarget = new System.Windows.Forms.TextBox();
            this.btnBrowseTarget = new System.Windows.Forms.Button();
            this.lblKey = new System.Windows.Forms.Label();
            this.txtKey = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblSource
            // 
            this.lblSource.AutoSize = true;
            this.lblSource.Location = new System.Drawing.Point(8, 12);
            this.lblSource.Name = "lblSource";
            this.lblSource.Text = "Encrypted file:";
            // 
            // txtSource
            // 
            this.txtSource.Location = new System.Drawing.Point(104, 8);
            this.txtSource.Name = "txtSource";
            this.txtSource.Size = new System.Drawing.Size(296, 20);
            this.txtSource.TabIndex = 0;
            // 
            // btnBrowseSource
            // 
            this.btnBrowseSource.Location = new System.Drawing.Point(408, 6);
            this.btnBrowseSource.Name = "btnBrowseSource";
            this.btnBrowseSource.Size = new System.Drawing.Size(32, 24);
            this.btnBrowseSource.TabIndex = 1;
            this.btnBrowseSource.Text = "...";
            this.btnBrowseSource.Click += new System.EventHandler(this.btnBrowseSource_Click);
            // 
            // lblTarget
            // 
            this.lblTarget.AutoSize = true;
            this.lblTarget.Location = new System.Drawing.Point(8, 44);
            this.lblTarget.Name = "lblTarget";
            this.lblTarget.Text = "Extract to:";
            // 
            // txtTarget
            // 
            this.txtTarget.Location = new System.Drawing.Point(104, 40);
            this.txtTarget.Name = "txtTarget";
            this.txtTarget.Size = new System.Drawing.Size(296, 20);
            this.txtTarget.TabIndex = 2;
            // 
            // btnBrowseTarget
            // 
            this.btnBrowseTarget.Location = new System.Drawing.Point(408, 38);
            this.btnBrowseTarget.Name = "btnBrowseTarget";
            this.btnBrowseTarget.Size = new System.Drawing.Size(32, 24);
            this.btnBrowseTarget.TabIndex = 3;
            this.btnBrowseTarget.Text = "...";
            this.btnBrowseTarget.Click += new System.EventHandler(this.btnBrowseTarget_Click);
            // 
            // lblKey
            // 
            this.lblKey.AutoSize = true;
            this.lblKey.Location = new System.Drawing.Point(8, 76);
            this.lblKey.Name = "lblKey";
            this.lblKey.Text = "Encryption key:";
            // 
            // txtKey
            // 
            this.txtKey.Location = new System.Drawing.Point(104, 72);
            this.txtKey.Name = "txtKey";
            this.txtKey.Size = new System.Drawing.Size(296, 20);
            this.txtKey.TabIndex = 4;
            this.txtKey.UseSystemPasswordChar = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(272, 104);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(360, 104);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            // 
            // OpenEncryptedFileForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(448, 136);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblSource, this.txtSource, this.btnBrowseSource, this.lblTarget, this.txtTarget, this.btnBrowseTarget, this.lblKey, this.txtKey, this.btnOK, this.btnCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenEncryptedFileForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Extract Encrypted File Contents";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label lblSource;
        private TextBox txtSource;
        private Button btnBrowseSource;
        private Label lblTarget;
        private TextBox txtTarget;
        private Button btnBrowseTarget;
        private Label lblKey;
        private TextBox txtKey;
        private Button btnOK;
        private Button btnCancel;

        #endregion
    }
}
