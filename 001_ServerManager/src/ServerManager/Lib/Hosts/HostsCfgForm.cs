using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Snmp;

namespace ServerManager.Lib.Hosts
{
    /// <summary>
    /// Edits the properties of one or several hosts: alias, logon credentials, e-mail addresses,
    /// enabled state and SNMP settings. The dialog works on copies; OK writes them back to the
    /// hosts store when one is given. With several hosts a field shows its value only where all
    /// hosts agree, and only the fields the user changes are written to every host.
    /// </summary>
    public class HostsCfgForm : CBForm
    {
        private readonly Dats dats;
        private readonly List<HostCfg> cfgs;
        private bool populating;
        private bool aliasChanged, userChanged, domainChanged, pswdChanged, emailChanged;

        public HostsCfgForm(HostCfg hostCfg) : this(null, null, new List<HostCfg> { hostCfg }, 0)
        {
        }

        public HostsCfgForm(Dats dats, HostCfg hostCfg) : this(dats, null, new List<HostCfg> { hostCfg }, 0)
        {
        }

        public HostsCfgForm(Dats dats, HostCfg hostCfg, int tabIndex) : this(dats, null, new List<HostCfg> { hostCfg }, tabIndex)
        {
        }

        public HostsCfgForm(Dats dats, List<HostCfg> hostCfgs) : this(dats, null, hostCfgs, 0)
        {
        }

        public HostsCfgForm(Dats dats, HostGroupCfg hostGroupCfg, List<HostCfg> hostCfgs) : this(dats, hostGroupCfg, hostCfgs, 0)
        {
        }

        private HostsCfgForm(Dats dats, HostGroupCfg hostGroupCfg, List<HostCfg> hostCfgs, int tabIndex)
        {
            if (hostCfgs == null || hostCfgs.Count == 0)
            {
                throw new ArgumentException("No hosts to edit.");
            }
            this.dats = dats;
            cfgs = hostCfgs.Select(i => new HostCfg(dats ?? i.Dats, i, false)).ToList();

            InitializeComponent();

            Text = hostGroupCfg != null
                ? string.Format("Host Group Properties - {0}", hostGroupCfg.Name)
                : cfgs.Count == 1 ? string.Format("Host Properties - {0}", cfgs[0].Host) : "Host Properties";
            if (tabIndex >= 0 && tabIndex < tab.TabPages.Count)
            {
                tab.SelectedIndex = tabIndex;
            }
            PopulateControls();
        }

        /// <summary>
        /// The edited host (the first when several were given).
        /// </summary>
        public HostCfg HostCfg
        {
            get { return cfgs[0]; }
        }

        public List<HostCfg> Values
        {
            get { return cfgs; }
        }

        private static string Common(IEnumerable<string> values)
        {
            var distinct = values.Select(v => v ?? string.Empty).Distinct().ToList();
            return distinct.Count == 1 ? distinct[0] : string.Empty;
        }

        private void PopulateControls()
        {
            populating = true;
            txtHosts.Text = string.Join(", ", cfgs.Select(i => i.Host));
            txtAlias.Enabled = cfgs.Count == 1;
            txtAlias.Text = cfgs.Count == 1 ? cfgs[0].Alias : string.Empty;
            txtUser.Text = Common(cfgs.Select(i => i.User));
            txtDomain.Text = Common(cfgs.Select(i => i.Domain));
            txtPswd.Text = Common(cfgs.Select(i => i.Pswd));
            txtEmail.Text = Common(cfgs.Select(i => string.Join(", ", i.EmailAddresses)));
            enableDisableCtrl.Values = cfgs.Select(i => i.EnableDisableCfg).ToList();
            snmpCtrl.Initialize(dats ?? cfgs[0].Dats);
            snmpCtrl.Values = cfgs;
            populating = false;
        }

        private void ApplyControls()
        {
            foreach (HostCfg cfg in cfgs)
            {
                if (aliasChanged) cfg.Alias = txtAlias.Text.Trim();
                if (userChanged) cfg.User = txtUser.Text.Trim();
                if (domainChanged) cfg.Domain = txtDomain.Text.Trim();
                if (pswdChanged) cfg.Pswd = txtPswd.Text;
                if (emailChanged)
                {
                    cfg.ClearEmailAddresses();
                    if (txtEmail.Text.Trim().Length > 0)
                    {
                        cfg.AddEmailAddresses(txtEmail.Text);
                    }
                }
                cfg.ValidateConfiguration();
            }
        }

