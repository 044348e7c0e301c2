using XPlatformShared.Data;

namespace ServerManagerLibrary
{
  /// <summary>
  /// Implements data row view model interface.
  /// </summary>
  public class DashboardLogRepositoryLogDataRowViewModel : DataRowViewModel
  {
    #region Properties

    /// <summary>
    /// Gets/Sets a Log Repository file path model object
    /// </summary>
    public LogRepositoryLogModel Model { get; private set; }

    #region Commands

    /// <summary>
    /// Data properties command implementation.
    /// </summary>
    public System.Windows.Input.ICommand DataPropertiesCommand
    {
      get
      {
        // A new Command is built on every read, so callers never share one instance.
        return new Command(DataProperties);
      }
    }

    #endregion

    #endregion

    #region 'Constructors'

    /// <summary>
    /// Cstr.
    /// </summary>
    public DashboardLogRepositoryLogDataRowViewModel(
      DashboardLogRepositorySummaryTabViewModel parentVM,
      LogRepositoryLogModel model,
      uint id,
      System.Collections.Generic.List<XPlatformShared.Data.DataColumnEx> columnModels,
      XPlatformShared.Data.DataRowEx row) : base(parentVM, id, columnModels, row)
    {
      Model = model;
    }
    #endregion

    #region 'Methods'

    /// <summary>
    /// Dispose.
    /// </summary>
    public override void Dispose()
    {
      // Clears the model before base disposal so the row no longer holds the log item.
      Model = null;
      base.Dispose();
    }

    #region Context Menu implementation.

    /// <summary>
    /// Gets a list of MenuItemModel to support the the WPF row menu items' view model.
    /// </summary>
    public override System.Collections.ObjectModel.ObservableCollection<MenuItemModel> MenuItemVMs
    {
      get
      {
        // The list is rebuilt on each read, so the menu always reflects the current commands. The
        // null entry marks a separator between copy and delete.
        System.Collections.Generic.List<MenuItemModel> menuItemModelList = new System.Collections.Generic.List<MenuItemModel>()
        {
          new MenuItemModel(Resources.MENU_ITEM_DATA_PROPERTIES, "VectorTableMenuItemStyle", DataPropertiesCommand),
          new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(Copy), Resources.MENU_ITEM_COPY_SHORTCUT),
          null, // separator.
          new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle", new AsyncCommand(DeletePrompt))
        };
        // return the menu item list as an observable collection.
        return new System.Collections.ObjectModel.ObservableCollection<MenuItemModel>(menuItemModelList);
      }
    }

    #endregion

    /// <summary>
    /// Show data properties.
    /// </summary>
    public void DataProperties(object sender)
    {
      (ParentVM as DashboardLogRepositorySummaryTabViewModel)?.DataProperties(sender);
    }
    

    /// <summary>
    /// Prompt for delete.
    /// </summary>
    public System.Threading.Tasks.Task DeletePrompt()
    {
      // Delete goes through the parent tab's prompt. When the parent is not a log repository
      // summary tab, a completed task is returned, so awaiting the command never fails on null.
      return (ParentVM as DashboardLogRepositorySummaryTabViewModel)?.DeletePromptAsync() ?? System.Threading.Tasks.Task.CompletedTask;
    }
    #endregion
  }
}
