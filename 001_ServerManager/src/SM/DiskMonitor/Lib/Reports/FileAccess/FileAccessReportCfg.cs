using System.IO;
using SM.IO;

namespace SM.DiskMonitor.Lib.Reports.FileAccess
{
  //==============================================================================
  /// <summary>
  /// Class that represents a configuration for File Access reports.
  /// </summary>
  public class FileAccessReportCfg : BasePathReportCfg
  {
    #region Private Fields
    private FileAccessReportTypes fileAccessReportType;
    private uint maxActiveFileCount;
    private ushort maxIdleDays;

    // version
    private const byte THIS_VERSION_1 = 1;
    // VERSION_2 changed ScheduleCfg and moved Error Settings.
    private const byte THIS_VERSION_2 = 2;
    #endregion Private Fields

    #region Constructor
    public FileAccessReportCfg(uint id, byte version, BinaryReader br)
      : base(id, version, br)
    {
      // From version 2 an extra byte is stored here; it is read only to step past it.
      if (version >= THIS_VERSION_2)
      {
        /* old version type = */ br.ReadByte();
      }
      // Byte read straight into the enum with no range check.
      fileAccessReportType = (FileAccessReportTypes) br.ReadByte();
      maxActiveFileCount = br.ReadUInt32();
      maxIdleDays = br.ReadUInt16();
    }
    #endregion Constructor

    #region Public Properties
    public FileAccessReportTypes FileAccessReportType { get { return fileAccessReportType; } }
    /// <summary>
    /// Maximum number of recently active files to report on.
    /// </summary>
    public uint MaxActiveFileCount { get { return maxActiveFileCount; } }
    /// <summary>
    /// Maximum number of days a file has been idle before reporting on it
    /// as idle.
    /// </summary>
    public ushort MaxIdleDays { get { return maxIdleDays; } }
    #endregion Public Properties
  }
}
