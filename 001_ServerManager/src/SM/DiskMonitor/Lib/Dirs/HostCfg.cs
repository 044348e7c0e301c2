/*
 * Reads one host's directory configurations: an int count followed by that many DirectoryCfg
 * records, stored by lowercased access path. Each record is read even when its path is already
 * present, so the stream stays aligned. The first record for a path wins.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using SM.Cfg;

namespace SM.DiskMonitor.Lib.Dirs
{
  //==============================================================================
  /// <summary>
  /// Host Management Configuration.
  /// </summary>
  public class HostCfg : BaseMgmtCfg
  {
    #region Private Fields
    private Dictionary<string, DirectoryCfg> directoryCfgs = new Dictionary<string, DirectoryCfg>();
    #endregion Private Fields
    
    #region Constructor
    /// <summary>
    /// Constructor:
    /// </summary>
    public HostCfg(byte version, string host, BinaryReader br) :
      base(host, br)
    {
      // A count of zero or less reads no records.
      int cnt = br.ReadInt32();
      for (int ix = 0; ix < cnt; ix++)
      {
        DirectoryCfg directoryCfg = new DirectoryCfg(version, host, br);
        // Lowercasing makes "C:\Logs" and "c:\logs" the same key.
        string key = directoryCfg.AccessPath.ToLower();
        if (!directoryCfgs.ContainsKey(key))
          directoryCfgs.Add(key, directoryCfg);
      }
    }
    #endregion Constructor


    #region Public Properties
    /// <summary>
    /// List of directory cfgs for this host.
    /// </summary>
    public List<DirectoryCfg> DirectoryCfgs
    {
      get
      {
        // Sorted by the lowercased key; a new list is built on each call, so changing it does not
        // affect the stored dictionary.
        return directoryCfgs.OrderBy(i => i.Key).Select(i => i.Value).ToList();
      }
    }
    #endregion Public Properties
  }
}
