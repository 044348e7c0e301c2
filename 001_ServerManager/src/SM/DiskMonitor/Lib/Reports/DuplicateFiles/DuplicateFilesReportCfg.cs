/*
 * Adds three file-matching flags to the shared path report fields. From report version 2, a byte
 * holding this class's own version follows the base fields; when that byte is 2 or more, the three
 * flags follow it. Older data leaves every flag true.
 */
using System.IO;

namespace SM.DiskMonitor.Lib.Reports.DuplicateFiles
{
  //==============================================================================
  /// <summary>
  /// Class that represents a configuration for the Duplicate Files
  /// report.
  /// </summary>
  public class DuplicateFilesReportCfg : BasePathReportCfg
  {
    #region Private Fields
    private bool matchName;
    private bool matchSize;
    private bool matchModifiedDate;

    // version
    private const byte THIS_VERSION_1 = 1;
    // VERSION_2 added MatchName, MatchSize, MatchModifiedDate
    private const byte THIS_VERSION_2 = 2;
    #endregion Private Fields

    #region Constructor
    public DuplicateFilesReportCfg(uint id, byte version, BinaryReader br)
      : base(id, version, br)
    {
      // This is the record-level version that the base constructors also received, not a version
      // of this class.
      if (version >= THIS_VERSION_2)
      {
        // For example, an outer version of 2 with an inner byte of 1 consumes the byte but reads
        // no flags and applies the defaults.
        byte this_version = br.ReadByte();
        if (this_version >= THIS_VERSION_2)
        {
          matchName = br.ReadBoolean();
          matchSize = br.ReadBoolean();
          matchModifiedDate = br.ReadBoolean();
        }
        else
          SetDefaultValues();
      }
      else
        SetDefaultValues();
    }
    #endregion Constructor

    #region Public Properties
    public bool MatchName { get { return matchName; } }
    public bool MatchSize { get { return matchSize; } }
    public bool MatchModifiedDate { get { return matchModifiedDate; } }
    #endregion Public Properties

    #region Private Methods
    /// <summary>
    /// All three flags default to true, so configurations stored before the flags existed behave as
    /// if every criterion is selected.
    /// </summary>
    private void SetDefaultValues()
    {
      // for backwards compatibilty we set these to true:
      matchName = true;
      matchSize = true;
      matchModifiedDate = true;
    }
    #endregion Private Methods
  }
}
