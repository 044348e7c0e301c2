/*
 * Byte log-report kinds in blocks: event logs 0 to 7, syslogs 64 and 65, text logs 80 and 81; each
 * block starts with STANDARD and then FREQUENCY.
 */
namespace SM.LogManager.Lib.Reports
{
  public enum ReportType : byte
  {
    EVENT_LOGS_STANDARD = 0,
    EVENT_LOGS_FREQUENCY = 1,
    EVENT_LOGS_FAILED_LOGON = 2,
    EVENT_LOGS_ACCOUNT_LOCKOUT = 3,
    EVENT_LOGS_NEW_ACCOUNT = 4,
    EVENT_LOGS_SUCCESS_LOGON = 5,
    EVENT_LOGS_LOGON_LOGOFF = 6,
    EVENT_LOGS_ACCOUNT_MANAGEMENT = 7,

    SYSLOGS_STANDARD = 64,
    SYSLOGS_FREQUENCY = 65,

    TEXT_LOGS_STANDARD = 80,
    TEXT_LOGS_FREQUENCY = 81
  }

}
