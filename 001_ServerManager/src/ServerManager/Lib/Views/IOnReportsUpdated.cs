namespace ServerManager.Lib.Reports
{
  /// <summary>
  /// Notified when the reports data file has changed.
  /// </summary>
  public interface IOnReportsUpdated
  {
    void OnReportsDatUpdated();
  }
}
