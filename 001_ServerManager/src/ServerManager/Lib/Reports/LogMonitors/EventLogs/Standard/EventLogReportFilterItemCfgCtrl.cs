using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logs;

namespace ServerManager.Lib.Reports.LogMonitors.EventLogs.Standard
{
	public partial class EventLogReportFilterItemCfgCtrl : CBCtrl, IFiltersCfgImpl
	{
		public event EventHandler ValueChanged;

		private Dats dats;

		private List<EventLogReportCfg> typeCfgs = new List<EventLogReportCfg>();
		private bool initialized;
		private List<ReportFilterItemCfg> selectedFilterItemCfgs = new List<ReportFilterItemCfg>();

		//********************************************************************
		/// <summary>
		/// Constructor.
		/// </summary>
		//********************************************************************
		public EventLogReportFilterItemCfgCtrl()
		{
			InitializeComponent();

			// Setting DataSource raises SelectedIndexChanged, but typeCfgs is still empty here, so
			// the handlers change nothing.
			cbxCollapseOrder.DataSource = Enum.GetValues(typeof(CollapseOrderTypes));
			cbxFilterOption.DataSource = Enum.GetValues(typeof(FilterOptionTypes));
            cbxFrequecyRuleUnits.DataSource = Enum.GetValues(typeof(PeriodUnits));
		}

		//********************************************************************
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		/// <param name="dats">The dats.</param>
		//********************************************************************
		public void Initialize(Dats dats)
		{
			this.dats = dats;
			// This control is passed as the callback target, so the filter selector calls
			// AddFilter, RemoveFilter and OnSelectedFilteredChanged here.
			selectFiltersCtrl.Initialize(dats, this);
			selectFiltersCtrl.FilterTypes =
				new FilterTypes[]
				{
					FilterTypes.EventLogAccountManagementUserAccount,
					FilterTypes.EventLogAccountManagementSecurityGroup,
					FilterTypes.EventLogComplex,
					FilterTypes.EventLogFailedLogon,
					FilterTypes.EventLogSimple,
					FilterTypes.EventLogSuccessLogon
				};
		}

		//********************************************************************
		/// <summary>
		/// Sets the values.
		/// </summary>
		/// <value>The value.</value>
		//********************************************************************
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<ReportCfg> Values
		{
			set
			{
				// Only reports whose BaseCfg is an EventLogReportCfg are kept. Other report types
				// in the list are silently ignored.
				IEnumerable<EventLogReportCfg> eventLogReportCfgs =
					from i in value
					where i.BaseCfg is EventLogReportCfg
					select i.BaseCfg as EventLogReportCfg;

				typeCfgs = eventLogReportCfgs.ToList();

				// Handlers check this flag, so clearing it while the controls are filled keeps the
				// combo and check box events from writing the displayed values back into every
				// report.
				initialized = false;
				PopulateControls();
				initialized = true;
			}
		}

		//********************************************************************
		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <value>The value.</value>
		//********************************************************************
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ReportCfg Value
		{
			set
			{
				List<ReportCfg> items = new List<ReportCfg>();
				// A null report becomes an empty list, which clears the controls instead of
				// throwing.
				if(value != null) items.Add(value);
				Values = items;
			}
		}

		//********************************************************************
		/// <summary>
		/// Called when [value changed].
		/// </summary>
		//********************************************************************
		private void OnValueChanged()
		{
			// The check is needed because the event is null when no one has subscribed.
			if(ValueChanged != null)
				ValueChanged(this, new EventArgs());
		}

		//********************************************************************
		/// <summary>
		/// Called when [value changed].
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		//********************************************************************
		private void OnValueChanged(object sender, EventArgs e)
		{
			OnValueChanged();
		}

