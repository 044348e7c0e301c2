/*
 * Edits one or more log repository retention policy template configurations at once in a tabbed
 * user control. The Values and Value setters hand the configurations to the base class and keep
 * the retention-policy ones in typeCfgs. They then refill every control with initialized cleared,
 * so change handlers fired by that refill write nothing back. Once filled, each handler copies its
 * control's state into every config in typeCfgs and raises OnValueChanged. ValidateConfiguration
 * runs general, schedule and monitor checks and switches to the tab of the failing part before
 * rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Filters;

namespace ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy
{
    public partial class TemplateCfgCtrl : BaseTemplateCfgCtrl
    {
        public TemplateCfgCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes dats to the base class and to each child control, and limits the filter selector
        /// to log filter types.
        /// </summary>
        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);

            generalCtrl.Initialize(dats);
            selectFilterCtrl.Initialize(dats);
            selectFilterCtrl.FilterTypes = FilterTypesHelper.LogFilterTypes;
            completeActionIdsCtrl.Initialize(dats);
            errorActionsCtrl.Initialize(dats);
            advancedCtrl.Initialize(dats);
        }

        /// <summary>
        /// False while PopulateControls runs. Every change handler returns early then, so loading
        /// controls from the configs neither overwrites the configs nor raises OnValueChanged.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Configs whose BaseCfg is another type are left out, so handlers never touch them. When
        /// the list is empty, handlers change nothing but still raise OnValueChanged.
        /// </summary>
        List<LogRepositoryRetentionPolicyTemplateCfg> typeCfgs = new List<LogRepositoryRetentionPolicyTemplateCfg>();

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
        System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public override List<TemplateCfg> Values
        {
            set 
            {
                // The base setter fills cfgs, so the filtering below has to come after it.
                base.Values = value;

                var list = from i in cfgs where i.BaseCfg is LogRepositoryRetentionPolicyTemplateCfg select i.BaseCfg as LogRepositoryRetentionPolicyTemplateCfg;
                typeCfgs = list.ToList();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
        System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public override TemplateCfg Value
        {
            set
            {
                base.Value = value;

                var list = from i in cfgs where i.BaseCfg is LogRepositoryRetentionPolicyTemplateCfg select i.BaseCfg as LogRepositoryRetentionPolicyTemplateCfg;
                typeCfgs = list.ToList();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        /// <summary>
        /// Relays ValueChanged from the child controls to the base class's OnValueChanged.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }

        private void chkOnlyFireWhenSiblingsAreOK_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                foreach (var i in typeCfgs)
                {
                    // Indeterminate, shown when the selected configs disagree, matches neither
                    // case, so each config keeps its own value.
                    switch (chkOnlyFireWhenSiblingsAreOK.CheckState)
                    {
                        case CheckState.Unchecked:
                            {
                                i.OnlyFireWhenSiblingsAreOK = false;
                            }
                            break;
                        case CheckState.Checked:
                            {
                                i.OnlyFireWhenSiblingsAreOK = true;
                            }
                            break;
                    }
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void cbxRetentionOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This runs before the initialized check so the filter panel follows the selection
            // during population too. Index 1 means only entries that pass the filter.
            pnlFilter.Enabled = cbxRetentionOption.SelectedIndex == 1;

            if (!initialized)
            {
                return;
            }

            try
            {
                if (cbxRetentionOption.SelectedIndex == 0)
                {
                    selectFilterCtrl.Value = null;
                }

                // A FilterId of 0 means no filter. For example, index 1 with no filter chosen yet
                // stores 0, which PopulateControls later shows as index 0.
                uint id = (uint)(cbxRetentionOption.SelectedIndex == 1 && selectFilterCtrl.Value != null ? (int)selectFilterCtrl.Value.Id : 0);

                foreach (var i in typeCfgs)
                {
                    i.FilterId = id;
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void selectFilterCtrl_ValueChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                foreach (var i in typeCfgs)
                {
                    // Writes the chosen filter's id whatever cbxRetentionOption shows. The
                    // selector sits in pnlFilter, which is disabled at index 0.
                    i.FilterId = (uint)(selectFilterCtrl.Value != null ? (int)selectFilterCtrl.Value.Id : 0);
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void cbxTruncateOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Archive settings can only be edited when Archive (index 1) is chosen. An index of -1
            // matches neither branch below, so TruncateOption is left as is.
            pnlArchive.Enabled = cbxTruncateOption.SelectedIndex == 1;

            if (!initialized)
            {
                return;
            }

            try
            {
                foreach (var i in typeCfgs)
                {
                    if (cbxTruncateOption.SelectedIndex == 0)
                    {
                        i.TruncateOption = TruncateOptions.Remove;
                    }
                    else if (cbxTruncateOption.SelectedIndex == 1)
                    {
                        i.TruncateOption = TruncateOptions.Archive;
                    }
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        private void txtMaxDays_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                ushort val;

                // Text that is not a number or is out of the 0 to 65535 range leaves MaxDays
                // unchanged, but OnValueChanged is still raised.
                if (ushort.TryParse(txtMaxDays.Text, out val))
                {
                    foreach (var i in typeCfgs)
                    {
                        i.MaxDays = val;
                    }
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void chkTruncateArchive_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                foreach (var i in typeCfgs)
                {
                    switch (chkTruncateArchive.CheckState)
                    {
                        case CheckState.Unchecked:
                            {
                                i.TruncateArchiveEnabled = false;
                            }
                            break;
                        case CheckState.Checked:
                            {
                                i.TruncateArchiveEnabled = true;
                            }
                            break;
                    }
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtMaxArchiveDays_TextChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }

            try
            {
                ushort val;

                if (ushort.TryParse(txtMaxArchiveDays.Text, out val))
                {
                    foreach (var i in typeCfgs)
                    {
                        // MaxArchiveDays stores the total age: MaxDays plus the extra archive days
                        // typed here. For example, MaxDays 30 and text 60 store 90. The ushort
                        // cast wraps on overflow, so 60000 + 10000 stores 4464.
                        i.MaxArchiveDays = (ushort)(i.MaxDays + val);
                    }
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Stops at the first failure, after selecting the tab that holds the bad setting. General
        /// checks run for all cfgs before any schedule or monitor check.
        /// </summary>
        public override void ValidateConfiguration()
        {
            foreach (var i in cfgs)
            {
                try
                {
                    i.ValidateGeneral();
                }
                catch (Exception)
                {
                    tabCtrl.SelectedTab = tpGeneral;
                    throw;
                }
            }

            foreach (var i in typeCfgs)
            {
                try
                {
                    i.ValidateSchedule();
                }
                catch (Exception)
                {
                    tabCtrl.SelectedTab = tpGeneral;
                    throw;
                }

                // Only enabled configs with a schedule id above 0 are checked here. A missing
                // schedule item, or a frequency other than hourly, daily or weekly, passes without
                // a question.
                if (i.TemplateCfg.EnableDisableCfg.Enabled && i.SchedulesCfg.ScheduleId > 0)
                {
                    var scheduleCfg = dats.SchedulesDat.GetItem(i.SchedulesCfg.ScheduleId);

                    if (scheduleCfg != null)
                    {
                        switch (scheduleCfg.FrequencyType)
                        {
                            case Schedules.FrequencyTypes.Hourly:
                            case Schedules.FrequencyTypes.Daily:
                            case Schedules.FrequencyTypes.Weekly:
                                {
                                    // Any answer but Yes aborts validation with an exception whose
                                    // message is empty.
                                    if (DialogResult.Yes != CBMessageBox.AskYesQuestion(Properties.Resources.CONFIRM_LOG_REPOSITORY_RETENTION_POLICY_SCHEDULE))
                                    {
                                        throw new Exception(string.Empty);
                                    }
                                }
                                break;
                        }
                    }
                }

                try
                {
                    // Monitor settings live on the Retention Policy tab, so a failure here selects
                    // tpFunction.
                    i.ValidateMonitor();
                }
                catch (Exception)
                {
                    tabCtrl.SelectedTab = tpFunction;
                    throw;
                }
            }
        }

        /// <summary>
        /// Each CBControl helper receives one value per selected config rather than a single value.
        /// </summary>
        private void PopulateControls()
        {
            generalCtrl.Values = cfgs;

            // Option 1 (entries the filter selects) with a filter, 0 (all entries) with FilterId 0.
            CBControl.SetComboBox((from i in typeCfgs select i.FilterId != 0).ToList(), cbxRetentionOption);

            // The selector shows a filter only when every selected config shares one FilterId.
            // Mixed ids clear it.
            var filterIds = (from i in typeCfgs select i.FilterId).Distinct();

            if (filterIds.Count() == 1)
            {
                selectFilterCtrl.Value = dats.FiltersDat.GetItem(filterIds.First());
            }
            else
            {
                selectFilterCtrl.Value = null;
            }

            // The enum names are passed as text and match the "Remove" and "Archive" items set up
            // in the designer.
            CBControl.SetComboBox((from l in typeCfgs select l.TruncateOption.ToString()).ToList(), cbxTruncateOption);
            CBControl.SetTextBox((from l in typeCfgs select l.MaxDays.ToString()).ToList(), txtMaxDays);
            CBControl.SetCheckBox((from l in typeCfgs select l.TruncateArchiveEnabled).ToList(), chkTruncateArchive);
            // Shows MaxArchiveDays minus MaxDays, the reverse of txtMaxArchiveDays_TextChanged.
            // For example, 90 and 30 show 60. The subtraction is done in int, so a total below
            // MaxDays shows a negative number.
            CBControl.SetTextBox((from l in typeCfgs select (l.MaxArchiveDays - l.MaxDays).ToString()).ToList(), txtMaxArchiveDays);

            IEnumerable<FkIdsCfg> completeActionIds = from i in typeCfgs select i.CompleteActionIdsCfg;
            completeActionIdsCtrl.Values = completeActionIds.ToList();

            IEnumerable<ActionsCfg> errorActions = from i in typeCfgs select i.ErrorActionsCfg;
            errorActionsCtrl.Values = errorActions.ToList();

            CBControl.SetCheckBox((from i in typeCfgs select i.OnlyFireWhenSiblingsAreOK).ToList(), chkOnlyFireWhenSiblingsAreOK);

            // Unlike the other child controls, advancedCtrl gets the full list from base.Values,
            // not just the retention-policy configs.
            advancedCtrl.Values = base.Values;
        }
    }
}
