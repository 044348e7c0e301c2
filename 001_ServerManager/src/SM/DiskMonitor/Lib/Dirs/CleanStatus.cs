/*
 * Byte outcome of a directory clean: OK 0, with Unknown 254 and Error 255 at the top of the byte
 * range.
 */
namespace SM.DiskMonitor.Lib.Dirs
{
  public enum CleanStatus : byte
  {
    OK = 0,
    Unknown = 254,
    Error = 255
  }
}
