namespace ServerManagerLibrary
{
  /// <summary>
  /// Implements host inventory report tab view model interface.
  /// </summary>
  public class DashboardHostInventoryTabViewModel : TabItemViewModel
  {

    #region 'Constructors'

    /// <summary>
    /// Cstr.
    /// </summary>
    public DashboardHostInventoryTabViewModel(DashboardDocViewModel vm) : base(Resources.DASHBOARD_HOST_INVENTORY_TAB_LABEL_EX, vm)
    {
      // Passes false and a null first argument into the report view model, and this tab as owner
      // of the content.
      TabContent = new HostInventoryReportContentViewModel(new ReportViewModel(null, new ReportModel(ReportTypes.HostInventory), false), this);
    }
    #endregion

  }
}
