using System;
using System.IO;
using System.Collections.Generic;
using SM.Cfg;
using SM.Schedule;
using SM.DiskMonitor.Lib.Templates;

namespace SM.DiskMonitor.Lib.Dirs
{
  //==============================================================================
  public class DirectoryCfgTemplate : BaseTemplateCfg
  {
    #region Private Fields
    private bool sizeEnabled;
    private ScheduleCfg sizeScheduleCfg;
    private DirectorySizeCfg warningSizeCfg;
    private DirectorySizeCfg criticalSizeCfg;
    private ushort maxHistoryDays;
    private List<string> exclusions = new List<string>();
    private DirectoryWatcherCfg directoryWatcherCfg;
    private DirectoryCleanerCfg directoryCleanerCfg;
    private ErrorCfg errorCfg;
    private byte version;

    // version
    private const byte VERSION_1 = 1;
    private const byte VERSION_2 = 2;
    private const byte VERSION_3 = 3;
    #endregion Private Fields

    #region Constructor
    /// <summary>
    /// Constructor:
    /// </summary>
    public DirectoryCfgTemplate(uint id, byte baseVersion, BinaryReader br) : base(id, baseVersion, br)
    {
      // version
      version = br.ReadByte();
      // Versions 1 to 3 are accepted; zero or anything newer throws, so a file written by a later
      // format stops the whole template from loading.
      if (version > VERSION_3 || version == 0)
        throw new Exception("DirectoryCfgTemplate: Invalid version");
      // excluded subdirs
      ushort cnt = br.ReadUInt16();
      // Exclusions come first in the stream, before the size settings; the read order must match
      // the writer exactly or every later field is misread.
      for (ushort ix = 0; ix < cnt; ix++)
        exclusions.Add(br.ReadString());
      // size enabled
      sizeEnabled = br.ReadBoolean();
      // schedule version
      if (version >= VERSION_2)
        sizeScheduleCfg = new ScheduleCfg(br.ReadByte(), br);
      else
        sizeScheduleCfg = new ScheduleCfg(br);
      // warning size
      warningSizeCfg = new DirectorySizeCfg(AlertLevelTypes.WARNING, br);
      // critical size
      criticalSizeCfg = new DirectorySizeCfg(AlertLevelTypes.CRITICAL, br);
      // max history days
      maxHistoryDays = br.ReadUInt16();
      // watcher
      directoryWatcherCfg = new DirectoryWatcherCfg(br);
      // cleaner
      if (version >= VERSION_3)
        directoryCleanerCfg = new DirectoryCleanerCfg(br);
      else
        directoryCleanerCfg = new DirectoryCleanerCfg();
      // error config
      errorCfg = new ErrorCfg(br);
    }
    #endregion Constructor

    #region Public Properties
    /// <summary>
    /// Template type:
    /// </summary>
    public override TemplateTypes Type
    {
      get { return TemplateTypes.DIRECTORY_MONITOR; }
    }
    /// <summary>
    /// Size 
    /// </summary>
    public bool SizeEnabled { get { return sizeEnabled; } }
    public ScheduleCfg SizeScheduleCfg { get { return sizeScheduleCfg; } }
    public DirectorySizeCfg WarningSizeCfg { get { return warningSizeCfg; } }
    public DirectorySizeCfg CriticalSizeCfg { get { return criticalSizeCfg; } }
    public ushort MaxHistoryDays { get { return maxHistoryDays; } }
    public DirectoryWatcherCfg DirectoryWatcherCfg { get { return directoryWatcherCfg; } }
    public DirectoryCleanerCfg DirectoryCleanerCfg { get { return directoryCleanerCfg; } }
    public ErrorCfg ErrorCfg { get { return errorCfg; } }
    /// <summary>
    /// Excluded subdirectories:
    /// </summary>
    public List<string> Exclusions
    {
      // The list itself is returned, so changes made by a caller are seen by every other user of
      // this template.
      get { return exclusions; }
    }
    #endregion Public Properties
  }

