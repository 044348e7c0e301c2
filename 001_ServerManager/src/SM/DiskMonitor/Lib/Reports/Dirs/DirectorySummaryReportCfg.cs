using System.IO;

namespace SM.DiskMonitor.Lib.Reports.Dirs
{
  //==============================================================================
  /// <summary>
  /// Class that represents a configuration for the Directory Summary
  /// report.
  /// </summary>
  public class DirectorySummaryReportCfg : BasePathReportCfg
  {
    #region Private Fields
    private bool showSubDirectories;

    // VERSION_1 changed ScheduleCfg and moved Error Settings.
    private const byte THIS_VERSION_1 = 1;
    // VERSION_2 added a byte for certain cfg (sched, actions, errors) 
    // version
    private const byte THIS_VERSION_2 = 2;
    #endregion Private Fields

    #region Constructor
    public DirectorySummaryReportCfg(uint id, byte version, BinaryReader br)
      : base(id, version, br)
    {
      // From version 2 an extra byte is stored here; it is read only to step past it.
      if (version >= THIS_VERSION_2)
      {
        /* old version specific to base report = */ br.ReadByte();
      }
      showSubDirectories = br.ReadBoolean();
    }
    #endregion Constructor

    #region Public Properties
    public bool ShowSubDirectories { get { return showSubDirectories; } }
    #endregion Public Properties
  }
}
