using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.ServerMonitors.Throughput
{
    /// <summary>
    /// Monitor tab of the Throughput templates: each field shows the values of every template being
    /// edited, and a change is written to all of them.
    /// </summary>
    public class ThroughputTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
    {
        private List<ThroughputTemplateCfg> typeCfgs = new List<ThroughputTemplateCfg>();
        private TableLayoutPanel pnl;
        private CBTextBox ctlMinimumDownloadBitsPerSecond;
        private CBTextBox ctlMinimumUploadBitsPerSecond;

        public ThroughputTemplateCfgCtrl()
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
                typeCfgs = cfgs.Where(i => i.BaseCfg is ThroughputTemplateCfg).Select(i => (ThroughputTemplateCfg)i.BaseCfg).ToList();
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
        private void Apply(Action<ThroughputTemplateCfg> set)
        {
            if (!initialized)
                return;
            try
            {
                foreach (ThroughputTemplateCfg cfg in typeCfgs)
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
            CBControl.SetTextBox(typeCfgs.Select(i => i.MinimumDownloadBitsPerSecond.ToString()).ToList(), ctlMinimumDownloadBitsPerSecond);
            CBControl.SetTextBox(typeCfgs.Select(i => i.MinimumUploadBitsPerSecond.ToString()).ToList(), ctlMinimumUploadBitsPerSecond);
        }

        private void InitializeComponent()
        {
            pnl = new TableLayoutPanel();
            SuspendLayout();
            pnl.ColumnCount = 2;
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            pnl.Dock = DockStyle.Fill;

            pnl.Controls.Add(new Label { Text = "Minimum download (bit/s):", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            ctlMinimumDownloadBitsPerSecond = new CBTextBox();
            ctlMinimumDownloadBitsPerSecond.Dock = DockStyle.Fill;
            ctlMinimumDownloadBitsPerSecond.TextChanged += (s, e) => { ulong v; if (ulong.TryParse(ctlMinimumDownloadBitsPerSecond.Text.Trim(), out v)) Apply(cfg => cfg.MinimumDownloadBitsPerSecond = v); };
            pnl.Controls.Add(ctlMinimumDownloadBitsPerSecond, 1, 0);

            pnl.Controls.Add(new Label { Text = "Minimum upload (bit/s):", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            ctlMinimumUploadBitsPerSecond = new CBTextBox();
            ctlMinimumUploadBitsPerSecond.Dock = DockStyle.Fill;
            ctlMinimumUploadBitsPerSecond.TextChanged += (s, e) => { ulong v; if (ulong.TryParse(ctlMinimumUploadBitsPerSecond.Text.Trim(), out v)) Apply(cfg => cfg.MinimumUploadBitsPerSecond = v); };
            pnl.Controls.Add(ctlMinimumUploadBitsPerSecond, 1, 1);

            pnl.RowCount = 3;
            Controls.Add(pnl);
            Name = "ThroughputTemplateCfgCtrl";
            Size = new System.Drawing.Size(480, 240);
            ResumeLayout(false);
        }
    }
}
