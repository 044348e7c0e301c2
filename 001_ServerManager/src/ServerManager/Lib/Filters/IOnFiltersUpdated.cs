/*
 * Callback contract for an update of the filters data.
 */
namespace ServerManager.Lib.Filters
{
  public interface IOnFiltersUpdated
  {
    void OnFiltersDatUpdated();
  }
}
