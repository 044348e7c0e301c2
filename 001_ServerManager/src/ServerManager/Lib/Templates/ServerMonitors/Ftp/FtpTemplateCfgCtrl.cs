/*
 * Provides the WinForms editor for FTP monitor templates, which can edit one template or several
 * at once. Assigning Value or Values stores the TemplateCfg list, collects the FtpTemplateCfg
 * objects behind it into typeCfgs, and fills the controls while the initialized flag is false.
 * Once initialized is true, each edit handler writes the changed field into every config in
 * typeCfgs and raises OnValueChanged. The host selector gets the same list and can open a test
 * dialog for a single selected template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using SM.ISM.Lib.Monitors9.Ftp;

using ServerManager.Lib;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Ftp;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates.ServerMonitors;

namespace ServerManager.Lib.Templates.ServerMonitors.Ftp
{
    public class FtpTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
    {
        private IContainer components = null;
        private Label lblInfo2;
        private Label lblPswd;
        private CBTextBox txtPassword;
        private Label lblUser;
        private CBTextBox txtUserName;
        private ColumnHeader clm;
        private CBTextBox txtDir;
        private Label lblPort;
        private Label lblDir;
        private CheckBox chkAnonymous;
        private CBTextBox txtPort;
        private SelectHostCtrl2 selectHostCtrl;
        private Label lblInfo1;
        /// <summary>
        /// The FtpTemplateCfg objects behind the entries in cfgs. Every edit is applied to each of
        /// them, and templates of other types are left out.
        /// </summary>
        private List<FtpTemplateCfg> typeCfgs = new List<FtpTemplateCfg>();

        public FtpTemplateCfgCtrl()
        {
            InitializeComponent();
            selectHostCtrl.AssignClicked += new SelectHostCtrl2.AssignClickedDelegate(AssignClicked);
            selectHostCtrl.ValueChanged += new SelectHostCtrl2.ValueChangedDelegate(SelectedHostChanged);
        }

        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);
            selectHostCtrl.Initialize(dats);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<TemplateCfg> Values
        {
            get { return cfgs; }

            set
            {
                // A null assignment is stored as an empty list, so later code can enumerate cfgs
                // without a null check.
                if (value == null)
                    cfgs = new List<TemplateCfg>();
                else
                    cfgs = value;

                // Keeps only entries whose BaseCfg is an FtpTemplateCfg; for example, a list of
                // three templates of which two are FTP gives a typeCfgs count of 2.
                var tmpCfgs = from i in cfgs
                              where i.BaseCfg is FtpTemplateCfg
                              select i.BaseCfg as FtpTemplateCfg;

                typeCfgs = tmpCfgs.ToList<FtpTemplateCfg>();

                // With initialized false, the change handlers fired while the controls are filled
                // return early, so populating neither writes back into the configs nor raises
                // OnValueChanged.
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TemplateCfg Value
        {
            get
            {
                // Returns the first entry when several are assigned, and null when none are.
                if (cfgs != null && cfgs.Count > 0)
                    return cfgs[0];
                else
                    return null;
            }

            set
            {
                // A single value is wrapped in a new one-element list; null gives an empty list,
                // which leaves typeCfgs empty.
                cfgs = new List<TemplateCfg>();
                if (value != null)
                    cfgs.Add(value);

                var tmpCfgs = from i in cfgs
                              where i.BaseCfg is FtpTemplateCfg
                              select i.BaseCfg as FtpTemplateCfg;

                typeCfgs = tmpCfgs.ToList<FtpTemplateCfg>();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        private void selectHostCtrl_TestClicked(object sender, HostCfg hostCfg)
        {
            try
            {
                // single select only
                if (typeCfgs.Count > 1)
                    throw new Exception(Resources.STR_SELECT_SINGLE_TEMPLATE);

                // cfgs[0] is tested against the chosen host, and OnTestComplete is reported only
                // when the dialog closes with OK.
                var ctnr = new HostTemplateContainer(hostCfg, cfgs[0]);
                var frm = new UIMonitorObserverForm(ctnr);

                if (DialogResult.OK == frm.ShowDialog(this))
                    OnTestComplete(cfgs[0], hostCfg);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }

            // Runs after both success and error, so the cursor is restored either way.
            SetDefaultCursor();
        }

        private void txtPort_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                ushort value;

                // Text that is not a whole number from 0 to 65535, such as "abc" or "70000", fails
                // TryParse and is ignored, with no config change and no OnValueChanged; "2121"
                // sets Port to 2121 on every selected template.
                if (ushort.TryParse(txtPort.Text, out value))
                {
                    foreach (var typeCfg in typeCfgs)
                        typeCfg.Port = value;

                    OnValueChanged(sender, e);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void chkAnonymous_CheckedChanged(object sender, EventArgs e)
        {
            // The credential fields are enabled or disabled before the initialized check, so the
            // UI also follows the checkbox state set during PopulateControls.
            lblUser.Enabled = !chkAnonymous.Checked;
            txtUserName.Enabled = !chkAnonymous.Checked;
            lblPswd.Enabled = !chkAnonymous.Checked;
            txtPassword.Enabled = !chkAnonymous.Checked;

            if (!initialized)
                return;

            try
            {
                // Setting Anonymous leaves stored user names and passwords as they are;
                // ValidateMonitor just stops requiring them.
                foreach (var typeCfg in typeCfgs)
                    typeCfg.Anonymous = chkAnonymous.Checked;

                OnValueChanged(sender, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtUserName_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                // Each edit handler follows the same pattern: skip while populating, copy the
                // control's value into every selected config (setters mark only changed ones
                // dirty), then notify listeners. Any exception is shown in a message box instead
                // of propagating.
                foreach (var typeCfg in typeCfgs)
                    typeCfg.UserName = txtUserName.Text;

                OnValueChanged(sender, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                foreach (var typeCfg in typeCfgs)
                    typeCfg.Password = txtPassword.Text;

                OnValueChanged(sender, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtDir_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                foreach (var typeCfg in typeCfgs)
                    typeCfg.InitialDirectory = txtDir.Text;

                OnValueChanged(sender, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void PopulateControls()
        {
            // Each field gathers its value from every selected config and passes that list to a
            // CBControl helper, which sets the matching control.
            var tmpPorts = from i in typeCfgs
                           select i.Port.ToString();
            CBControl.SetTextBox(tmpPorts.ToList<string>(), txtPort);

            var tmpAnonymous = from i in typeCfgs
                               select i.Anonymous;
            CBControl.SetCheckBox(tmpAnonymous.ToList<bool>(), chkAnonymous);

            var tmpUserName = from i in typeCfgs
                              select i.UserName;
            CBControl.SetTextBox(tmpUserName.ToList<string>(), txtUserName);

            var tmpPassword = from i in typeCfgs
                              select i.Password;
            CBControl.SetTextBox(tmpPassword.ToList<string>(), txtPassword);

            var tmpDirs = from i in typeCfgs
                          select i.InitialDirectory;
            CBControl.SetTextBox(tmpDirs.ToList<string>(), txtDir);

            // The host selector gets the full cfgs list, including templates that are not FTP.
            selectHostCtrl.SetValue(cfgs);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null here; the check
            // guards the Dispose call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base class disposes the child controls and its own resources.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.lblPswd = new System.Windows.Forms.Label();
            this.txtPassword = new ServerManager.Lib.Forms.CBTextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtUserName = new ServerManager.Lib.Forms.CBTextBox();
            this.clm = new System.Windows.Forms.ColumnHeader();
            this.txtDir = new ServerManager.Lib.Forms.CBTextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.lblDir = new System.Windows.Forms.Label();
            this.chkAnonymous = new System.Windows.Forms.CheckBox();
            this.txtPort = new ServerManager.Lib.Forms.CBTextBox();
            this.selectHostCtrl = new ServerManager.Lib.Hosts.SelectHostCtrl2();
            this.lblInfo1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblInfo2
            // 
            this.lblInfo2.AutoSize = true;
            this.lblInfo2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo2.Location = new System.Drawing.Point(8, 152);
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Size = new System.Drawing.Size(105, 14);
            this.lblInfo2.TabIndex = 7;
            this.lblInfo2.Text = "Login Information";
            // 
            // lblPswd
            // 
            this.lblPswd.AutoSize = true;
            this.lblPswd.Location = new System.Drawing.Point(40, 227);
            this.lblPswd.Name = "lblPswd";
            this.lblPswd.Size = new System.Drawing.Size(56, 13);
            this.lblPswd.TabIndex = 14;
            this.lblPswd.Text = "&Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(104, 224);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(176, 20);
            this.txtPassword.TabIndex = 15;
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(38, 203);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(58, 13);
            this.lblUser.TabIndex = 12;
            this.lblUser.Text = "&Username:";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(104, 200);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(176, 20);
            this.txtUserName.TabIndex = 13;
            this.txtUserName.TextChanged += new System.EventHandler(this.txtUserName_TextChanged);
            // 
            // clm
            // 
            this.clm.Text = "Test Status";
            this.clm.Width = 596;
            // 
            // txtDir
            // 
            this.txtDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDir.Location = new System.Drawing.Point(104, 112);
            this.txtDir.Name = "txtDir";
            this.txtDir.Size = new System.Drawing.Size(496, 20);
            this.txtDir.TabIndex = 6;
            this.txtDir.TextChanged += new System.EventHandler(this.txtDir_TextChanged);
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(67, 91);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(29, 13);
            this.lblPort.TabIndex = 3;
            this.lblPort.Text = "&Port:";
            // 
            // lblDir
            // 
            this.lblDir.AutoSize = true;
            this.lblDir.Location = new System.Drawing.Point(19, 115);
            this.lblDir.Name = "lblDir";
            this.lblDir.Size = new System.Drawing.Size(77, 13);
            this.lblDir.TabIndex = 5;
            this.lblDir.Text = "Initial &directory:";
            // 
            // chkAnonymous
            // 
            this.chkAnonymous.AutoSize = true;
            this.chkAnonymous.Location = new System.Drawing.Point(40, 176);
            this.chkAnonymous.Name = "chkAnonymous";
            this.chkAnonymous.Size = new System.Drawing.Size(81, 17);
            this.chkAnonymous.TabIndex = 8;
            this.chkAnonymous.Text = "&Anonymous";
            this.chkAnonymous.UseVisualStyleBackColor = true;
            this.chkAnonymous.CheckedChanged += new System.EventHandler(this.chkAnonymous_CheckedChanged);
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(104, 88);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(40, 20);
            this.txtPort.TabIndex = 4;
            this.txtPort.TextChanged += new System.EventHandler(this.txtPort_TextChanged);
            // 
            // selectHostCtrl
            // 
            this.selectHostCtrl.Location = new System.Drawing.Point(8, 8);
            this.selectHostCtrl.Name = "selectHostCtrl";
            this.selectHostCtrl.Size = new System.Drawing.Size(448, 40);
            this.selectHostCtrl.TabIndex = 0;
            this.selectHostCtrl.Text = "&Server name (e.g. ftp.yourdomain.com):";
            this.selectHostCtrl.TestClicked += new ServerManager.Lib.Hosts.SelectHostCtrl2.TestClickedDelegate(this.selectHostCtrl_TestClicked);
            // 
            // lblInfo1
            // 
            this.lblInfo1.AutoSize = true;
            this.lblInfo1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo1.Location = new System.Drawing.Point(8, 64);
            this.lblInfo1.Name = "lblInfo1";
            this.lblInfo1.Size = new System.Drawing.Size(137, 14);
            this.lblInfo1.TabIndex = 1;
            this.lblInfo1.Text = "Connection Information";
            // 
            // FtpTemplateCfgCtrl
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.lblInfo1);
            this.Controls.Add(this.selectHostCtrl);
            this.Controls.Add(this.txtPort);
            this.Controls.Add(this.chkAnonymous);
            this.Controls.Add(this.lblDir);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.txtDir);
            this.Controls.Add(this.lblInfo2);
            this.Controls.Add(this.lblPswd);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.txtUserName);
            this.Name = "FtpTemplateCfgCtrl";
            this.Size = new System.Drawing.Size(600, 480);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
