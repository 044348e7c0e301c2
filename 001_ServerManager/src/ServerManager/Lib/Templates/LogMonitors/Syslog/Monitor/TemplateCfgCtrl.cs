using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.LogMonitors.Syslog.Monitor
{
    /// <summary>
    /// Editor of syslog monitor templates: the general settings, the filter/action assignments,
    /// the error actions and the advanced settings, each on its own tab.
    /// </summary>
    public class TemplateCfgCtrl : BaseTemplateCfgCtrl
    {
        private List<SyslogMonitorTemplateCfg> typeCfgs = new List<SyslogMonitorTemplateCfg>();

        private TabControl tabCtrl;
        private TabPage tpGeneral;
        private TabPage tpFunction;
        private TabPage tpErrors;
        private TabPage tpAdvanced;
        private GeneralRealTimeScanCtrl generalCtrl;
        private MonitorActionsCtrl faaCfgCtrl;
        private ActionsCfgCtrl errorActionsCtrl;
        private CheckBox chkOnlyFireWhenSiblingsAreOK;
        private AdvancedCtrl advancedCtrl;

        public TemplateCfgCtrl()
        {
            InitializeComponent();
        }

        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);
            generalCtrl.Initialize(dats);
            faaCfgCtrl.Initialize(dats);
            errorActionsCtrl.Initialize(dats);
            advancedCtrl.Initialize(dats);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<TemplateCfg> Values
        {
            set
            {
                base.Values = value;
                SetTypeCfgs();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TemplateCfg Value
        {
            set
            {
                base.Value = value;
                SetTypeCfgs();
            }
        }

        /// <summary>
        /// General checks run for every template first; the first failure selects the tab that
        /// holds the setting and is rethrown.
        /// </summary>
        public override void ValidateConfiguration()
        {
            foreach (TemplateCfg cfg in cfgs)
            {
                try { cfg.ValidateGeneral(); }
                catch (Exception) { tabCtrl.SelectedTab = tpGeneral; throw; }
            }

            foreach (SyslogMonitorTemplateCfg typeCfg in typeCfgs)
            {
                try { typeCfg.ValidateSchedule(); }
                catch (Exception) { tabCtrl.SelectedTab = tpGeneral; throw; }

                try { typeCfg.ValidateMonitor(); }
                catch (Exception) { tabCtrl.SelectedTab = tpFunction; throw; }
            }
        }

        private void SetTypeCfgs()
        {
            typeCfgs = cfgs.Where(i => i.BaseCfg is SyslogMonitorTemplateCfg).Select(i => (SyslogMonitorTemplateCfg)i.BaseCfg).ToList();

            initialized = false;
            generalCtrl.Values = cfgs;
            faaCfgCtrl.Values = typeCfgs;
            errorActionsCtrl.Values = typeCfgs.Select(i => i.ErrorActionsCfg).ToList();
            CBControl.SetCheckBox(typeCfgs.Select(i => i.OnlyFireWhenSiblingsAreOK).ToList(), chkOnlyFireWhenSiblingsAreOK);
            advancedCtrl.Values = cfgs;
            initialized = true;
        }

        private void chkOnlyFireWhenSiblingsAreOK_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            try
            {
                // Indeterminate leaves each template's own value.
                foreach (SyslogMonitorTemplateCfg cfg in typeCfgs)
                {
                    if (chkOnlyFireWhenSiblingsAreOK.CheckState == CheckState.Checked)
                        cfg.OnlyFireWhenSiblingsAreOK = true;
                    else if (chkOnlyFireWhenSiblingsAreOK.CheckState == CheckState.Unchecked)
                        cfg.OnlyFireWhenSiblingsAreOK = false;
                }
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void InitializeComponent()
        {
            tabCtrl = new TabControl();
            tpGeneral = new TabPage("General");
            tpFunction = new TabPage("Monitoring");
            tpErrors = new TabPage("Errors");
            tpAdvanced = new TabPage("Advanced");
            generalCtrl = new GeneralRealTimeScanCtrl();
            faaCfgCtrl = new MonitorActionsCtrl();
            errorActionsCtrl = new ActionsCfgCtrl();
            chkOnlyFireWhenSiblingsAreOK = new CheckBox();
            advancedCtrl = new AdvancedCtrl();

            SuspendLayout();

            generalCtrl.Dock = DockStyle.Fill;
            generalCtrl.ValueChanged += OnValueChanged;
            tpGeneral.Controls.Add(generalCtrl);

            faaCfgCtrl.Dock = DockStyle.Fill;
            faaCfgCtrl.ValueChanged += OnValueChanged;
            tpFunction.Controls.Add(faaCfgCtrl);

            chkOnlyFireWhenSiblingsAreOK.Text = "Only fire error actions when the parent and sibling monitors are OK";
            chkOnlyFireWhenSiblingsAreOK.AutoSize = true;
            chkOnlyFireWhenSiblingsAreOK.ThreeState = true;
            chkOnlyFireWhenSiblingsAreOK.Dock = DockStyle.Bottom;
            chkOnlyFireWhenSiblingsAreOK.CheckStateChanged += chkOnlyFireWhenSiblingsAreOK_CheckStateChanged;
            errorActionsCtrl.Dock = DockStyle.Fill;
            errorActionsCtrl.ValueChanged += OnValueChanged;
            tpErrors.Controls.Add(errorActionsCtrl);
            tpErrors.Controls.Add(chkOnlyFireWhenSiblingsAreOK);

            advancedCtrl.Dock = DockStyle.Fill;
            advancedCtrl.ValueChanged += OnValueChanged;
            tpAdvanced.Controls.Add(advancedCtrl);

            tabCtrl.Dock = DockStyle.Fill;
            tabCtrl.TabPages.AddRange(new TabPage[] { tpGeneral, tpFunction, tpErrors, tpAdvanced });
            Controls.Add(tabCtrl);
            Name = "TemplateCfgCtrl";
            Size = new System.Drawing.Size(640, 480);

            ResumeLayout(false);
        }
    }
}
