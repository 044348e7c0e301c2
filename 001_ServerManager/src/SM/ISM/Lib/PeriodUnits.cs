/*
 * Byte time units in ascending length, from seconds 0 to days 3.
 */
namespace SM.ISM.Lib
{
  public enum PeriodUnits : byte
  {
    seconds = 0,
    minutes = 1,
    hours = 2,
    days = 3
  }

}
