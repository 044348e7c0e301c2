using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Email;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.ServerMonitors.Smtp
{
    /// <summary>
    /// Monitor tab of the Smtp templates: each field shows the values of every template being
    /// edited, and a change is written to all of them.
    /// </summary>
    public class SmtpTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
    {
        private List<SmtpTemplateCfg> typeCfgs = new List<SmtpTemplateCfg>();
        private TableLayoutPanel pnl;
        private ComboBox ctlSecurityType;
        private CBTextBox ctlPort;
        private CBTextBox ctlUserName;
        private CBTextBox ctlPassword;
        private CBTextBox ctlFromName;
        private CBTextBox ctlFromEmail;
        private CBTextBox ctlTestEmail;

        public SmtpTemplateCfgCtrl()
        {
            InitializeComponent();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<TemplateCfg> Values
        {
            get { return cfgs; }
            set
            {
                cfgs = value ?? new List<TemplateCfg>();
                typeCfgs = cfgs.Where(i => i.BaseCfg is SmtpTemplateCfg).Select(i => (SmtpTemplateCfg)i.BaseCfg).ToList();
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TemplateCfg Value
        {
            get { return cfgs.Count > 0 ? cfgs[0] : null; }
            set { Values = value == null ? new List<TemplateCfg>() : new List<TemplateCfg> { value }; }
        }

        /// <summary>
        /// Writes an edit to every template; a value that does not parse is ignored while typing.
        /// </summary>
        private void Apply(Action<SmtpTemplateCfg> set)
        {
            if (!initialized)
                return;
            try
            {
                foreach (SmtpTemplateCfg cfg in typeCfgs)
                    set(cfg);
                OnValueChanged(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void PopulateControls()
        {
            CBControl.SetComboBox(typeCfgs.Select(i => (int)i.SecurityType).ToList(), ctlSecurityType);
            CBControl.SetTextBox(typeCfgs.Select(i => i.Port.ToString()).ToList(), ctlPort);
            CBControl.SetTextBox(typeCfgs.Select(i => i.UserName).ToList(), ctlUserName);
            CBControl.SetTextBox(typeCfgs.Select(i => i.Password).ToList(), ctlPassword);
            CBControl.SetTextBox(typeCfgs.Select(i => i.FromName).ToList(), ctlFromName);
            CBControl.SetTextBox(typeCfgs.Select(i => i.FromEmail).ToList(), ctlFromEmail);
            CBControl.SetTextBox(typeCfgs.Select(i => i.TestEmail).ToList(), ctlTestEmail);
        }

        private void InitializeComponent()
        {
            pnl = new TableLayoutPanel();
            SuspendLayout();
            pnl.ColumnCount = 2;
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            pnl.Dock = DockStyle.Fill;

            pnl.Controls.Add(new Label { Text = "Security:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            ctlSecurityType = new ComboBox();
            ctlSecurityType.DropDownStyle = ComboBoxStyle.DropDownList;
            ctlSecurityType.Items.AddRange(Enum.GetNames(typeof(SecurityTypes)));
            ctlSecurityType.SelectedIndexChanged += (s, e) => Apply(cfg => { if (ctlSecurityType.SelectedIndex >= 0) cfg.SecurityType = (SecurityTypes)ctlSecurityType.SelectedIndex; });
            pnl.Controls.Add(ctlSecurityType, 1, 0);

            pnl.Controls.Add(new Label { Text = "Port:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            ctlPort = new CBTextBox();
            ctlPort.Dock = DockStyle.Fill;
            ctlPort.TextChanged += (s, e) => { ushort v; if (ushort.TryParse(ctlPort.Text.Trim(), out v)) Apply(cfg => cfg.Port = v); };
            pnl.Controls.Add(ctlPort, 1, 1);

            pnl.Controls.Add(new Label { Text = "User name:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
            ctlUserName = new CBTextBox();
            ctlUserName.Dock = DockStyle.Fill;
            ctlUserName.UseSystemPasswordChar = true;
            ctlUserName.TextChanged += (s, e) => Apply(cfg => cfg.UserName = ctlUserName.Text);
            pnl.Controls.Add(ctlUserName, 1, 2);

            pnl.Controls.Add(new Label { Text = "Password:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 3);
            ctlPassword = new CBTextBox();
            ctlPassword.Dock = DockStyle.Fill;
            ctlPassword.UseSystemPasswordChar = true;
            ctlPassword.TextChanged += (s, e) => Apply(cfg => cfg.Password = ctlPassword.Text);
            pnl.Controls.Add(ctlPassword, 1, 3);

            pnl.Controls.Add(new Label { Text = "From name:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 4);
            ctlFromName = new CBTextBox();
            ctlFromName.Dock = DockStyle.Fill;
            ctlFromName.TextChanged += (s, e) => Apply(cfg => cfg.FromName = ctlFromName.Text.Trim());
            pnl.Controls.Add(ctlFromName, 1, 4);

            pnl.Controls.Add(new Label { Text = "From email:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 5);
            ctlFromEmail = new CBTextBox();
            ctlFromEmail.Dock = DockStyle.Fill;
            ctlFromEmail.TextChanged += (s, e) => Apply(cfg => cfg.FromEmail = ctlFromEmail.Text.Trim());
            pnl.Controls.Add(ctlFromEmail, 1, 5);

            pnl.Controls.Add(new Label { Text = "Send test email to:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 6);
            ctlTestEmail = new CBTextBox();
            ctlTestEmail.Dock = DockStyle.Fill;
            ctlTestEmail.TextChanged += (s, e) => Apply(cfg => cfg.TestEmail = ctlTestEmail.Text.Trim());
            pnl.Controls.Add(ctlTestEmail, 1, 6);

            pnl.RowCount = 8;
            Controls.Add(pnl);
            Name = "SmtpTemplateCfgCtrl";
            Size = new System.Drawing.Size(480, 240);
            ResumeLayout(false);
        }
    }
}
