/*
 * Byte roles a data provider can fill, with Undefined at 0, and byte backends from FileSystem 0 to
 * Oracle 3.
 */
namespace ServerManager.Lib.Data
{
  public enum DataProviderRoles : byte
  {
    Undefined,
    History,
    LogRepository,
    ArchiveLogRepository,
    AuxilaryLogRepository,
    ActionOutput
  }

  public enum DataProviderTypes : byte
  {
    FileSystem,
    SqlServer,
    MySQL,
    Oracle
  }
}
