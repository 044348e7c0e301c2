using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.ServerMonitors.WindowsService
{
    /// <summary>
    /// Monitor tab of the WindowsService templates: each field shows the values of every template being
    /// edited, and a change is written to all of them.
    /// </summary>
    public class WindowsServiceTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
    {
        private List<WindowsServiceTemplateCfg> typeCfgs = new List<WindowsServiceTemplateCfg>();
        private TableLayoutPanel pnl;
        private CBTextBox ctlServiceName;
        private CBTextBox ctlServiceKey;
        private ComboBox ctlOptions;

        public WindowsServiceTemplateCfgCtrl()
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
                typeCfgs = cfgs.Where(i => i.BaseCfg is WindowsServiceTemplateCfg).Select(i => (WindowsServiceTemplateCfg)i.BaseCfg).ToList();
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
        private void Apply(Action<WindowsServiceTemplateCfg> set)
        {
            if (!initialized)
                return;
            try
            {
                foreach (WindowsServiceTemplateCfg cfg in typeCfgs)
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
            CBControl.SetTextBox(typeCfgs.Select(i => i.ServiceName).ToList(), ctlServiceName);
            CBControl.SetTextBox(typeCfgs.Select(i => i.ServiceKey).ToList(), ctlServiceKey);
            CBControl.SetComboBox(typeCfgs.Select(i => (int)i.Options).ToList(), ctlOptions);
        }

        private void InitializeComponent()
        {
            pnl = new TableLayoutPanel();
            SuspendLayout();
            pnl.ColumnCount = 2;
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            pnl.Dock = DockStyle.Fill;

            pnl.Controls.Add(new Label { Text = "Service name:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            ctlServiceName = new CBTextBox();
            ctlServiceName.Dock = DockStyle.Fill;
            ctlServiceName.TextChanged += (s, e) => Apply(cfg => cfg.ServiceName = ctlServiceName.Text.Trim());
            pnl.Controls.Add(ctlServiceName, 1, 0);

            pnl.Controls.Add(new Label { Text = "Service key:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            ctlServiceKey = new CBTextBox();
            ctlServiceKey.Dock = DockStyle.Fill;
            ctlServiceKey.TextChanged += (s, e) => Apply(cfg => cfg.ServiceKey = ctlServiceKey.Text.Trim());
            pnl.Controls.Add(ctlServiceKey, 1, 1);

            pnl.Controls.Add(new Label { Text = "Action:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
            ctlOptions = new ComboBox();
            ctlOptions.DropDownStyle = ComboBoxStyle.DropDownList;
            ctlOptions.Items.AddRange(Enum.GetNames(typeof(WindowsServiceOptions)));
            ctlOptions.SelectedIndexChanged += (s, e) => Apply(cfg => { if (ctlOptions.SelectedIndex >= 0) cfg.Options = (WindowsServiceOptions)ctlOptions.SelectedIndex; });
            pnl.Controls.Add(ctlOptions, 1, 2);

            pnl.RowCount = 4;
            Controls.Add(pnl);
            Name = "WindowsServiceTemplateCfgCtrl";
            Size = new System.Drawing.Size(480, 240);
            ResumeLayout(false);
        }
    }
}
