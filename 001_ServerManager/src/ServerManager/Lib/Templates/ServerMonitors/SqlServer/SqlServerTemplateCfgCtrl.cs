using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.ServerMonitors.SqlServer
{
    /// <summary>
    /// Monitor tab of the SqlServer templates: each field shows the values of every template being
    /// edited, and a change is written to all of them.
    /// </summary>
    public class SqlServerTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
    {
        private List<SqlServerTemplateCfg> typeCfgs = new List<SqlServerTemplateCfg>();
        private TableLayoutPanel pnl;
        private CBTextBox ctlInstance;
        private CBTextBox ctlDatabase;
        private CheckBox ctlIntegratedSecurity;
        private CBTextBox ctlUserName;
        private CBTextBox ctlPassword;
        private CBTextBox ctlConnectionTimeout;
        private CBTextBox ctlCommandTimeout;
        private CheckBox ctlEncrypt;
        private CBTextBox ctlSqlCommand;

        public SqlServerTemplateCfgCtrl()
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
                typeCfgs = cfgs.Where(i => i.BaseCfg is SqlServerTemplateCfg).Select(i => (SqlServerTemplateCfg)i.BaseCfg).ToList();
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
        private void Apply(Action<SqlServerTemplateCfg> set)
        {
            if (!initialized)
                return;
            try
            {
                foreach (SqlServerTemplateCfg cfg in typeCfgs)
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
            CBControl.SetTextBox(typeCfgs.Select(i => i.Instance).ToList(), ctlInstance);
            CBControl.SetTextBox(typeCfgs.Select(i => i.Database).ToList(), ctlDatabase);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.IntegratedSecurity).ToList(), ctlIntegratedSecurity);
            CBControl.SetTextBox(typeCfgs.Select(i => i.UserName).ToList(), ctlUserName);
            CBControl.SetTextBox(typeCfgs.Select(i => i.Password).ToList(), ctlPassword);
            CBControl.SetTextBox(typeCfgs.Select(i => i.ConnectionTimeout.ToString()).ToList(), ctlConnectionTimeout);
            CBControl.SetTextBox(typeCfgs.Select(i => i.CommandTimeout.ToString()).ToList(), ctlCommandTimeout);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.Encrypt).ToList(), ctlEncrypt);
            CBControl.SetTextBox(typeCfgs.Select(i => i.SqlCommand).ToList(), ctlSqlCommand);
        }

        private void InitializeComponent()
        {
            pnl = new TableLayoutPanel();
            SuspendLayout();
            pnl.ColumnCount = 2;
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            pnl.Dock = DockStyle.Fill;

            pnl.Controls.Add(new Label { Text = "Instance:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            ctlInstance = new CBTextBox();
            ctlInstance.Dock = DockStyle.Fill;
            ctlInstance.TextChanged += (s, e) => Apply(cfg => cfg.Instance = ctlInstance.Text.Trim());
            pnl.Controls.Add(ctlInstance, 1, 0);

            pnl.Controls.Add(new Label { Text = "Database:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            ctlDatabase = new CBTextBox();
            ctlDatabase.Dock = DockStyle.Fill;
            ctlDatabase.TextChanged += (s, e) => Apply(cfg => cfg.Database = ctlDatabase.Text.Trim());
            pnl.Controls.Add(ctlDatabase, 1, 1);

            ctlIntegratedSecurity = new CheckBox();
            ctlIntegratedSecurity.Text = "Use Windows authentication";
            ctlIntegratedSecurity.AutoSize = true;
            ctlIntegratedSecurity.ThreeState = true;
            ctlIntegratedSecurity.CheckStateChanged += (s, e) => Apply(cfg => { if (ctlIntegratedSecurity.CheckState != CheckState.Indeterminate) cfg.IntegratedSecurity = ctlIntegratedSecurity.CheckState == CheckState.Checked; });
            pnl.Controls.Add(ctlIntegratedSecurity, 1, 2);

            pnl.Controls.Add(new Label { Text = "User name:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 3);
            ctlUserName = new CBTextBox();
            ctlUserName.Dock = DockStyle.Fill;
            ctlUserName.UseSystemPasswordChar = true;
            ctlUserName.TextChanged += (s, e) => Apply(cfg => cfg.UserName = ctlUserName.Text);
            pnl.Controls.Add(ctlUserName, 1, 3);

            pnl.Controls.Add(new Label { Text = "Password:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 4);
            ctlPassword = new CBTextBox();
            ctlPassword.Dock = DockStyle.Fill;
            ctlPassword.UseSystemPasswordChar = true;
            ctlPassword.TextChanged += (s, e) => Apply(cfg => cfg.Password = ctlPassword.Text);
            pnl.Controls.Add(ctlPassword, 1, 4);

            pnl.Controls.Add(new Label { Text = "Connection timeout (s):", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 5);
            ctlConnectionTimeout = new CBTextBox();
            ctlConnectionTimeout.Dock = DockStyle.Fill;
            ctlConnectionTimeout.TextChanged += (s, e) => { int v; if (int.TryParse(ctlConnectionTimeout.Text.Trim(), out v)) Apply(cfg => cfg.ConnectionTimeout = v); };
            pnl.Controls.Add(ctlConnectionTimeout, 1, 5);

            pnl.Controls.Add(new Label { Text = "Command timeout (s):", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 6);
            ctlCommandTimeout = new CBTextBox();
            ctlCommandTimeout.Dock = DockStyle.Fill;
            ctlCommandTimeout.TextChanged += (s, e) => { int v; if (int.TryParse(ctlCommandTimeout.Text.Trim(), out v)) Apply(cfg => cfg.CommandTimeout = v); };
            pnl.Controls.Add(ctlCommandTimeout, 1, 6);

            ctlEncrypt = new CheckBox();
            ctlEncrypt.Text = "Encrypt the connection";
            ctlEncrypt.AutoSize = true;
            ctlEncrypt.ThreeState = true;
            ctlEncrypt.CheckStateChanged += (s, e) => Apply(cfg => { if (ctlEncrypt.CheckState != CheckState.Indeterminate) cfg.Encrypt = ctlEncrypt.CheckState == CheckState.Checked; });
            pnl.Controls.Add(ctlEncrypt, 1, 7);

            pnl.Controls.Add(new Label { Text = "SQL command:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 8);
            ctlSqlCommand = new CBTextBox();
            ctlSqlCommand.Dock = DockStyle.Fill;
            ctlSqlCommand.TextChanged += (s, e) => Apply(cfg => cfg.SqlCommand = ctlSqlCommand.Text.Trim());
            pnl.Controls.Add(ctlSqlCommand, 1, 8);

            pnl.RowCount = 10;
            Controls.Add(pnl);
            Name = "SqlServerTemplateCfgCtrl";
            Size = new System.Drawing.Size(480, 240);
            ResumeLayout(false);
        }
    }
}
