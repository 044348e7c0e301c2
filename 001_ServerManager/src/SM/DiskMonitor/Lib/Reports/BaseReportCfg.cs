/*
 * Reads the fields every report configuration shares, in a fixed order: name, description, state
 * file name, enabled flag, schedule, actions and error settings. Subclasses call this constructor
 * first and then read their own fields from the same reader. Changing the order or count of reads
 * here therefore shifts the data every report type sees.
 */
using System;
using System.IO;
using SM.IO;
using SM.Cfg;
using SM.Schedule;

namespace SM.DiskMonitor.Lib.Reports
{
  //==============================================================================
  public abstract class BaseReportCfg : BasePkIdCfg
  {
    #region Protected Fields
    protected string name;
    protected string description;
    private string stateFileName;
    protected bool enabled;
    protected ScheduleCfg scheduleCfg;
    protected ActionsCfg actionsCfg;
    protected ErrorCfg errorCfg;

    // version
    protected const byte VERSION_1 = 1;
    // VERSION_2 changed ScheduleCfg and moved Error Settings.
    protected const byte VERSION_2 = 2;
    protected const byte VERSION_3 = 3;
    #endregion Protected Fields

    #region Constructor
    /// <summary>
    /// Base constructor:
    /// </summary>
    protected BaseReportCfg(uint id, byte version, BinaryReader br)
    {
      // Versions 1 to 3 are accepted; 0 or anything above 3 throws before any byte is read.
      if (version > VERSION_3 || version == 0)
        throw new Exception("BaseReportCfg: Invalid version");
      this.id = id;
      name = br.ReadString();
      description = br.ReadString();
      // Must be read even though no property exposes it, because the fields after it follow it in
      // the stream.
      stateFileName = br.ReadString();
      enabled = br.ReadBoolean();
      // From version 3 a schedule version byte precedes the schedule data; for example, version 2
      // uses ScheduleCfg(br), which reads no such byte.
      if (version >= VERSION_3)
        scheduleCfg = new ScheduleCfg(br.ReadByte(), br);
      else
        scheduleCfg = new ScheduleCfg(br);
      actionsCfg = new ActionsCfg(br);
      errorCfg = new ErrorCfg(br);
    }
    #endregion Constructor

    #region Public Properties
    public string Name { get { return name; } }
    public string Description { get { return description; } }
    public bool Enabled { get { return enabled; } }
    public ScheduleCfg ScheduleCfg { get { return scheduleCfg; } }
    public ActionsCfg ActionsCfg { get { return actionsCfg; } }
    public ErrorCfg ErrorCfg { get { return errorCfg; } }
    #endregion Public Properties
  }
}
