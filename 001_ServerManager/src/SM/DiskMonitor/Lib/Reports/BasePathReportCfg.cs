using System;
using System.IO;
using System.Collections.Generic;

namespace SM.DiskMonitor.Lib.Reports
{
  //==============================================================================
  /// <summary>
  /// Class that represent core configuration from "reports.dat":
  /// </summary>
  public abstract class BasePathReportCfg : BaseReportCfg
  {
    // this is the most compatible with file access, constructs a unique list of
    // paths based on host names (all in upper case):
    protected Dictionary<string, List<string>> hostsList = new Dictionary<string, List<string>>();

    public BasePathReportCfg(uint id, byte version, BinaryReader br)
      : base(id, version, br)
    {
      // read all the hosts and paths:
      ushort cnt = br.ReadUInt16();
      for (ushort ix = 0; ix < cnt; ix++)
      {
        // Host names are upper-cased, so entries for the same host in any case go into one path
        // list; each pair in the stream is a host string followed by a path string.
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
    }

    #region Public Properties
    /// <summary>
    /// Key: The host
    /// Value: The list of paths
    /// </summary>
    public Dictionary<string, List<string>> HostsList { get { return hostsList; } }
    #endregion
  }
}
