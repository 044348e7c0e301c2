using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.ServerMonitors.CreateProcess
{
    /// <summary>
    /// Monitor tab of the CreateProcess templates: each field shows the values of every template being
    /// edited, and a change is written to all of them.
    /// </summary>
    public class CreateProcessTemplateCfgCtrl : BaseTemplateCfgCtrl
    {
        private List<CreateProcessTemplateCfg> typeCfgs = new List<CreateProcessTemplateCfg>();
        private TableLayoutPanel pnl;
        private CBTextBox ctlFileName;
        private CBTextBox ctlArgs;

        public CreateProcessTemplateCfgCtrl()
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
                typeCfgs = cfgs.Where(i => i.BaseCfg is CreateProcessTemplateCfg).Select(i => (CreateProcessTemplateCfg)i.BaseCfg).ToList();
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
        private void Apply(Action<CreateProcessTemplateCfg> set)
        {
            if (!initialized)
                return;
            try
            {
                foreach (CreateProcessTemplateCfg cfg in typeCfgs)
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
            CBControl.SetTextBox(typeCfgs.Select(i => i.FileName).ToList(), ctlFileName);
            CBControl.SetTextBox(typeCfgs.Select(i => i.Args).ToList(), ctlArgs);
        }

        private void InitializeComponent()
        {
            pnl = new TableLayoutPanel();
            SuspendLayout();
            pnl.ColumnCount = 2;
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            pnl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            pnl.Dock = DockStyle.Fill;

            pnl.Controls.Add(new Label { Text = "Program:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            ctlFileName = new CBTextBox();
            ctlFileName.Dock = DockStyle.Fill;
            ctlFileName.TextChanged += (s, e) => Apply(cfg => cfg.FileName = ctlFileName.Text.Trim());
            pnl.Controls.Add(ctlFileName, 1, 0);

            pnl.Controls.Add(new Label { Text = "Arguments:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            ctlArgs = new CBTextBox();
            ctlArgs.Dock = DockStyle.Fill;
            ctlArgs.TextChanged += (s, e) => Apply(cfg => cfg.Args = ctlArgs.Text.Trim());
            pnl.Controls.Add(ctlArgs, 1, 1);

            pnl.RowCount = 3;
            Controls.Add(pnl);
            Name = "CreateProcessTemplateCfgCtrl";
            Size = new System.Drawing.Size(480, 240);
            ResumeLayout(false);
        }
    }
}
