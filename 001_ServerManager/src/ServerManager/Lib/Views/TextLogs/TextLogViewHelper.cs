/*
 * Rebuilds the toolbar's filter combo box from the text-log filters. It keeps the previous
 * selection if a filter with the same Id is still present, and otherwise falls back to "(None)" at
 * index 0.
 */
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;

namespace ServerManager.Lib.Views.TextLogs
{
	public static class TextLogViewHelper
	{
		public static void PopulateToolbarComboBox(Dats dats, BarManager ctrlBarManager)
		{
			BarComboBoxCommand filterCombo = (BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];

			FilterCfg selectedFilter = null;
			// Index 0 is "(None)", so only a higher index holds a filter worth remembering.
			if (filterCombo.SelectedIndex > 0)
				selectedFilter = filterCombo.Items[filterCombo.SelectedIndex] as FilterCfg;

			filterCombo.Items.Clear();
			filterCombo.Items.Add("(None)");
			filterCombo.SelectedIndex = 0;

			foreach (FilterCfg filter in dats.FiltersDat.TextLogFilters)
			{
				int index = filterCombo.Items.Add(filter);
				if (selectedFilter != null && selectedFilter.Id == filter.Id)
					filterCombo.SelectedIndex = index;
			}

			if (filterCombo.SelectedIndex < 0)
				filterCombo.SelectedIndex = 0;
		}
	}
}
