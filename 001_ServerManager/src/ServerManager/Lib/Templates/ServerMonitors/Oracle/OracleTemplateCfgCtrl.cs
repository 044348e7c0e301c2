using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.ServerMonitors.Oracle
{
    /// <summary>
    /// Monitor tab of the Oracle templates: each field shows the values of every template being
    /// edited, and a change is written to all of them.
    /// </summary>
    public class OracleTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
    {
        private List<OracleTemplateCfg> typeCfgs = new List<OracleTemplateCfg>();
        private TableLayoutPanel pnl;
        private ComboBox ctlConnectionType;
        private CBTextBox ctlDatabase;
        private CheckBox ctlIntegratedSecurity;
        private CBTextBox ctlUserName;
        private CBTextBox ctlPassword;
        private CBTextBox ctlCommandTimeout;
        private CBTextBox ctlSqlCommand;

        public OracleTemplateCfgCtrl()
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
                typeCfgs = cfgs.Where(i => i.BaseCfg is OracleTemplateCfg).Select(i => (OracleTemplateCfg)i.BaseCfg).ToList();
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
        private void Apply(Action<OracleTemplateCfg> set)
        {
            if (!initialized)
                return;
            try
            {
                foreach (OracleTemplateCfg cfg in typeCfgs)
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
            CBControl.SetComboBox(typeCfgs.Select(i => (int)i.ConnectionType).ToList(), ctlConnectionType);
            CBControl.SetTextBox(typeCfgs.Select(i => i.Database).ToList(), ctlDatabase);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.IntegratedSecurity).ToList(), ctlIntegratedSecurity);
            CBControl.SetTextBox(typeCfgs.Select(i => i.UserName).ToList(), ctlUserName);
            CBControl.SetTextBox(typeCfgs.Select(i => i.Password).ToList(), ctlPassword);
            CBControl.SetTextBox(typeCfgs.Select(i => i.CommandTimeout.ToString()).ToList(), ctlCommandTimeout);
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

            pnl.Controls.Add(new Label { Text = "Connection type:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            ctlConnectionType = new ComboBox();
            ctlConnectionType.DropDownStyle = ComboBoxStyle.DropDownList;
            ctlConnectionType.Items.AddRange(Enum.GetNames(typeof(ConnectionTypes)));
            ctlConnectionType.SelectedIndexChanged += (s, e) => Apply(cfg => { if (ctlConnectionType.SelectedIndex >= 0) cfg.ConnectionType = (ConnectionTypes)ctlConnectionType.SelectedIndex; });
            pnl.Controls.Add(ctlConnectionType, 1, 0);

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

            pnl.Controls.Add(new Label { Text = "Command timeout (s):", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 5);
            ctlCommandTimeout = new CBTextBox();
            ctlCommandTimeout.Dock = DockStyle.Fill;
            ctlCommandTimeout.TextChanged += (s, e) => { int v; if (int.TryParse(ctlCommandTimeout.Text.Trim(), out v)) Apply(cfg => cfg.CommandTimeout = v); };
            pnl.Controls.Add(ctlCommandTimeout, 1, 5);

            pnl.Controls.Add(new Label { Text = "SQL command:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 6);
            ctlSqlCommand = new CBTextBox();
            ctlSqlCommand.Dock = DockStyle.Fill;
            ctlSqlCommand.TextChanged += (s, e) => Apply(cfg => cfg.SqlCommand = ctlSqlCommand.Text.Trim());
            pnl.Controls.Add(ctlSqlCommand, 1, 6);

            pnl.RowCount = 8;
            Controls.Add(pnl);
            Name = "OracleTemplateCfgCtrl";
            Size = new System.Drawing.Size(480, 240);
            ResumeLayout(false);
        }
    }
}
