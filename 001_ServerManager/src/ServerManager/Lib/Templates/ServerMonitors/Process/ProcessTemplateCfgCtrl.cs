using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.ServerMonitors.Process
{
    /// <summary>
    /// Monitor tab of the Process templates: each field shows the values of every template being
    /// edited, and a change is written to all of them.
    /// </summary>
    public class ProcessTemplateCfgCtrl : BaseServerMonitorTemplateCfgCtrl
    {
        private List<ProcessTemplateCfg> typeCfgs = new List<ProcessTemplateCfg>();
        private TableLayoutPanel pnl;
        private CBTextBox ctlFileName;
        private ComboBox ctlOptions;

        public ProcessTemplateCfgCtrl()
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
                typeCfgs = cfgs.Where(i => i.BaseCfg is ProcessTemplateCfg).Select(i => (ProcessTemplateCfg)i.BaseCfg).ToList();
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
        private void Apply(Action<ProcessTemplateCfg> set)
        {
            if (!initialized)
                return;
            try
            {
                foreach (ProcessTemplateCfg cfg in typeCfgs)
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

            pnl.Controls.Add(new Label { Text = "Process (file name):", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            ctlFileName = new CBTextBox();
            ctlFileName.Dock = DockStyle.Fill;
            ctlFileName.TextChanged += (s, e) => Apply(cfg => cfg.FileName = ctlFileName.Text.Trim());
            pnl.Controls.Add(ctlFileName, 1, 0);

            pnl.Controls.Add(new Label { Text = "Action:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            ctlOptions = new ComboBox();
            ctlOptions.DropDownStyle = ComboBoxStyle.DropDownList;
            ctlOptions.Items.AddRange(Enum.GetNames(typeof(ProcessOptions)));
            ctlOptions.SelectedIndexChanged += (s, e) => Apply(cfg => { if (ctlOptions.SelectedIndex >= 0) cfg.Options = (ProcessOptions)ctlOptions.SelectedIndex; });
            pnl.Controls.Add(ctlOptions, 1, 1);

            pnl.RowCount = 3;
            Controls.Add(pnl);
            Name = "ProcessTemplateCfgCtrl";
            Size = new System.Drawing.Size(480, 240);
            ResumeLayout(false);
        }
    }
}