  //==============================================================================
  /// <summary>
  /// Directory Cleaner Configuration.
  /// </summary>
  public class DirectoryCleanerCfg : BaseCfg
  {
    #region Private Fields
    private bool isConfigured;
    private bool isDisabled;
    private ScheduleCfg scheduleCfg;
    private List<string> masks = new List<string>();
    private List<string> exclusionMasks = new List<string>();
    private bool enforceMaxDays;
    private ushort maxDays;
    private ActionsCfg actionsCfg;
    // version
    private const byte VERSION_1 = 1;
    #endregion Private Fields

    #region Constructor
    /// <summary>
    /// Stands in for templates written before the cleaner existed; ScheduleCfg and ActionsCfg stay
    /// null here, so callers should check IsConfigured before using them.
    /// </summary>
    public DirectoryCleanerCfg()
    {
    }

    /// <summary>
    /// Constructor:
    /// </summary>
    public DirectoryCleanerCfg(BinaryReader br)
    {
      byte version = br.ReadByte();
      // Only version 1 is understood; zero or a newer version throws.
      if (version > VERSION_1 || version == 0)
        throw new Exception("DirectoryCleanerCfg: Invalid version");
      isConfigured = br.ReadBoolean();
      isDisabled = br.ReadBoolean();
      scheduleCfg = new ScheduleCfg(br.ReadByte(), br);
      // Mask counts are single bytes, so at most 255 masks and 255 exclusion masks can be stored.
      byte mskCnt = br.ReadByte();
      for (int ix = 0; ix < mskCnt; ix++)
        masks.Add(br.ReadString());
      mskCnt = br.ReadByte();
      for (int ix = 0; ix < mskCnt; ix++)
        exclusionMasks.Add(br.ReadString());
      enforceMaxDays = br.ReadBoolean();
      maxDays = br.ReadUInt16();
      actionsCfg = new ActionsCfg(br);
    }
    #endregion Constructor

    #region Public Properties
    public bool IsConfigured { get { return isConfigured; } }
    public bool IsDisabled { get { return isDisabled; } }
    public ScheduleCfg ScheduleCfg { get { return scheduleCfg; } }
    /// <summary>
    /// List of file masks to monitor (i.e. "*.log"):
    /// </summary>
    public List<string> Masks { get { return masks; } }
    /// <summary>
    /// List of file masks to exclude (i.e. "moved*.log"):
    /// </summary>
    public List<string> ExclusionMasks { get { return exclusionMasks; } }
    public bool EnforceMaxDays { get { return enforceMaxDays; } }
    public ushort MaxDays { get { return maxDays; } }
    public ActionsCfg ActionsCfg { get { return actionsCfg; } }

    #endregion Public Properties
  }

  //==============================================================================
  /// <summary>
  /// Directory Size Configuration.
  /// </summary>
  public class DirectorySizeCfg : SizeCfg
  {
    #region Private Fields
    private bool maxFilesEnabled;
    private uint maxFiles;
    private byte version;
    // VERSION
    private const byte VERSION_1 = 1;
    #endregion Private Fields

    #region Constructor
    /// <summary>
    /// Constructor:
    /// </summary>
    public DirectorySizeCfg(AlertLevelTypes alertLevel, BinaryReader br) :
        base(alertLevel, br)
    {
      version = br.ReadByte();
      // Only version 1 is accepted; this byte follows the fields read by the SizeCfg base
      // constructor.
      if (version != VERSION_1)
        throw new Exception("DirectorySizeCfg: Invalid version");
      maxFilesEnabled = br.ReadBoolean();
      maxFiles = br.ReadUInt32(); 
    }
    #endregion Constructor

    #region Public Properties
    /// <summary>
    /// Max File Configuration:
    /// </summary>
    public bool MaxFilesEnabled { get { return maxFilesEnabled; } }
    public uint MaxFiles { get { return maxFiles; } }
    #endregion Public Properties
  }

  //==============================================================================
  /// <summary>
  /// Directory Watcher Configuration.
  /// </summary>
  public class DirectoryWatcherCfg : BaseCfg
  {
    #region Private Fields
    private bool enabled;
    private bool includeSubDirectories;
    private WatcherChangeTypes watcherChangeTypes = WatcherChangeTypes.All;
    private List<string> masks = new List<string>();
    private List<string> exclusionMasks = new List<string>();
    private ActionRulesCfg clearStatusCfg;
    private ActionsCfg actionsCfg;
    private byte version;
    // version
    private const byte VERSION_1 = 1;
    private const byte VERSION_2 = 2;
    #endregion Private Fields

