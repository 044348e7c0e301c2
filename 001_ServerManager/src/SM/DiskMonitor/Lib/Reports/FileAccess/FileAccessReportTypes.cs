/*
 * Byte choice of file-access report: ACTIVE 0 or IDLE 1.
 */
using System.IO;

namespace SM.DiskMonitor.Lib.Reports.FileAccess
{
  public enum FileAccessReportTypes : byte
  {
    ACTIVE = 0,
    IDLE = 1,
  }
}
