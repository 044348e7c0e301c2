using BinaryComponents.SuperList;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logs.EventLogs.Entries;

namespace ServerManager.Lib.Views.EventLogs
{
  /// <summary>
  /// Any Methods that need to be shared go here (so not to duplicate code)
  /// </summary>
  public static class EventLogViewHelper
  {
    #region Level Icon
    /// <summary>
    /// Level Icon
    /// </summary>
    /// <returns></returns>
    public static Column CreateLevelIconColumn()
    {
      // The name "level" routes this column to LevelCellSection; the cell value is the entry's
      // Level.
      return new Column("level","Level Icon",20,delegate(object item)
      {
        MyListItem myitem = (MyListItem)item;
        return myitem.Entry.Level;
      })
             {
               IsFixedWidth = true,
               ShowHeaderSortArrow = false,
               ShowHeaderText = false,
               HeaderIcon = ServerManager.Lib.Properties.Resources.priority
             };
    }
    #endregion
    #region PopulateToolbarComboBox
    /// <summary>
    /// Initial population of the selected combo box
    /// </summary>
    public static void PopulateToolbarComboBox(Dats dats,ActiproSoftware.UIStudio.Bar.BarManager ctrlBarManager)
    {
      // add the filter names to the toolbar
      ActiproSoftware.UIStudio.Bar.BarComboBoxCommand cboFilter =
        (ActiproSoftware.UIStudio.Bar.BarComboBoxCommand)ctrlBarManager.Commands["Filter.SelectedFilter"];
      // remember the selected filter
      FilterCfg initialSelected = null;
      // Index 0 is the "(None)" string, so only an index above 0 can be a FilterCfg.
      if (cboFilter.SelectedIndex > 0)
      {
        initialSelected = cboFilter.Items[cboFilter.SelectedIndex] as FilterCfg;
      }
      // initialize the toolbar
      cboFilter.Items.Clear();
      cboFilter.Items.Add("(None)");
      // If the earlier filter is no longer in the list, the selection stays on "(None)".
      cboFilter.SelectedIndex = 0;

      // check each filter
      foreach (FilterCfg f in dats.FiltersDat.EventLogFilters)
      {
        int idx = cboFilter.Items.Add(f);
        // this allows the the same item to be selected when the icon size changes
        if (initialSelected != null && initialSelected.Id == f.Id)
        {
          cboFilter.SelectedIndex = idx;
        }
      }
      // Falls back to "(None)" whenever no item is selected.
      if (cboFilter.SelectedIndex < 0)
      {
        cboFilter.SelectedIndex = 0;
      }
    }
    #endregion
  }
}
