using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.ServerMonitors.Memory
{
    /// <summary>
    /// Monitor tab of the Memory templates: each field shows the values of every template being
    /// edited, and a change is written to all of them.
    /// </summary>
    public class MemoryTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
    {
        private List<MemoryTemplateCfg> typeCfgs = new List<MemoryTemplateCfg>();
        private TableLayoutPanel pnl;
        private CBTextBox ctlMaximumLoadPercentage;

        public MemoryTemplateCfgCtrl()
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
                typeCfgs = cfgs.Where(i => i.BaseCfg is MemoryTemplateCfg).Select(i => (MemoryTemplateCfg)i.BaseCfg).ToList();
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
        private void Apply(Action<MemoryTemplateCfg> set)
        {
            if (!initialized)
                return;
            try
            {
                foreach (MemoryTemplateCfg cfg in typeCfgs)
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
            CBControl.SetTextBox(typeCfgs.Select(i => i.MaximumLoadPercentage.ToString()).ToList(), ctlMaximumLoadPercentage);
        }

        private void InitializeComponent()
        {
            pnl = new TableLayoutPanel();
            SuspendLayout();
            pnl.ColumnCount = 2;
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            pnl.Dock = DockStyle.Fill;

            pnl.Controls.Add(new Label { Text = "Maximum load (%):", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            ctlMaximumLoadPercentage = new CBTextBox();
            ctlMaximumLoadPercentage.Dock = DockStyle.Fill;
            ctlMaximumLoadPercentage.TextChanged += (s, e) => { int v; if (int.TryParse(ctlMaximumLoadPercentage.Text.Trim(), out v)) Apply(cfg => cfg.MaximumLoadPercentage = v); };
            pnl.Controls.Add(ctlMaximumLoadPercentage, 1, 0);

            pnl.RowCount = 2;
            Controls.Add(pnl);
            Name = "MemoryTemplateCfgCtrl";
            Size = new System.Drawing.Size(480, 240);
            ResumeLayout(false);
        }
    }
}