		//********************************************************************
		/// <summary>
		/// Handles the CheckStateChanged event of the chkHideDuplicates control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		//********************************************************************
		private void chkHideDuplicates_CheckStateChanged(object sender, EventArgs e)
		{
			// This runs before the flag check so that filling the controls also sets the panel.
			// The panel stays enabled for Indeterminate as well as Checked.
			pnlCollapseOrder.Enabled = chkHideDuplicates.CheckState != CheckState.Unchecked;

			if(!initialized) return;

			try
			{
				// Indeterminate matches neither case, so mixed reports keep their own values, but
				// ValueChanged is still raised.
				switch(chkHideDuplicates.CheckState)
				{
					case CheckState.Unchecked:
						foreach(EventLogReportCfg reportCfg in typeCfgs)
						{
							reportCfg.HideDuplicates = false;
						}
						break;

					case CheckState.Checked:
						foreach(EventLogReportCfg reportCfg in typeCfgs)
						{
							reportCfg.HideDuplicates = true;
						}
						break;
				}

				OnValueChanged();
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		//********************************************************************
		/// <summary>
		/// Handles the SelectedIndexChanged event of the cbxCollapseOrder control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		//********************************************************************
		private void cbxCollapseOrder_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(!initialized) return;

			try
			{
				CollapseOrderTypes type = (CollapseOrderTypes)cbxCollapseOrder.SelectedItem;

				foreach(EventLogReportCfg reportCfg in typeCfgs)
				{
					reportCfg.CollapseOrder = type;
				}

				OnValueChanged();
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		//********************************************************************
		/// <summary>
		/// Handles the CheckStateChanged event of the chkFrequencyRuleEnabled control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		//********************************************************************
		private void chkFrequencyRuleEnabled_CheckStateChanged(object sender, EventArgs e)
		{
			pnlFrequencyRule.Enabled = chkFrequencyRuleEnabled.CheckState != CheckState.Unchecked;

			if(!initialized) return;

			try
			{
				switch(chkFrequencyRuleEnabled.CheckState)
				{
					case CheckState.Unchecked:
						foreach(ReportFilterItemCfg itemCfg in selectedFilterItemCfgs)
						{
							itemCfg.FrequencyRuleCfg.Enabled = false;
						}
						break;

					case CheckState.Checked:
						foreach(ReportFilterItemCfg itemCfg in selectedFilterItemCfgs)
						{
							itemCfg.FrequencyRuleCfg.Enabled = true;
						}
						break;
				}

				OnValueChanged();
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		//********************************************************************
		/// <summary>
		/// Handles the TextChanged event of the txtFrequencyRuleValue control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		//********************************************************************
		private void txtFrequencyRuleValue_TextChanged(object sender, EventArgs e)
		{
			if(!initialized) return;

			try
			{
				uint result;
				// Only text that parses as an unsigned 32-bit number after trimming is applied.
				// Empty, negative or too-large input leaves the settings unchanged and raises no
				// ValueChanged.
				if(UInt32.TryParse(txtFrequencyRuleValue.Text.Trim(), out result))
				{
					foreach(ReportFilterItemCfg itemCfg in selectedFilterItemCfgs)
					{
						itemCfg.FrequencyRuleCfg.Value = result;
					}
					OnValueChanged();
				}
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		//********************************************************************
		/// <summary>
		/// Handles the TextChanged event of the txtFrequencyRulePeriod control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		//********************************************************************
		private void txtFrequencyRulePeriod_TextChanged(object sender, EventArgs e)
		{
			if(!initialized) return;

			try
			{
				uint result;
				// Same rule as the value box. Unparsable text is ignored rather than reported.
				if(UInt32.TryParse(txtFrequencyRulePeriod.Text.Trim(), out result))
				{
					foreach(ReportFilterItemCfg itemCfg in selectedFilterItemCfgs)
					{
						itemCfg.FrequencyRuleCfg.Period = result;
					}
					OnValueChanged();
				}
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		//********************************************************************
		/// <summary>
		/// Handles the SelectedIndexChanged event of the cbxFrequecyRuleUnits control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		//********************************************************************
		private void cbxFrequecyRuleUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(!initialized) return;

			try
			{
				if(cbxFrequecyRuleUnits.SelectedIndex > -1)
				{
                    foreach (ReportFilterItemCfg itemCfg in selectedFilterItemCfgs)
					{
						// The list index is cast straight to PeriodUnits. This holds only while
						// the enum values run from 0 in the order Enum.GetValues lists them.
						itemCfg.FrequencyRuleCfg.PeriodUnits = (PeriodUnits)(byte)cbxFrequecyRuleUnits.SelectedIndex;
					}
					OnValueChanged();
				}
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		//********************************************************************
		/// <summary>
		/// Handles the SelectedIndexChanged event of the cbxFilterOption control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		//********************************************************************
		private void cbxFilterOption_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(!initialized) return;

			try
			{
				foreach(EventLogReportCfg reportCfg in typeCfgs)
				{
					// The index is cast to FilterOptionTypes through byte, so list order must
					// match the enum values.
					reportCfg.FilterOption = (FilterOptionTypes)(byte)cbxFilterOption.SelectedIndex;
				}

				OnValueChanged();
			}
			catch(Exception ex)
			{
				CBMessageBox.Show(ex);
			}
		}

		//********************************************************************
		/// <summary>
		/// Populates the controls.
		/// </summary>
		//********************************************************************
		private void PopulateControls()
		{
			// Per-filter check boxes are shown only when several reports are edited together,
			// since their states can then differ.
			selectFiltersCtrl.ShowCheckBoxes = typeCfgs.Count > 1;
			selectFiltersCtrl.Values = GetFilterCfgItems();
			selectFiltersCtrl.SelectFirstItem();

			CBControl.SetCheckBox(typeCfgs.Select(i => i.HideDuplicates).ToList(), chkHideDuplicates);

			CBControl.SetComboBox(typeCfgs.Select(i => (int)i.CollapseOrder).ToList(), cbxCollapseOrder);
			CBControl.SetComboBox(typeCfgs.Select(i => (int)i.FilterOption).ToList(), cbxFilterOption);
		}

        //********************************************************************
        /// <summary>
        /// Adds the filter with the given id to the report configurations.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="id">The id of the filter to add.</param>
        //********************************************************************
        public void AddFilter(object sender, UInt32 id)
		{
			bool found = false;
			FilterCfg appItemCfg = dats.FiltersDat.GetItem(id);
			if(appItemCfg != null)
			{
				foreach(EventLogReportCfg reportCfg in typeCfgs)
				{
					// The filter is added to every report, and ValueChanged is raised if any
					// AddFilter returned true. An id unknown to FiltersDat changes
					// nothing.
					if(reportCfg.AddFilter(appItemCfg))
					{
						found = true;
					}
				}
			}

			if(found) OnValueChanged();
		}

		//********************************************************************
		/// <summary>
		/// Removes the filter with the given id from the report configurations.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="id">The id of the filter to remove.</param>
		//********************************************************************
		public void RemoveFilter(object sender, UInt32 id)
		{
			bool found = false;
			FilterCfg itemCfg = dats.FiltersDat.GetItem(id);
			if(itemCfg != null)
			{
				foreach(EventLogReportCfg reportCfg in typeCfgs)
				{
					// The filter is removed from every report, and ValueChanged fires if any
					// RemoveFilter returned true.
					if(reportCfg.RemoveFilter(itemCfg))
					{
						found = true;
					}
				}
			}

			if(found) OnValueChanged();
		}

		//********************************************************************
		/// <summary>
		/// Gets the filter cfg items.
		/// </summary>
		/// <param name="sender">The sender.</param>
		//********************************************************************
		public List<FilterCfgItem> GetFilterCfgItems(object sender)
		{
			return GetFilterCfgItems();
		}

		//********************************************************************
		/// <summary>
		/// Gets the filter items.
		/// </summary>
		//********************************************************************
		private List<FilterCfgItem> GetFilterCfgItems()
		{
			// Distinct ids mean a filter used by several reports is listed once. Ids that
			// FiltersDat no longer resolves are dropped, and the result is ordered by filter name.
			IEnumerable<UInt32> filterCfgIds =
				typeCfgs.SelectMany(i => i.FilterItemCfgs, (i, n) => n.FilterCfgId).Distinct();

			List<FilterCfgItem> items = new List<FilterCfgItem>();
			foreach(UInt32 filterCfgId in filterCfgIds)
			{
				FilterCfg itemCfg = dats.FiltersDat.GetItem(filterCfgId);
				if(itemCfg != null)
				{
					items.Add(new FilterCfgItem(itemCfg, GetCheckState(itemCfg)));
				}
			}

			return items.OrderBy(i => i.FilterCfg.Name).ToList();
		}

		//********************************************************************
		/// <summary>
		/// Gets the state of the check box.
		/// </summary>
		/// <param name="filterCfg">The filter CFG.</param>
		/// <returns></returns>
		//********************************************************************
		private CheckState GetCheckState(FilterCfg filterCfg)
		{
			// Checked when every report has the filter, Unchecked when none has it, else
			// Indeterminate.
			return CBControl.GetCheckState(typeCfgs.Select(t => t.FilterItemCfgs.Any(n => n.FilterCfgId == filterCfg.Id)).ToList());
		}

		//********************************************************************
		/// <summary>
		/// Handles the selected filter changed event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="selectedItems">The selected items.</param>
		//********************************************************************
		public void OnSelectedFilteredChanged(object sender, List<FilterCfgItem> selectedItems)
		{
			// The frequency rule panel is usable only while at least one filter is selected. A
			// null list also leaves the current item list in place.
			pnl.Enabled = selectedItems != null && selectedItems.Count > 0;

			if(selectedItems == null) return;

			// Handlers are disabled while the frequency rule controls are loaded. The finally
			// block turns them back on even if loading throws, so later edits are not ignored.
			initialized = false;

			try
			{
				selectedFilterItemCfgs = new List<ReportFilterItemCfg>();
				foreach(FilterCfgItem itemCfg in selectedItems)
				{
					// Each report adds at most its first item that matches the filter id. With two
					// reports sharing one selected filter, the list holds two items.
					foreach(EventLogReportCfg reportCfg in typeCfgs)
					{
						foreach(ReportFilterItemCfg reportFilterItemCfg in reportCfg.FilterItemCfgs)
						{
							if(itemCfg.FilterCfg.Id == reportFilterItemCfg.FilterCfgId)
							{
								selectedFilterItemCfgs.Add(reportFilterItemCfg);
								break;
							}
						}
					}
				}

				CBControl.SetCheckBox(selectedFilterItemCfgs.Select(i => i.FrequencyRuleCfg.Enabled).ToList(), chkFrequencyRuleEnabled);
				CBControl.SetTextBox(selectedFilterItemCfgs.Select(i => i.FrequencyRuleCfg.Value.ToString()).ToList(), txtFrequencyRuleValue);
				CBControl.SetTextBox(selectedFilterItemCfgs.Select(i => i.FrequencyRuleCfg.Period.ToString()).ToList(), txtFrequencyRulePeriod);
				CBControl.SetComboBox(selectedFilterItemCfgs.Select(i => i.FrequencyRuleCfg.PeriodUnits.ToString()).ToList(), cbxFrequecyRuleUnits);
			}
			finally
			{
				initialized = true;
			}
		}
	}
}