    #region Constructor
    /// <summary>
    /// Constructor:
    /// </summary>
    public DirectoryWatcherCfg(BinaryReader br)
    {
      version = br.ReadByte();
      if (version > VERSION_2 || version == 0)
        throw new Exception("DirectoryWatcherCfg: Invalid version");

      enabled = br.ReadBoolean();
      includeSubDirectories = br.ReadBoolean();
      // The single byte is cast straight to the flags enum, so the stored value holds the combined
      // Created, Deleted, Changed and Renamed bits.
      watcherChangeTypes = (WatcherChangeTypes) br.ReadByte();
      byte entryCnt = br.ReadByte();
      for (int ix = 0; ix < entryCnt; ix++)
        masks.Add(br.ReadString());
      entryCnt = br.ReadByte();
      for (int ix = 0; ix < entryCnt; ix++)
        exclusionMasks.Add(br.ReadString());

      // Version 1 stored an enable flag ahead of the rules; it is inverted into SuppressActions,
      // so an old "enabled" of true becomes a suppress of false.
      if (version < VERSION_2)
      {
        // this was changed to a Suppress rather than an enable
        bool enableCleared = br.ReadBoolean();
        clearStatusCfg = new ActionRulesCfg(br);
        clearStatusCfg.SuppressActions = !enableCleared;
      }
      else
        clearStatusCfg = new ActionRulesCfg(br);

      actionsCfg = new ActionsCfg(br);
    }
    #endregion Constructor

    #region Public Properties
    /// <summary>
    /// Enabled is TRUE if the FileWatcher is enabled for this Directory.
    /// By default this is false for patrol template created directories.
    /// For directories added by the user it is set to TRUE.
    /// </summary>
    public bool Enabled { get { return enabled; } }
    /// <summary>
    /// IncludeSubDirectories is TRUE if all subdirectories are to be 
    /// supported for this filewatcher.
    /// </summary>
    public bool IncludeSubDirectories { get { return includeSubDirectories; } }
    /// <summary>
    /// WatcherChangeType
    /// </summary>
    public WatcherChangeTypes WatcherChangeTypes { get { return watcherChangeTypes; } }
    /// <summary>
    /// Change notifications are enabled.
    /// </summary>
    public bool WatchChange { get { return ((watcherChangeTypes & WatcherChangeTypes.Changed) == WatcherChangeTypes.Changed); } }
    /// <summary>
    /// Create notifications are enabled.
    /// </summary>
    public bool WatchCreate { get { return ((watcherChangeTypes & WatcherChangeTypes.Created) == WatcherChangeTypes.Created); } }
    /// <summary>
    /// Delete notifications are enabled.
    /// </summary>
    public bool WatchDelete { get { return ((watcherChangeTypes & WatcherChangeTypes.Deleted) == WatcherChangeTypes.Deleted); } }
    /// <summary>
    /// Rename notifications are enabled.
    /// </summary>
    public bool WatchRename { get { return ((watcherChangeTypes & WatcherChangeTypes.Renamed) == WatcherChangeTypes.Renamed); } }
    /// <summary>
    /// List of watcher rules.
    /// </summary>
    public ActionRulesCfg ActionRulesCfg { get { return clearStatusCfg; } }
    public ActionsCfg ActionsCfg { get { return actionsCfg; } }
    /// <summary>
    /// List of file masks to monitor (i.e. "*.log"):
    /// </summary>
    public List<string> Masks { get { return masks; } }
    /// <summary>
    /// List of file masks to exclude (i.e. "moved*.log"):
    /// </summary>
    public List<string> ExclusionMasks { get { return exclusionMasks; } }
    public bool IsConfigured
    {
      // Counts as configured only with at least one mask and at least one action; an empty mask
      // list means nothing is watched even when Enabled is true.
      get { return masks.Count > 0 && actionsCfg.ActionIds.Count > 0; }
    }
    #endregion Public Properties
  }
}