        private void txt_TextChanged(object sender, EventArgs e)
        {
            if (populating) return;
            if (sender == txtAlias) aliasChanged = true;
            else if (sender == txtUser) userChanged = true;
            else if (sender == txtDomain) domainChanged = true;
            else if (sender == txtPswd) pswdChanged = true;
            else if (sender == txtEmail) emailChanged = true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                SetWaitCursor();
                ApplyControls();
                if (dats != null)
                {
                    dats.HostsDat.SetItems(cfgs, true);
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
            finally
            {
                SetDefaultCursor();
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tab = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.tpLogon = new System.Windows.Forms.TabPage();
            this.tpEmail = new System.Windows.Forms.TabPage();
            this.tpEnable = new System.Windows.Forms.TabPage();
            this.tpSnmp = new System.Windows.Forms.TabPage();
            this.lblHosts = new System.Windows.Forms.Label();
            this.txtHosts = new System.Windows.Forms.TextBox();
            this.lblAlias = new System.Windows.Forms.Label();
            this.txtAlias = new System.Windows.Forms.TextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lblDomain = new System.Windows.Forms.Label();
            this.txtDomain = new System.Windows.Forms.TextBox();
            this.lblPswd = new System.Windows.Forms.Label();
            this.txtPswd = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.enableDisableCtrl = new ServerManager.Lib.Schedules.EnableDisableCfgCtrl();
            this.snmpCtrl = new ServerManager.Lib.Snmp.SnmpClientCfgCtrl();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tab.SuspendLayout();
            this.SuspendLayout();
            // 
            // tab
            // 
            this.tab.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tab.Controls.Add(this.tpGeneral);
            this.tab.Controls.Add(this.tpLogon);
            this.tab.Controls.Add(this.tpEmail);
            this.tab.Controls.Add(this.tpEnable);
            this.tab.Controls.Add(this.tpSnmp);
            this.tab.Location = new System.Drawing.Point(8, 8);
            this.tab.Name = "tab";
            this.tab.Size = new System.Drawing.Size(456, 392);
            this.tab.TabIndex = 0;
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.lblHosts);
            this.tpGeneral.Controls.Add(this.txtHosts);
            this.tpGeneral.Controls.Add(this.lblAlias);
            this.tpGeneral.Controls.Add(this.txtAlias);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Text = "General";
            this.lblHosts.AutoSize = true;
            this.lblHosts.Location = new System.Drawing.Point(8, 12);
            this.lblHosts.Text = "Host:";
            this.txtHosts.Location = new System.Drawing.Point(96, 8);
            this.txtHosts.ReadOnly = true;
            this.txtHosts.Size = new System.Drawing.Size(336, 20);
            this.lblAlias.AutoSize = true;
            this.lblAlias.Location = new System.Drawing.Point(8, 44);
            this.lblAlias.Text = "Alias:";
            this.txtAlias.Location = new System.Drawing.Point(96, 40);
            this.txtAlias.Size = new System.Drawing.Size(336, 20);
            this.txtAlias.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // tpLogon
            // 
            this.tpLogon.Controls.Add(this.lblUser);
            this.tpLogon.Controls.Add(this.txtUser);
            this.tpLogon.Controls.Add(this.lblDomain);
            this.tpLogon.Controls.Add(this.txtDomain);
            this.tpLogon.Controls.Add(this.lblPswd);
            this.tpLogon.Controls.Add(this.txtPswd);
            this.tpLogon.Name = "tpLogon";
            this.tpLogon.Text = "Logon As";
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(8, 12);
            this.lblUser.Text = "User:";
            this.txtUser.Location = new System.Drawing.Point(96, 8);
            this.txtUser.Size = new System.Drawing.Size(336, 20);
            this.txtUser.TextChanged += new System.EventHandler(this.txt_TextChanged);
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new System.Drawing.Point(8, 44);
            this.lblDomain.Text = "Domain:";
            this.txtDomain.Location = new System.Drawing.Point(96, 40);
            this.txtDomain.Size = new System.Drawing.Size(336, 20);
            this.txtDomain.TextChanged += new System.EventHandler(this.txt_TextChanged);
            this.lblPswd.AutoSize = true;
            this.lblPswd.Location = new System.Drawing.Point(8, 76);
            this.lblPswd.Text = "Password:";
            this.txtPswd.Location = new System.Drawing.Point(96, 72);
            this.txtPswd.Size = new System.Drawing.Size(336, 20);
            this.txtPswd.UseSystemPasswordChar = true;
            this.txtPswd.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // tpEmail
            // 
            this.tpEmail.Controls.Add(this.lblEmail);
            this.tpEmail.Controls.Add(this.txtEmail);
            this.tpEmail.Name = "tpEmail";
            this.tpEmail.Text = "E-mail";
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(8, 12);
            this.lblEmail.Text = "E-mail addresses (separated by commas):";
            this.txtEmail.Location = new System.Drawing.Point(8, 32);
            this.txtEmail.Multiline = true;
            this.txtEmail.Size = new System.Drawing.Size(424, 120);
            this.txtEmail.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // tpEnable
            // 
            this.tpEnable.Controls.Add(this.enableDisableCtrl);
            this.tpEnable.Name = "tpEnable";
            this.tpEnable.Text = "Enable/Disable";
            this.enableDisableCtrl.Location = new System.Drawing.Point(8, 8);
            this.enableDisableCtrl.Size = new System.Drawing.Size(424, 80);
            // 
            // tpSnmp
            // 
            this.tpSnmp.Controls.Add(this.snmpCtrl);
            this.tpSnmp.Name = "tpSnmp";
            this.tpSnmp.Text = "SNMP";
            this.snmpCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(296, 408);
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
            this.btnCancel.Location = new System.Drawing.Point(384, 408);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // HostsCfgForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(472, 440);
            this.Controls.Add(this.tab);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HostsCfgForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.tab.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private TabControl tab;
        private TabPage tpGeneral, tpLogon, tpEmail, tpEnable, tpSnmp;
        private Label lblHosts, lblAlias, lblUser, lblDomain, lblPswd, lblEmail;
        private TextBox txtHosts, txtAlias, txtUser, txtDomain, txtPswd, txtEmail;
        private EnableDisableCfgCtrl enableDisableCtrl;
        private SnmpClientCfgCtrl snmpCtrl;
        private Button btnOK;
        private Button btnCancel;

        #endregion
    }
}
