using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.ServerMonitors.Ping
{
    /// <summary>
    /// Monitor tab of the Ping templates: each field shows the values of every template being
    /// edited, and a change is written to all of them.
    /// </summary>
    public class PingTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
    {
        private List<PingTemplateCfg> typeCfgs = new List<PingTemplateCfg>();
        private TableLayoutPanel pnl;
        private CBTextBox ctlTimeout;
        private CBTextBox ctlBufferLength;

        public PingTemplateCfgCtrl()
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
                typeCfgs = cfgs.Where(i => i.BaseCfg is PingTemplateCfg).Select(i => (PingTemplateCfg)i.BaseCfg).ToList();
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
        private void Apply(Action<PingTemplateCfg> set)
        {
            if (!initialized)
                return;
            try
            {
                foreach (PingTemplateCfg cfg in typeCfgs)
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
            CBControl.SetTextBox(typeCfgs.Select(i => i.Timeout.ToString()).ToList(), ctlTimeout);
            CBControl.SetTextBox(typeCfgs.Select(i => i.BufferLength.ToString()).ToList(), ctlBufferLength);
        }

        private void InitializeComponent()
        {
            pnl = new TableLayoutPanel();
            SuspendLayout();
            pnl.ColumnCount = 2;
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            pnl.Dock = DockStyle.Fill;

            pnl.Controls.Add(new Label { Text = "Timeout (ms):", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            ctlTimeout = new CBTextBox();
            ctlTimeout.Dock = DockStyle.Fill;
            ctlTimeout.TextChanged += (s, e) => { uint v; if (uint.TryParse(ctlTimeout.Text.Trim(), out v)) Apply(cfg => cfg.Timeout = v); };
            pnl.Controls.Add(ctlTimeout, 1, 0);

            pnl.Controls.Add(new Label { Text = "Buffer size (bytes):", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            ctlBufferLength = new CBTextBox();
            ctlBufferLength.Dock = DockStyle.Fill;
            ctlBufferLength.TextChanged += (s, e) => { ushort v; if (ushort.TryParse(ctlBufferLength.Text.Trim(), out v)) Apply(cfg => cfg.BufferLength = v); };
            pnl.Controls.Add(ctlBufferLength, 1, 1);

            pnl.RowCount = 3;
            Controls.Add(pnl);
            Name = "PingTemplateCfgCtrl";
            Size = new System.Drawing.Size(480, 240);
            ResumeLayout(false);
        }
    }
}
