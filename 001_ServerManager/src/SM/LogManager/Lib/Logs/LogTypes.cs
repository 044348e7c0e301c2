/*
 * Int log kinds chained by +1, giving EVENT_LOGS 0, SYSLOGS 1, TEXT_LOGS 2 and
 * TEXT_LOG_DIRECTORIES 3.
 */
namespace SM.LogManager.Lib.Logs
{
  public enum LogTypes : int
  {
    EVENT_LOGS = 0,
    SYSLOGS = EVENT_LOGS + 1,
    TEXT_LOGS = SYSLOGS + 1,
    TEXT_LOG_DIRECTORIES = TEXT_LOGS + 1
  }
}
