using System;
using System.IO;
using System.Collections.Generic;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.History;

namespace SM.DiskMonitor.Lib.Reports.Disks
{
  //==============================================================================
  /// <summary>
  /// Class that represents a configuration for the Disk Summary
  /// report.
  /// </summary>
  public class DiskSummaryReportCfg : BaseReportCfg
  {
    #region Protected Fields
    protected const string CANCELED_MSG = "Scan canceled.";
    #endregion Protected Fields

    #region Private Fields
    private Dictionary<string, List<string>> hostsList = new Dictionary<string, List<string>>();

    // sorting
    private DiskSummarySortableColumns sortBy;
    private SortOrders sortOrder;
    private bool hideInformationItems;

    private bool showConsumptionRate;
    private DateCriteriaCfg dateCriteriaCfg;

    // version
    private const byte THIS_VERSION_1 = 1;
    // VERSION_2 added a BYTE for the most recent BaseReportCfg changes.
    private const byte THIS_VERSION_2 = 2;
    // VERSION_3 added SortBy and SortOrder
    private const byte THIS_VERSION_3 = 3;
    // VESION_4 added HideInformationItems
    private const byte THIS_VERSION_4 = 4;
    // VERSION_5 added ConsumptionRate
    // VERSION_5 added DateRangeCfg
    private const byte THIS_VERSION_5 = 5;
    #endregion Private Fields

    #region Constructor
    public DiskSummaryReportCfg(uint id, byte version, BinaryReader br)
      : base(id, version, br)
    {
      // Defaults to 1 when the outer version is below 2, since no byte of this class's own version
      // is stored then.
      byte this_version = 1;
      if (version >= THIS_VERSION_2)
        this_version = br.ReadByte();
      
      // read all the hosts and paths:
      ushort cnt = br.ReadUInt16();
      // Same layout as in BasePathReportCfg: host strings are upper-cased and each path is added
      // to that host's list.
      for (ushort ix = 0; ix < cnt; ix++)
      {
        string key = br.ReadString().ToUpper();
        List<string> val;
        if (hostsList.ContainsKey(key))
          val = hostsList[key];
        else
        {
          val = new List<string>();
          hostsList.Add(key, val);
        }
        val.Add(br.ReadString());
      }

      // the different classes will instantiate their default sorting
      // if necessary.
      if (this_version >= THIS_VERSION_3)
      {
        // Before version 3 both stay at their enum's zero value; the comment above says other
        // classes set their own default sort.
        sortBy = (DiskSummarySortableColumns) br.ReadByte();
        sortOrder = (SortOrders) br.ReadByte();
      }

      if (this_version >= THIS_VERSION_4)
        hideInformationItems = br.ReadBoolean();

      // Before version 5 the consumption rate stays false and the date criteria are built with
      // defaults, so DateCriteriaCfg is never null.
      if (this_version >= THIS_VERSION_5)
      {
        showConsumptionRate = br.ReadBoolean();
        dateCriteriaCfg = new DateCriteriaCfg(br);
      }
      else
        dateCriteriaCfg = new DateCriteriaCfg();
    }
    #endregion Constructor

    #region Public Properties
    #region Hosts and Paths:
    /// <summary>
    /// Key: The host
    /// Value: The list of paths
    /// </summary>
    public Dictionary<string, List<string>> HostsList { get { return hostsList; } }
    #endregion
    #region Sorting
    public DiskSummarySortableColumns SortBy { get { return sortBy; } }
    public SortOrders SortOrder { get { return sortOrder; } }
    public bool HideInformationItems { get { return hideInformationItems; } }
    public bool ShowConsumptionRate { get { return showConsumptionRate; } }
    public DateCriteriaCfg DateCriteriaCfg { get { return dateCriteriaCfg; } }
    #endregion Sorting
    #endregion Public Properties
  }
}
