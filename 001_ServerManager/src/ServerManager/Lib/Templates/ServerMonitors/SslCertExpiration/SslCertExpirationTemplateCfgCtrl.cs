using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.ServerMonitors.SslCertExpiration
{
    /// <summary>
    /// Monitor tab of the SslCertExpiration templates: each field shows the values of every template being
    /// edited, and a change is written to all of them.
    /// </summary>
    public class SslCertExpirationTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
    {
        private List<SslCertExpirationTemplateCfg> typeCfgs = new List<SslCertExpirationTemplateCfg>();
        private TableLayoutPanel pnl;
        private CBTextBox ctlDays;

        public SslCertExpirationTemplateCfgCtrl()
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
                typeCfgs = cfgs.Where(i => i.BaseCfg is SslCertExpirationTemplateCfg).Select(i => (SslCertExpirationTemplateCfg)i.BaseCfg).ToList();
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
        private void Apply(Action<SslCertExpirationTemplateCfg> set)
        {
            if (!initialized)
                return;
            try
            {
                foreach (SslCertExpirationTemplateCfg cfg in typeCfgs)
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
            CBControl.SetTextBox(typeCfgs.Select(i => i.Days.ToString()).ToList(), ctlDays);
        }

        private void InitializeComponent()
        {
            pnl = new TableLayoutPanel();
            SuspendLayout();
            pnl.ColumnCount = 2;
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            pnl.Dock = DockStyle.Fill;

            pnl.Controls.Add(new Label { Text = "Days before expiration:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            ctlDays = new CBTextBox();
            ctlDays.Dock = DockStyle.Fill;
            ctlDays.TextChanged += (s, e) => { ushort v; if (ushort.TryParse(ctlDays.Text.Trim(), out v)) Apply(cfg => cfg.Days = v); };
            pnl.Controls.Add(ctlDays, 1, 0);

            pnl.RowCount = 2;
            Controls.Add(pnl);
            Name = "SslCertExpirationTemplateCfgCtrl";
            Size = new System.Drawing.Size(480, 240);
            ResumeLayout(false);
        }
    }
}
