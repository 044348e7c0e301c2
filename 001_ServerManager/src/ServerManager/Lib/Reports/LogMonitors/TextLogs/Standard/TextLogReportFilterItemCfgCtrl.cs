/*
 * Edits the filter settings of one or more text-log report configs together. Assigning Values or
 * Value keeps only the text-log configs and fills the controls. selectFiltersCtrl then calls back
 * through the IFiltersCfgImpl members: AddFilter, RemoveFilter and GetFilterCfgItems change or
 * list the shared filters, and OnSelectedFilteredChanged collects the per-report filter entries
 * that the frequency-rule controls edit. Each edit handler writes its value into every collected
 * entry or report and raises ValueChanged. Initialize must run before Values is assigned, because
 * building the filter list reads dats.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports.LogMonitors.TextLogs.Standard
{
    public partial class TextLogReportFilterItemCfgCtrl : CBCtrl, IFiltersCfgImpl
    {
        /// <summary>
        /// Text-log configs taken from the last assigned Values. All edits apply to every config in
        /// this list.
        /// </summary>
        private List<TextLogReportCfg> typeCfgs = new List<TextLogReportCfg>();
        
        private Dats dats;
        
        /// <summary>
        /// Entries that belong to the reports in typeCfgs, not copies of them. The frequency-rule
        /// handlers therefore change those report configs directly.
        /// </summary>
        private List<ReportFilterItemCfg> selectedFilterItemCfgs = new List<ReportFilterItemCfg>();

        /// <summary>
        /// Guard flag for the edit handlers. They write to configs only while it is true, so
        /// controls can be filled from code without echoing the values back.
        /// </summary>
        private bool initialized = false;

        public event EventHandler ValueChanged;

        public TextLogReportFilterItemCfgCtrl()
        {
            InitializeComponent();
            
            // Both combo boxes list the enum values in order. Their handlers convert SelectedIndex
            // back to the enum, so the position of an item must match its enum value.
            cbxFilterOption.DataSource = Enum.GetValues(typeof(FilterOptionTypes));
            
            cbxFrequecyRuleUnits.DataSource = Enum.GetValues(typeof(PeriodUnits));
        }

        public void Initialize(Dats dats)
        {
            this.dats = dats;

            // The selector is handed this control as its callback target, so its filter changes
            // come back through AddFilter, RemoveFilter and OnSelectedFilteredChanged.
            selectFiltersCtrl.Initialize(dats, this);
            
            selectFiltersCtrl.FilterTypes = new FilterTypes[] { FilterTypes.TextLog, FilterTypes.CSV};
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ReportCfg> Values
        {
            set
            {
                // Reports whose BaseCfg is not a TextLogReportCfg are dropped. A list with none of
                // them leaves the control editing nothing.
                typeCfgs = value
                    .Where(i => { return i.BaseCfg is TextLogReportCfg; })
                    .Select(i => { return i.BaseCfg as TextLogReportCfg; })
                    .ToList();

                // While false, the frequency-rule and filter option handlers return early, so
                // filling the controls does not write back into the configs.
                initialized = false;

                PopulateControls();

                initialized = true;
            }            
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportCfg Value
        {
            set
            {
                List<ReportCfg> values = new List<ReportCfg>();

                // A null value becomes an empty list, which clears typeCfgs and the shown filters.
                if (value != null)
                {
                    values.Add(value);
                }
                
                Values = values;
            }
        }

        private void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this,new EventArgs());
            }            
        }

        /// <summary>
        /// Matches the EventHandler signature, so it can be attached directly to a control event.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }
        
        private void chkFrequencyRuleEnabled_CheckStateChanged(object sender, EventArgs e)
        {            
            // This runs before the guard, so the rule panel follows the check box even while the
            // controls are being filled. Checked and Indeterminate both enable it.
            pnlFrequencyRule.Enabled = chkFrequencyRuleEnabled.CheckState != CheckState.Unchecked;

            if (!initialized) return;
                        
            try
            {
                switch (chkFrequencyRuleEnabled.CheckState)
                {
                    case CheckState.Checked:
                        foreach (ReportFilterItemCfg cfg in selectedFilterItemCfgs)
                        {
                            cfg.FrequencyRuleCfg.Enabled = true;
                        }
                        break;
                    case CheckState.Unchecked:
                        foreach (ReportFilterItemCfg cfg in selectedFilterItemCfgs)
                        {
                            cfg.FrequencyRuleCfg.Enabled = false;
                        }
                        break;
                }

                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtFrequencyRuleValue_TextChanged(object sender, EventArgs e)
        {
            if (!initialized) return;
            
            try
            {
                uint result;

                // Only a whole number from 0 to uint.MaxValue is stored. For example, " 5 " trims
                // to 5 and is applied, while "", "-3" or "abc" leave the configs unchanged and
                // raise no event.
                if (uint.TryParse(txtFrequencyRuleValue.Text.Trim(), out result))
                {
                    foreach (ReportFilterItemCfg cfg in selectedFilterItemCfgs)
                    {
                        cfg.FrequencyRuleCfg.Value = result;
                    }
                    
                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void txtFrequencyRulePeriod_TextChanged(object sender, EventArgs e)
        {
            if (!initialized) return;
            
            try
            {
                uint result;

                // This uses the same parse rule as the value box, so text that is not a valid uint
                // is ignored until it becomes one.
                if (uint.TryParse(txtFrequencyRulePeriod.Text.Trim(), out result))
                {
                    foreach (ReportFilterItemCfg cfg in selectedFilterItemCfgs)
                    {
                        cfg.FrequencyRuleCfg.Period = result;
                    }
                    
                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void cbxFrequecyRuleUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized) return;
            
            try
            {
                if (cbxFrequecyRuleUnits.SelectedIndex > -1)
                {
                    foreach (ReportFilterItemCfg cfg in selectedFilterItemCfgs)
                    {
                        // The index maps to the enum through the value order set in the
                        // constructor. For example, the third entry, index 2, is stored as
                        // (PeriodUnits)2.
                        cfg.FrequencyRuleCfg.PeriodUnits = (PeriodUnits)(byte)cbxFrequecyRuleUnits.SelectedIndex;
                    }
                    
                    OnValueChanged();
                }
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void cbxFilterOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized) return;

            try
            {
                // Filter option is a per-report setting, so it is written to every report whatever
                // filters are selected in the list.
                foreach (TextLogReportCfg typeCfg in typeCfgs)
                {
                    typeCfg.FilterOption = (FilterOptionTypes)(byte)cbxFilterOption.SelectedIndex;
                }
                
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
        
        private void PopulateControls()
        {
            // Check boxes are shown only when several reports are edited at once, where a filter
            // may belong to some reports but not to others.
            selectFiltersCtrl.ShowCheckBoxes = typeCfgs.Count > 1;
            selectFiltersCtrl.Values = GetFilterCfgItems();
            // Selecting the first item triggers OnSelectedFilteredChanged, which loads the
            // frequency-rule controls for that filter.
            selectFiltersCtrl.SelectFirstItem();

            CBControl.SetComboBox(typeCfgs.Select(i=> {return (int)i.FilterOption;}).ToList(), cbxFilterOption);
        }


        public void AddFilter(object sender, uint id)
        {
            bool changed = false;

            // An id with no matching FilterCfg in dats changes nothing and raises no event.
            FilterCfg cfg = dats.FiltersDat.GetItem(id);

            if (cfg != null)
            {
                foreach (TextLogReportCfg typeCfg in typeCfgs)
                {
                    // Every report is given the filter; any report whose AddFilter returns true marks a change.
                    if (typeCfg.AddFilter(cfg))
                    {
                        changed = true;
                    }
                }
            }
            
            if (changed)
            {
                OnValueChanged();
            }
        }

        public void RemoveFilter(object sender, uint id)
        {
            bool changed = false;

            FilterCfg cfg = dats.FiltersDat.GetItem(id);

            if (cfg != null)
            {
                foreach (TextLogReportCfg typeCfg in typeCfgs)
                {
                    // The filter is removed from every report; any report whose RemoveFilter returns true marks a change.
                    if (typeCfg.RemoveFilter(cfg))
                    {
                        changed = true;
                    }
                }
            }
            
            if (changed)
            {
                OnValueChanged();
            }
        }

        public List<FilterCfgItem> GetFilterCfgItems(object sender)
        {
            return GetFilterCfgItems();
        }

        private List<FilterCfgItem> GetFilterCfgItems()
        {
            // Collects each filter id used by any report, keeping every id once. For example, if
            // report A uses ids 3 and 7 and report B uses id 7, the result is 3 and 7.
            var cfgIds = typeCfgs.SelectMany(i => { return i.FilterItemCfgs; }, (i, n) => { return n.FilterCfgId; }).Distinct();

            List<FilterCfgItem> items = new List<FilterCfgItem>();

            foreach (uint cfgId in cfgIds)
            {
                // Ids with no FilterCfg in dats are skipped, so they do not appear in the list.
                FilterCfg cfg = dats.FiltersDat.GetItem(cfgId);
                
                if(cfg != null)
                {
                    items.Add(new FilterCfgItem(cfg, GetCheckState(cfg)));
                }
            }
            
            // Items are sorted by filter name, not by id.
            return items.OrderBy(i => { return i.FilterCfg.Name; }).ToList();
        }

        private CheckState GetCheckState(FilterCfg filterCfg)
        {
            // Passes one flag per report, true when that report contains the filter, so the check
            // state reflects all edited reports.
            return CBControl.GetCheckState(typeCfgs.Select(t => t.FilterItemCfgs.Any(n => n.FilterCfgId == filterCfg.Id)).ToList());
        }
        
        public void OnSelectedFilteredChanged(object sender, List<FilterCfgItem> selectedItems)
        {
            // The frequency-rule area is usable only while at least one filter is selected.
            pnl.Enabled = selectedItems != null && selectedItems.Count > 0;
            
            if (selectedItems == null) return;

            // This stops the handlers from writing back while the rule controls are filled from
            // the selected entries. The finally block restores the flag even if filling fails.
            initialized = false;

            try
            {
                selectedFilterItemCfgs = new List<ReportFilterItemCfg>();
                
                foreach (FilterCfgItem item in selectedItems)
                {
                    foreach (TextLogReportCfg typeCfg in typeCfgs)
                    {
                        foreach (ReportFilterItemCfg filterItemCfg in typeCfg.FilterItemCfgs)
                        {
                            if (item.FilterCfg.Id == filterItemCfg.FilterCfgId)
                            {
                                selectedFilterItemCfgs.Add(filterItemCfg);
                                // Only the first entry per report for each selected filter is
                                // taken. For example, one selected filter present in two reports
                                // yields two entries.
                                break;
                            }
                        }
                    }
                }

                // Each control is given the values from all collected entries, so the shown state
                // covers every report that holds the selected filters.
                CBControl.SetCheckBox(selectedFilterItemCfgs.Select(i => { return i.FrequencyRuleCfg.Enabled; }).ToList(), chkFrequencyRuleEnabled);

                CBControl.SetTextBox(selectedFilterItemCfgs.Select(i => { return i.FrequencyRuleCfg.Value.ToString(); }).ToList(), txtFrequencyRuleValue);
                CBControl.SetTextBox(selectedFilterItemCfgs.Select(i => { return i.FrequencyRuleCfg.Period.ToString(); }).ToList(), txtFrequencyRulePeriod);
                
                CBControl.SetComboBox(selectedFilterItemCfgs.Select(i => { return i.FrequencyRuleCfg.PeriodUnits.ToString(); }).ToList(), cbxFrequecyRuleUnits);
            }
            finally
            {
                initialized = true;
            }
        }
    }
}
