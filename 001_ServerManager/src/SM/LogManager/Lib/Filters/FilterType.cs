/*
 * Byte filter kinds with explicit numbers 0 to 7; the success-logon and account-management kinds
 * come after the text-log kinds, at 6 and 7.
 */
namespace SM.LogManager.Lib.Filters
{
  public enum FilterType : byte
  {
    EVENT_LOG_SIMPLE = 0,
    EVENT_LOG_COMPLEX = 1,
    EVENT_LOG_FAILED_LOGON = 2,
    SYSLOG = 3,
    TEXT_LOG = 4,
    TEXT_LOG_TABLE = 5,
    EVENT_LOG_SUCCESS_LOGON = 6,
    EVENT_LOG_ACCOUNT_MANAGEMENT = 7
  }
}
