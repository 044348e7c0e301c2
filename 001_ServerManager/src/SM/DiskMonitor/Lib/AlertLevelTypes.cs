/*
 * Int alert levels in rising order: OK 0, WARNING 1, CRITICAL 2.
 */
namespace SM.DiskMonitor.Lib
{
  public enum AlertLevelTypes : int
  {
    OK,
    WARNING,
    CRITICAL
  }
}
