/*
 * Byte report kinds grouped by high nibble: 0x0 host, 0x1 disk (16, 17), 0x3 directory and
 * duplicate files (48 to 50), 0x5 summary (80, 81).
 */
namespace SM.DiskMonitor.Lib.Reports
{
  public enum ReportTypes : byte
  {
    HOST_TEMP_FILES = 0,
    DISK_SIZE = 16,
    DISK_CONSUMPTION_RATE = 17,
    DIRECTORY_SIZE = 48,
    DIRECTORY_FILE_ACCESS = 49,
    DUPLICATE_FILES = 50,
    SUMMARY_DISK = 80,
    SUMMARY_DIRECTORY = 81
  }
}
