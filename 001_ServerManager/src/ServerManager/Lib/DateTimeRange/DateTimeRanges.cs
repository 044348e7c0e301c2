/*
 * Byte date-range presets numbered 1 to 13; IGNORE 0 and NOTSET 255 are separate values, so an
 * unset range is not the same as an ignored one.
 */
namespace ServerManager.Lib.DateTimeRange
{
  public enum DateTimeRanges : byte
  {
    IGNORE = 0,
    LAST_7_DAYS = 1,
    LAST_30_DAYS = 2,
    LAST_90_DAYS = 3,
    TODAY = 4,
    YESTERDAY = 5,
    THIS_WEEK = 6,
    LAST_WEEK = 7,
    THIS_MONTH = 8,
    LAST_MONTH = 9,
    THIS_YEAR = 10,
    LAST_YEAR = 11,
    LAST_X_HOURS = 12,
    CUSTOM = 13,
    NOTSET = 255
  };

}
