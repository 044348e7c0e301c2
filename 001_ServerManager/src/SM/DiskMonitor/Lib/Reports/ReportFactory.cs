using System;
using System.IO;
using SM.Actions;
using SM.Schedule;
using SM.Cfg;
using SM.IO;

namespace SM.DiskMonitor.Lib.Reports
{
  //==============================================================================
  /// <summary>
  /// Class that can instantiate a report configuration based on it's
  /// ReportType and a binary reader.
  /// </summary>
  public static class ReportFactory
  {
    #region Public Constants 
    // these names are used for the "registry output" of a scheduled report run
    public const string SUMMARY_DISK = "Disk Summary";
    public const string SUMMARY_DIRECTORY = "Directory Summary";
    public const string FILE_ACCESS = "File Access";
    public const string DUPLICATE_FILES = "Duplicate Files";
    #endregion Public Constants

    #region Public Methods
    /// <summary>
    /// Create a report instance 
    /// </summary>
    public static BaseReportCfg CreateCfgInstance(uint id, ReportTypes ReportType, byte version, BinaryReader br)
    {
      Type type = GetReportCfgType(ReportType);
      if (type != null)
      {
        // Every report cfg type must have a public constructor taking (uint, byte, BinaryReader),
        // or Activator throws at run time.
        return (BaseReportCfg) Activator.CreateInstance(type,
          new object[] {id, version, br });
      }
      // An unknown report type gives null without reading its data, so the rest of the stream is
      // no longer aligned.
      return null;
    }
    #endregion Public Methods

    #region Private Methods
    /// <summary>
    /// Get the Report Cfg Type given a ReportType.
    /// </summary>
    private static Type GetReportCfgType(ReportTypes type)
    {
      switch (type)
      {
        case ReportTypes.DISK_SIZE:
          return typeof(Disks.DiskSummaryReportCfg);
        case ReportTypes.DIRECTORY_SIZE:
          return typeof(Dirs.DirectorySummaryReportCfg);
        case ReportTypes.DIRECTORY_FILE_ACCESS:
          return typeof(FileAccess.FileAccessReportCfg);
        case ReportTypes.DUPLICATE_FILES:
          return typeof(DuplicateFiles.DuplicateFilesReportCfg);
        default: break;
      }
      return null;
    }
    #endregion Private Methods
  }
}
