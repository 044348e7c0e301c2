using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.ServerMonitors.Tcp
{
    /// <summary>
    /// Monitor tab of the Tcp templates: each field shows the values of every template being
    /// edited, and a change is written to all of them.
    /// </summary>
    public class TcpTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
    {
        private List<TcpTemplateCfg> typeCfgs = new List<TcpTemplateCfg>();
        private TableLayoutPanel pnl;
        private CBTextBox ctlPort;
        private CBTextBox ctlTimeout;
        private CheckBox ctlRead;

        public TcpTemplateCfgCtrl()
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
                typeCfgs = cfgs.Where(i => i.BaseCfg is TcpTemplateCfg).Select(i => (TcpTemplateCfg)i.BaseCfg).ToList();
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
        private void Apply(Action<TcpTemplateCfg> set)
        {
            if (!initialized)
                return;
            try
            {
                foreach (TcpTemplateCfg cfg in typeCfgs)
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
            CBControl.SetTextBox(typeCfgs.Select(i => i.Port.ToString()).ToList(), ctlPort);
            CBControl.SetTextBox(typeCfgs.Select(i => i.Timeout.ToString()).ToList(), ctlTimeout);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.Read).ToList(), ctlRead);
        }

        private void InitializeComponent()
        {
            pnl = new TableLayoutPanel();
            SuspendLayout();
            pnl.ColumnCount = 2;
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            pnl.Dock = DockStyle.Fill;

            pnl.Controls.Add(new Label { Text = "Port:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            ctlPort = new CBTextBox();
            ctlPort.Dock = DockStyle.Fill;
            ctlPort.TextChanged += (s, e) => { ushort v; if (ushort.TryParse(ctlPort.Text.Trim(), out v)) Apply(cfg => cfg.Port = v); };
            pnl.Controls.Add(ctlPort, 1, 0);

            pnl.Controls.Add(new Label { Text = "Timeout (ms):", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            ctlTimeout = new CBTextBox();
            ctlTimeout.Dock = DockStyle.Fill;
            ctlTimeout.TextChanged += (s, e) => { uint v; if (uint.TryParse(ctlTimeout.Text.Trim(), out v)) Apply(cfg => cfg.Timeout = v); };
            pnl.Controls.Add(ctlTimeout, 1, 1);

            ctlRead = new CheckBox();
            ctlRead.Text = "Read the data the server sends after connecting";
            ctlRead.AutoSize = true;
            ctlRead.ThreeState = true;
            ctlRead.CheckStateChanged += (s, e) => Apply(cfg => { if (ctlRead.CheckState != CheckState.Indeterminate) cfg.Read = ctlRead.CheckState == CheckState.Checked; });
            pnl.Controls.Add(ctlRead, 1, 2);

            pnl.RowCount = 3;
            Controls.Add(pnl);
            Name = "TcpTemplateCfgCtrl";
            Size = new System.Drawing.Size(480, 240);
            ResumeLayout(false);
        }
    }
}
