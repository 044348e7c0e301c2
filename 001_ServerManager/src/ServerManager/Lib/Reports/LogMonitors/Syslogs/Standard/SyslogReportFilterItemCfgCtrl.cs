using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard
{
    public partial class SyslogReportFilterItemCfgCtrl : CBCtrl, IFiltersCfgImpl
    {
        private List<SyslogReportCfg> typeCfgs = new List<SyslogReportCfg>();
        
        private Dats dats;
        
        private List<ReportFilterItemCfg> selectedFilterItemCfgs = new List<ReportFilterItemCfg>();

        private bool initialized = false;

        public event EventHandler ValueChanged;

        public SyslogReportFilterItemCfgCtrl()
        {
            InitializeComponent();
            
            cbxFilterOption.DataSource = Enum.GetValues(typeof(FilterOptionTypes));
            
            cbxFrequecyRuleUnits.DataSource = Enum.GetValues(typeof(PeriodUnits));
        }

        public void Initialize(Dats dats)
        {
            this.dats = dats;

            selectFiltersCtrl.Initialize(dats, this);
            
            selectFiltersCtrl.FilterTypes = new FilterTypes[] { FilterTypes.Syslog };
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ReportCfg> Values
        {
            set
            {
                typeCfgs = value
                    .Where(i => { return i.BaseCfg is SyslogReportCfg; })
                    .Select(i => { return i.BaseCfg as SyslogReportCfg; })
                    .ToList();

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

        private void OnValueChanged(object sender, EventArgs e)
        {
            OnValueChanged();
        }
        
        private void chkFrequencyRuleEnabled_CheckStateChanged(object sender, EventArgs e)
        {            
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
                foreach (SyslogReportCfg typeCfg in typeCfgs)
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
            selectFiltersCtrl.ShowCheckBoxes = typeCfgs.Count > 1;
            selectFiltersCtrl.Values = GetFilterCfgItems();
            selectFiltersCtrl.SelectFirstItem();

            CBControl.SetComboBox(typeCfgs.Select(i=> {return (int)i.FilterOption;}).ToList(), cbxFilterOption);
        }


        public void AddFilter(object sender, uint id)
        {
            bool changed = false;

            FilterCfg cfg = dats.FiltersDat.GetItem(id);

            if (cfg != null)
            {
                foreach (SyslogReportCfg typeCfg in typeCfgs)
                {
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
                foreach (SyslogReportCfg typeCfg in typeCfgs)
                {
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
            var cfgIds = typeCfgs.SelectMany(i => { return i.FilterItemCfgs; }, (i, n) => { return n.FilterCfgId; }).Distinct();

            List<FilterCfgItem> items = new List<FilterCfgItem>();

            foreach (uint cfgId in cfgIds)
            {
                FilterCfg cfg = dats.FiltersDat.GetItem(cfgId);
                
                if(cfg != null)
                {
                    items.Add(new FilterCfgItem(cfg, GetCheckState(cfg)));
                }
            }
            
            return items.OrderBy(i => { return i.FilterCfg.Name; }).ToList();
        }

        private CheckState GetCheckState(FilterCfg filterCfg)
        {
            return CBControl.GetCheckState(typeCfgs.Select(t => t.FilterItemCfgs.Any(n => n.FilterCfgId == filterCfg.Id)).ToList());
        }
        
        public void OnSelectedFilteredChanged(object sender, List<FilterCfgItem> selectedItems)
        {
            pnl.Enabled = selectedItems != null && selectedItems.Count > 0;
            
            if (selectedItems == null) return;

            initialized = false;

            try
            {
                selectedFilterItemCfgs = new List<ReportFilterItemCfg>();
                
                foreach (FilterCfgItem item in selectedItems)
                {
                    foreach (SyslogReportCfg typeCfg in typeCfgs)
                    {
                        foreach (ReportFilterItemCfg filterItemCfg in typeCfg.FilterItemCfgs)
                        {
                            if (item.FilterCfg.Id == filterItemCfg.FilterCfgId)
                            {
                                selectedFilterItemCfgs.Add(filterItemCfg);
                                break;
                            }
                        }
                    }
                }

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
