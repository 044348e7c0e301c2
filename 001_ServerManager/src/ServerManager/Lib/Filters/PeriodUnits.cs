/*
 * Byte units from Seconds 0 to Days 3, the same numbers as the monitor period units.
 */
namespace ServerManager.Lib.Filters
{
  public enum PeriodUnits : byte
  {
    Seconds,
    Minutes,
    Hours,
    Days,
  }
}
