/*
 * A WinForms user control that edits the host, database, logon, time-out, encryption and encoding
 * settings of a SqlServerDataProviderCfg. Assigning Value stores the config and fills every
 * control from it while the inherited initialized flag is false. Each change handler then writes
 * its control's value back into the same config object and calls OnValueChanged, but only once
 * initialized is true and a config is present. The authentication handler also enables or disables
 * the user and password inputs whatever the flag is.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ServerManager.Lib.Data.SqlServer
{
    public class SqlServerConnectionCtrl : BaseDataProviderCfgCtrl
    {
        #region Private Variables
        /// <summary>
        /// Typed copy of the object passed to base.Value. It stays null until Value is set, and
        /// while it is null every handler and PopulateControls do nothing.
        /// </summary>
        private SqlServerDataProviderCfg cfg;
        private System.Windows.Forms.Label lblCommandTO2;
        private System.Windows.Forms.Label lblConnectionTO2;
        private ServerManager.Lib.Forms.CBTextBox numCommandTO;
        private ServerManager.Lib.Forms.CBTextBox numConnectionTO;
        private System.Windows.Forms.Label lblCommandTO;
        private System.Windows.Forms.Label lblConnectionTO;
        private ServerManager.Lib.Forms.CBTextBox txtDatabase;
        private System.Windows.Forms.Label lblDatabase;
        private ServerManager.Lib.Forms.CBTextBox txtHost;
        private System.Windows.Forms.ColumnHeader clmDBStatus;
        private System.Windows.Forms.Label lblPswd;
        private ServerManager.Lib.Forms.CBTextBox txtPswd;
        private System.Windows.Forms.Label lblUser;
        private ServerManager.Lib.Forms.CBTextBox txtUser;
        private System.Windows.Forms.Label lblHost;
        private System.Windows.Forms.CheckBox chkEncrypt;
        private System.Windows.Forms.Label lblLogon;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.ComboBox cbxAuthentication;
        private System.Windows.Forms.Label lblAuthentication;
        private System.Windows.Forms.Label lblEncoding;
        private System.Windows.Forms.ComboBox cbxEncoding;
        private EvriVio.Forms.CBPopupHelpCtrl hlpServerName;
        private System.ComponentModel.IContainer components;
        #endregion

        #region Constructors
        public SqlServerConnectionCtrl() : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            hlpServerName.MessageText = BaseSqlServerResources.SQL_SERVER_HOST_HELP;

            // Initialize the encoding options
            cbxEncoding.Items.Add("ASCII (VARCHAR)");
            // PopulateControls and cbxEncoding_SelectedIndexChanged map index 0 to Unicode false
            // and index 1 to Unicode true, so these two items must keep this order.
            cbxEncoding.Items.Add("UTF-16 (NVARCHAR)");
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Hidden from the property grid and from designer code serialization.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseDataProviderCfg Value
        {
            get
            {
                return cfg;
            }
            set
            {
                base.Value = value;
                // A value of any other provider config type throws InvalidCastException here. A
                // null value gives a null cfg.
                cfg = (SqlServerDataProviderCfg) value;
                // With the flag cleared, the change events that PopulateControls raises do not
                // write back into cfg or report a change.
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }
        #endregion

        #region Public Methods
        public override void OnRoleChanged()
        {
            // Setting the text fires txtDatabase_TextChanged. When initialized is true, that
            // handler stores the same value back and raises OnValueChanged.
            txtDatabase.Text = cfg.Database;
        }
        #endregion

        #region Event Handlers
        private void txtHost_TextChanged(object sender, System.EventArgs e)
        {
            if (!initialized)
                return;

            if (cfg != null)
            {
                cfg.Host = txtHost.Text;
                OnValueChanged();
            }
        }

        private void txtDatabase_TextChanged(object sender, System.EventArgs e)
        {
            if (!initialized)
                return;

            if (cfg != null)
            {
                cfg.Database = txtDatabase.Text;
                OnValueChanged();
            }
        }

        private void cbxAuthentication_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // If the windows authentication is selected then 
            // we will disable the user name and password inputs
            bool windowsAuthentication = (cbxAuthentication.SelectedIndex == 0);
            lblUser.Enabled = !windowsAuthentication;
            txtUser.Enabled = !windowsAuthentication;
            lblPswd.Enabled = !windowsAuthentication;
            txtPswd.Enabled = !windowsAuthentication;

            // The enabled states above are set before this check, so they also follow the
            // selection made during PopulateControls.
            if (!initialized)
                return;

            if (cfg != null)
            {
                cfg.IntegratedSecurity = windowsAuthentication;
                OnValueChanged();
            }
        }

        private void txtUser_TextChanged(object sender, System.EventArgs e)
        {
            if (!initialized)
                return;

            if (cfg != null)
            {
                cfg.User = txtUser.Text;
                OnValueChanged();
            }
        }

        private void txtPswd_TextChanged(object sender, System.EventArgs e)
        {
            if (!initialized)
                return;

            if (cfg != null)
            {
                cfg.Pswd = txtPswd.Text;
                OnValueChanged();
            }
        }

        private void numConnectionTO_TxtChanged(object sender, System.EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                int value;

                // Empty or non-numeric text is skipped without a message, and cfg keeps its last
                // valid value. For example, "30" stores 30, "3a" changes nothing, and "0" is
                // accepted.
                if (cfg != null && int.TryParse(numConnectionTO.Text, out value))
                {
                    // For "-5", TryParse yields -5, this throws, and the catch below shows the
                    // error. ConnectionTimeout keeps its previous value.
                    if (value < 0)
                        throw new Exception("Value must be greater than 0.");

                    cfg.ConnectionTimeout = value;
                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                ServerManager.Lib.Forms.CBMessageBox.Show(ex);
            }
        }

        private void numCommandTO_TextChanged(object sender, System.EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                int value;

                // Parses and validates the same way as numConnectionTO_TxtChanged, storing into
                // CommandTimeout.
                if (cfg != null && int.TryParse(numCommandTO.Text, out value))
                {
                    if (value < 0)
                        throw new Exception("Value must be greater than 0.");

                    cfg.CommandTimeout = value;
                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                ServerManager.Lib.Forms.CBMessageBox.Show(ex);
            }
        }

        private void chkEncrypt_CheckedChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            if (cfg != null)
            {
                cfg.Encrypt = chkEncrypt.Checked;
                OnValueChanged();
            }
        }

        private void cbxEncoding_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            if (cfg != null)
            {
                // Only index 1, "UTF-16 (NVARCHAR)", sets Unicode. Index 0 or no selection (-1)
                // clears it.
                cfg.Unicode = (cbxEncoding.SelectedIndex == 1);
                OnValueChanged();
            }
        }
        #endregion
        
        #region Protected Functions
        /// <summary>
        /// Copies every cfg property into its control. The Value setter calls it with initialized
        /// false, so the handlers these assignments trigger do not write back.
        /// </summary>
        protected override void PopulateControls()
        {
            if (cfg == null)
                return;

            txtHost.Text = cfg.Host;
            txtDatabase.Text = cfg.Database;
            // If this changes the index, cbxAuthentication_SelectedIndexChanged runs and sets the
            // enabled state of the user and password inputs.
            cbxAuthentication.SelectedIndex = cfg.IntegratedSecurity ? 0 : 1;
            txtUser.Text = cfg.User;
            txtPswd.Text = cfg.Pswd;
            numConnectionTO.Text = cfg.ConnectionTimeout.ToString();
            numCommandTO.Text = cfg.CommandTimeout.ToString();
            chkEncrypt.Checked = cfg.Encrypt;
            cbxEncoding.SelectedIndex = cfg.Unicode ? 1 : 0;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose, not when called from a
            // finalizer.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Code generated by Windows Form Designer
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlServerConnectionCtrl));
            this.lblCommandTO2 = new System.Windows.Forms.Label();
            this.lblConnectionTO2 = new System.Windows.Forms.Label();
            this.numCommandTO = new ServerManager.Lib.Forms.CBTextBox();
            this.numConnectionTO = new ServerManager.Lib.Forms.CBTextBox();
            this.lblCommandTO = new System.Windows.Forms.Label();
            this.lblConnectionTO = new System.Windows.Forms.Label();
            this.txtDatabase = new ServerManager.Lib.Forms.CBTextBox();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.txtHost = new ServerManager.Lib.Forms.CBTextBox();
            this.clmDBStatus = new System.Windows.Forms.ColumnHeader();
            this.lblPswd = new System.Windows.Forms.Label();
            this.txtPswd = new ServerManager.Lib.Forms.CBTextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtUser = new ServerManager.Lib.Forms.CBTextBox();
            this.lblHost = new System.Windows.Forms.Label();
            this.chkEncrypt = new System.Windows.Forms.CheckBox();
            this.lblLogon = new System.Windows.Forms.Label();
            this.lblServer = new System.Windows.Forms.Label();
            this.cbxAuthentication = new System.Windows.Forms.ComboBox();
            this.lblAuthentication = new System.Windows.Forms.Label();
            this.lblEncoding = new System.Windows.Forms.Label();
            this.cbxEncoding = new System.Windows.Forms.ComboBox();
            this.hlpServerName = new EvriVio.Forms.CBPopupHelpCtrl();
            this.SuspendLayout();
            // 
            // lblCommandTO2
            // 
            this.lblCommandTO2.AutoSize = true;
            this.lblCommandTO2.Location = new System.Drawing.Point(464, 75);
            this.lblCommandTO2.Name = "lblCommandTO2";
            this.lblCommandTO2.Size = new System.Drawing.Size(47, 13);
            this.lblCommandTO2.TabIndex = 17;
            this.lblCommandTO2.Text = "seconds";
            // 
            // lblConnectionTO2
            // 
            this.lblConnectionTO2.AutoSize = true;
            this.lblConnectionTO2.Location = new System.Drawing.Point(464, 51);
            this.lblConnectionTO2.Name = "lblConnectionTO2";
            this.lblConnectionTO2.Size = new System.Drawing.Size(47, 13);
            this.lblConnectionTO2.TabIndex = 14;
            this.lblConnectionTO2.Text = "seconds";
            // 
            // numCommandTO
            // 
            this.numCommandTO.Location = new System.Drawing.Point(408, 72);
            this.numCommandTO.Name = "numCommandTO";
            this.numCommandTO.Size = new System.Drawing.Size(48, 20);
            this.numCommandTO.TabIndex = 16;
            this.numCommandTO.TextChanged += new System.EventHandler(this.numCommandTO_TextChanged);
            // 
            // numConnectionTO
            // 
            this.numConnectionTO.Location = new System.Drawing.Point(408, 48);
            this.numConnectionTO.Name = "numConnectionTO";
            this.numConnectionTO.Size = new System.Drawing.Size(48, 20);
            this.numConnectionTO.TabIndex = 13;
            this.numConnectionTO.TextChanged += new System.EventHandler(this.numConnectionTO_TxtChanged);
            // 
            // lblCommandTO
            // 
            this.lblCommandTO.AutoSize = true;
            this.lblCommandTO.Location = new System.Drawing.Point(296, 75);
            this.lblCommandTO.Name = "lblCommandTO";
            this.lblCommandTO.Size = new System.Drawing.Size(97, 13);
            this.lblCommandTO.TabIndex = 15;
            this.lblCommandTO.Text = "E&xecution time-out:";
            // 
            // lblConnectionTO
            // 
            this.lblConnectionTO.AutoSize = true;
            this.lblConnectionTO.Location = new System.Drawing.Point(296, 51);
            this.lblConnectionTO.Name = "lblConnectionTO";
            this.lblConnectionTO.Size = new System.Drawing.Size(104, 13);
            this.lblConnectionTO.TabIndex = 12;
            this.lblConnectionTO.Text = "Connection &time-out:";
            // 
            // txtDatabase
            // 
            this.txtDatabase.Location = new System.Drawing.Point(360, 24);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(144, 20);
            this.txtDatabase.TabIndex = 11;
            this.txtDatabase.TextChanged += new System.EventHandler(this.txtDatabase_TextChanged);
            // 
            // lblDatabase
            // 
            this.lblDatabase.AutoSize = true;
            this.lblDatabase.Location = new System.Drawing.Point(296, 27);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new System.Drawing.Size(56, 13);
            this.lblDatabase.TabIndex = 10;
            this.lblDatabase.Text = "&Database:";
            // 
            // txtHost
            // 
            this.txtHost.Location = new System.Drawing.Point(88, 24);
            this.txtHost.Name = "txtHost";
            this.txtHost.Size = new System.Drawing.Size(168, 20);
            this.txtHost.TabIndex = 2;
            this.txtHost.TextChanged += new System.EventHandler(this.txtHost_TextChanged);
            // 
            // clmDBStatus
            // 
            this.clmDBStatus.Text = "Status";
            this.clmDBStatus.Width = 564;
            // 
            // lblPswd
            // 
            this.lblPswd.AutoSize = true;
            this.lblPswd.Location = new System.Drawing.Point(29, 99);
            this.lblPswd.Name = "lblPswd";
            this.lblPswd.Size = new System.Drawing.Size(56, 13);
            this.lblPswd.TabIndex = 7;
            this.lblPswd.Text = "&Password:";
            // 
            // txtPswd
            // 
            this.txtPswd.Location = new System.Drawing.Point(88, 96);
            this.txtPswd.Name = "txtPswd";
            this.txtPswd.PasswordChar = '*';
            this.txtPswd.Size = new System.Drawing.Size(168, 20);
            this.txtPswd.TabIndex = 8;
            this.txtPswd.TextChanged += new System.EventHandler(this.txtPswd_TextChanged);
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(24, 75);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(61, 13);
            this.lblUser.TabIndex = 5;
            this.lblUser.Text = "&User name:";
            // 
            // txtUser
            // 
            this.txtUser.Location = new System.Drawing.Point(88, 72);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(168, 20);
            this.txtUser.TabIndex = 6;
            this.txtUser.TextChanged += new System.EventHandler(this.txtUser_TextChanged);
            // 
            // lblHost
            // 
            this.lblHost.AutoSize = true;
            this.lblHost.Location = new System.Drawing.Point(15, 27);
            this.lblHost.Name = "lblHost";
            this.lblHost.Size = new System.Drawing.Size(70, 13);
            this.lblHost.TabIndex = 1;
            this.lblHost.Text = "&Server name:";
            // 
            // chkEncrypt
            // 
            this.chkEncrypt.AutoSize = true;
            this.chkEncrypt.Location = new System.Drawing.Point(296, 97);
            this.chkEncrypt.Name = "chkEncrypt";
            this.chkEncrypt.Size = new System.Drawing.Size(118, 17);
            this.chkEncrypt.TabIndex = 18;
            this.chkEncrypt.Text = "Encr&ypt connection";
            this.chkEncrypt.UseVisualStyleBackColor = true;
            this.chkEncrypt.CheckedChanged += new System.EventHandler(this.chkEncrypt_CheckedChanged);
            // 
            // lblLogon
            // 
            this.lblLogon.AutoSize = true;
            this.lblLogon.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLogon.Location = new System.Drawing.Point(288, 0);
            this.lblLogon.Name = "lblLogon";
            this.lblLogon.Size = new System.Drawing.Size(132, 14);
            this.lblLogon.TabIndex = 9;
            this.lblLogon.Text = "Connection Properties";
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServer.Location = new System.Drawing.Point(0, 0);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(78, 14);
            this.lblServer.TabIndex = 0;
            this.lblServer.Text = "Server Login";
            // 
            // cbxAuthentication
            // 
            this.cbxAuthentication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAuthentication.FormattingEnabled = true;
            this.cbxAuthentication.Items.AddRange(new object[] {
            "Windows Authentication",
            "SQL Server Authentication"});
            this.cbxAuthentication.Location = new System.Drawing.Point(88, 48);
            this.cbxAuthentication.Name = "cbxAuthentication";
            this.cbxAuthentication.Size = new System.Drawing.Size(168, 21);
            this.cbxAuthentication.TabIndex = 4;
            this.cbxAuthentication.SelectedIndexChanged += new System.EventHandler(this.cbxAuthentication_SelectedIndexChanged);
            // 
            // lblAuthentication
            // 
            this.lblAuthentication.AutoSize = true;
            this.lblAuthentication.Location = new System.Drawing.Point(7, 51);
            this.lblAuthentication.Name = "lblAuthentication";
            this.lblAuthentication.Size = new System.Drawing.Size(78, 13);
            this.lblAuthentication.TabIndex = 3;
            this.lblAuthentication.Text = "&Authentication:";
            // 
            // lblEncoding
            // 
            this.lblEncoding.AutoSize = true;
            this.lblEncoding.Location = new System.Drawing.Point(296, 123);
            this.lblEncoding.Name = "lblEncoding";
            this.lblEncoding.Size = new System.Drawing.Size(55, 13);
            this.lblEncoding.TabIndex = 19;
            this.lblEncoding.Text = "&Encoding:";
            // 
            // cbxEncoding
            // 
            this.cbxEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxEncoding.FormattingEnabled = true;
            this.cbxEncoding.Location = new System.Drawing.Point(360, 120);
            this.cbxEncoding.Name = "cbxEncoding";
            this.cbxEncoding.Size = new System.Drawing.Size(144, 21);
            this.cbxEncoding.TabIndex = 20;
            this.cbxEncoding.SelectedIndexChanged += new System.EventHandler(this.cbxEncoding_SelectedIndexChanged);
            // 
            // hlpServerName
            // 
            this.hlpServerName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.hlpServerName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("hlpServerName.BackgroundImage")));
            this.hlpServerName.F1HelpText = "";
            this.hlpServerName.Location = new System.Drawing.Point(256, 24);
            this.hlpServerName.Name = "hlpServerName";
            this.hlpServerName.Size = new System.Drawing.Size(16, 16);
            this.hlpServerName.TabIndex = 21;
            this.hlpServerName.TitleText = "";
            // 
            // SqlServerConnectionCtrl
            // 
            this.Controls.Add(this.hlpServerName);
            this.Controls.Add(this.lblEncoding);
            this.Controls.Add(this.cbxEncoding);
            this.Controls.Add(this.lblAuthentication);
            this.Controls.Add(this.cbxAuthentication);
            this.Controls.Add(this.chkEncrypt);
            this.Controls.Add(this.lblCommandTO2);
            this.Controls.Add(this.lblConnectionTO2);
            this.Controls.Add(this.numCommandTO);
            this.Controls.Add(this.numConnectionTO);
            this.Controls.Add(this.lblCommandTO);
            this.Controls.Add(this.lblConnectionTO);
            this.Controls.Add(this.txtDatabase);
            this.Controls.Add(this.lblDatabase);
            this.Controls.Add(this.txtHost);
            this.Controls.Add(this.lblLogon);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.lblPswd);
            this.Controls.Add(this.txtPswd);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.lblHost);
            this.MaximumSize = new System.Drawing.Size(512, 172);
            this.MinimumSize = new System.Drawing.Size(512, 172);
            this.Name = "SqlServerConnectionCtrl";
            this.Size = new System.Drawing.Size(512, 172);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
