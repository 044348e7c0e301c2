/*
 * Byte template kinds: HOST_MONITOR 0 and DIRECTORY_MONITOR 1.
 */
namespace SM.DiskMonitor.Lib.Templates
{
  public enum TemplateTypes : byte
  {
    HOST_MONITOR = 0,
    DIRECTORY_MONITOR = 1,
  }
}
