/*
 * Byte sort direction: Ascending 0 or Descending 1.
 */
namespace ServerManager.Lib.Formatting
{
  public enum SortOrders : byte
  {
    Ascending,
    Descending,
  }

}
