/*
 * Static helpers for syslog views. One builds a narrow, fixed-width list column whose value is the
 * entry's Priority. The other rebuilds the toolbar filter combo box from the saved syslog filters,
 * keeping the previously chosen filter selected when it is still present.
 */
using ActiproSoftware.UIStudio.Bar;

using BinaryComponents.SuperList;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Views.Syslogs
{
	public static class SyslogViewHelper
	{
		public static Column CreatePriorityIconColumn()
		{
			Column ci_PriorityIcon = new Column(
					"priIcon", "Priority Icon", 20,
					delegate(object item)
					{
						// The cast throws if a row item is not a MyListItem.
						return ((MyListItem)item).Entry.Priority;
					}
				);

			ci_PriorityIcon.IsFixedWidth = true;
			ci_PriorityIcon.ShowHeaderSortArrow = false;
			ci_PriorityIcon.ShowHeaderText = false;
			ci_PriorityIcon.IsFixedWidth = true;
			ci_PriorityIcon.HeaderIcon = Resources.priority;

			return ci_PriorityIcon;
		}

		public static void PopulateToolbarComboBox(Dats dats, BarManager ctrlBarManager)
		{
			BarComboBoxCommand cmbFilter = (BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];

			// Save the selected filter to reselect it
			FilterCfg selected = null;
			// Index 0 is the "(None)" entry, so only a real filter is remembered.
			if (cmbFilter.SelectedIndex > 0)
				selected = cmbFilter.Items[cmbFilter.SelectedIndex] as FilterCfg;

			cmbFilter.Items.Clear();
			cmbFilter.Items.Add("(None)");
			// This defaults to "(None)" until a matching filter is re-added.
			cmbFilter.SelectedIndex = 0;

			foreach (FilterCfg filter in dats.FiltersDat.SyslogFilters)
			{
				int i = cmbFilter.Items.Add(filter);
				// Filters are matched by Id, not by reference; if the old Id is gone, "(None)"
				// stays selected.
				if (selected != null  &&  selected.Id == filter.Id)
					cmbFilter.SelectedIndex = i;
			}

			// This is a guard so the combo box never ends up with no selection.
			if (cmbFilter.SelectedIndex < 0)
				cmbFilter.SelectedIndex = 0;
		}
	}

}
