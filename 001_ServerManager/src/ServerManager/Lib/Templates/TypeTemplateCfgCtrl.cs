using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// Editor of the templates of one type T: the general settings (schedule or real time), the
    /// tabs the type adds for its own settings, the error actions and the advanced settings. An
    /// edit is written to every template of type T being edited.
    /// </summary>
    public class TypeTemplateCfgCtrl<T> : BaseTemplateCfgCtrl where T : BaseTemplateTypeCfg
    {
        protected List<T> typeCfgs = new List<T>();

        private readonly TabControl tabCtrl = new TabControl();
        private readonly TabPage tpGeneral = new TabPage("General");
        private readonly TabPage tpErrors = new TabPage("Errors");
        private readonly TabPage tpAdvanced = new TabPage("Advanced");
        private readonly CBCtrl generalCtrl;
        private readonly ActionsCfgCtrl errorActionsCtrl = new ActionsCfgCtrl();
        private readonly CheckBox chkOnlyFireWhenSiblingsAreOK = new CheckBox();
        private readonly AdvancedCtrl advancedCtrl = new AdvancedCtrl();
        private readonly List<TabPage> typeTabs = new List<TabPage>();

        /// <summary>
        /// realTime: the general tab offers real time as well as scanning.
        /// </summary>
        public TypeTemplateCfgCtrl(bool realTime)
        {
            SuspendLayout();
            if (realTime)
            {
                GeneralRealTimeScanCtrl ctrl = new GeneralRealTimeScanCtrl();
                ctrl.ValueChanged += OnValueChanged;
                generalCtrl = ctrl;
            }
            else
            {
                GeneralScanCtrl ctrl = new GeneralScanCtrl();
                ctrl.ValueChanged += OnValueChanged;
                generalCtrl = ctrl;
            }
            generalCtrl.Dock = DockStyle.Fill;
            tpGeneral.Controls.Add(generalCtrl);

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
            tabCtrl.TabPages.AddRange(new TabPage[] { tpGeneral, tpErrors, tpAdvanced });
            tabCtrl.SelectedIndexChanged += (s, e) => OnTabSelected(tabCtrl.SelectedTab);
            Controls.Add(tabCtrl);
            Size = new System.Drawing.Size(640, 480);
            ResumeLayout(false);
        }

        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);
            if (generalCtrl is GeneralScanCtrl)
                ((GeneralScanCtrl)generalCtrl).Initialize(dats);
            else
                ((GeneralRealTimeScanCtrl)generalCtrl).Initialize(dats);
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
        /// Adds a tab for the type's own settings, after the general tab; the control fills it.
        /// </summary>
        protected TabPage AddTab(string title, Control ctrl)
        {
            TabPage tp = new TabPage(title);
            ctrl.Dock = DockStyle.Fill;
            tp.Controls.Add(ctrl);
            tabCtrl.TabPages.Insert(1 + typeTabs.Count, tp);
            typeTabs.Add(tp);
            return tp;
        }

        /// <summary>
        /// Fills the type's own controls from typeCfgs.
        /// </summary>
        protected virtual void PopulateTypeControls()
        {
        }

        /// <summary>
        /// Called when a tab is selected, e.g. to offer the templates' hosts for browsing.
        /// </summary>
        protected virtual void OnTabSelected(TabPage tp)
        {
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

            foreach (T typeCfg in typeCfgs)
            {
                try { typeCfg.ValidateSchedule(); }
                catch (Exception) { tabCtrl.SelectedTab = tpGeneral; throw; }

                try { typeCfg.ValidateMonitor(); }
                catch (Exception)
                {
                    if (typeTabs.Count > 0)
                        tabCtrl.SelectedTab = typeTabs[0];
                    throw;
                }
            }
        }

        private void SetTypeCfgs()
        {
            typeCfgs = cfgs.Where(i => i.BaseCfg is T).Select(i => (T)i.BaseCfg).ToList();

            initialized = false;
            if (generalCtrl is GeneralScanCtrl)
                ((GeneralScanCtrl)generalCtrl).Values = cfgs;
            else
                ((GeneralRealTimeScanCtrl)generalCtrl).Values = cfgs;
            PopulateTypeControls();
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
                foreach (T cfg in typeCfgs)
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
    }
}
