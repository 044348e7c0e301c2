/*
 * Byte SMART outcome: OK 0 and Triggered 1, with Unknown 254 and Error 255 as in the other disk
 * statuses.
 */
namespace SM.DiskMonitor.Lib.Disks
{
  public enum SmartStatus : byte
  {
    OK       = 0,
    Triggered= 1,
    Unknown  = 254,
    Error    = 255
  }

}
