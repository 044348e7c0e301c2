/*
 * Edits settings shared by a set of templates at once: history retention, its day count, and
 * auto-open. Values loads the list and fills the controls from it. Each control's change handler
 * then writes the new value into every template and raises ValueChanged. AutoOpen goes on each
 * TemplateCfg, and the history settings go on each one's BaseCfg. Handler errors are shown in a
 * message box rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Properties;
using System.ComponentModel;

namespace ServerManager.Lib.Templates
{
    public partial class AdvancedCtrl : CBCtrl
    {
        public event EventHandler ValueChanged;

        /// <summary>
        /// False until Values has filled the controls. While false, the change handlers return at
        /// once, so setting control state during population neither writes back into the cfgs nor
        /// raises ValueChanged.
        /// </summary>
        private bool initialized;
        private Dats dats;
        private List<TemplateCfg> templateCfgs;
        /// <summary>
        /// The BaseCfg of each entry in templateCfgs, in the same order; the history handlers write
        /// here.
        /// </summary>
        private List<BaseTemplateTypeCfg> cfgs;
        
        public AdvancedCtrl()
        {
            InitializeComponent();
        }

        public void Initialize(Dats dats)
        {
            this.dats = dats;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<TemplateCfg> Values
        {
            set
            {
                templateCfgs = value;

                // A null assignment is treated as an empty list, so the controls are populated
                // from no templates and the handlers loop over nothing.
                if (templateCfgs == null)
                {
                    templateCfgs = new List<TemplateCfg>();
                }

                IEnumerable<BaseTemplateTypeCfg> enumerable = templateCfgs.Select(i => i.BaseCfg);
                cfgs = enumerable.ToList();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        private void chkHistory_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                foreach (BaseTemplateTypeCfg cfg in cfgs)
                {
                    // Indeterminate matches neither case, so each cfg keeps its own RetainHistory
                    // value.
                    switch (chkHistory.CheckState)
                    {
                    case CheckState.Checked:
                        cfg.RetainHistory = true;
                        break;
                    case CheckState.Unchecked:
                        cfg.RetainHistory = false;
                        break;
                    }
                }

                if (ValueChanged != null)
                {
                    ValueChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtHistoryDays_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                ushort days;

                // Text that does not parse as 0 to 65535 (empty, letters, "70000") is ignored
                // silently, while "0" parses but is rejected. For "30", every cfg gets
                // RetainHistoryDays = 30 and ValueChanged fires.
                if (UInt16.TryParse(txtHistoryDays.Text, out days))
                {
                    if (days < 1)
                    {
                        throw new Exception(Resources.STR_USHORT_1_FF_ERROR);
                    }

                    foreach (BaseTemplateTypeCfg cfg in cfgs)
                    {
                        cfg.RetainHistoryDays = days;
                    }

                    if (ValueChanged != null)
                    {
                        ValueChanged(this, e);
                    }
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void chkAutoOpen_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                foreach (TemplateCfg cfg in templateCfgs)
                {
                    switch (chkAutoOpen.CheckState)
                    {
                    case CheckState.Checked:
                        cfg.AutoOpen = true;
                        break;
                    case CheckState.Unchecked:
                        cfg.AutoOpen = false;
                        break;
                    }
                }

                if (ValueChanged != null)
                {
                    ValueChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void PopulateControls()
        {
            // Each call passes one value per template, in list order, to the shared helper that
            // sets the control.
            CBControl.SetCheckBox(cfgs.Select(i => i.RetainHistory).ToList(), chkHistory);
            CBControl.SetTextBox(cfgs.Select(i => i.RetainHistoryDays.ToString()).ToList(), txtHistoryDays);
            CBControl.SetCheckBox(templateCfgs.Select(i => i.AutoOpen).ToList(), chkAutoOpen);
        }
    }
}
