/*
 * Configures a monitor that counts the files in a directory. It keeps a warning and a critical
 * CountCfg threshold, each paired with an ActionsCfg, plus a calculateSizeOnDisk flag. An instance
 * is built from defaults, as a copy of another, from a binary stream, or from legacy directory
 * configs. Once built, it acts as the factory for the monitor, its state, its results, its tree
 * node and its UI controls. SerializeOut and the BinaryReader constructor share one layout: the
 * base data, a version byte, the four sub-configs, then the flag. FileCountDefinition supplies the
 * fixed name and description for this template type.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SM.DiskMonitor.Lib.Dirs;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.FileCount;
using ServerManager.Lib.TreeNodes;
using ServerManager.Lib.Groups;
using HostCfg = ServerManager.Lib.Hosts.HostCfg;

namespace ServerManager.Lib.Templates.DiskMonitors.FileCount
{
  [Serializable]
  public class FileCountTemplateCfg : BaseDirectoryMonitorTemplateCfg 
  {
    /// <summary>
    /// With warning below critical, the defaults pass ValidateMonitor when both thresholds are
    /// enabled.
    /// </summary>
    private const int DEFAULT_WARNING_COUNT  = 800;
    private const int DEFAULT_CRITICAL_COUNT = 1000;
		
		/// <summary>
		/// VERSION_2 added the trailing calculateSizeOnDisk bool. Streams written at VERSION_1 end
		/// after the critical actions.
		/// </summary>
		private const byte VERSION_1 = 1;
		private const byte VERSION_2 = 2;

    private CountCfg warningCountCfg;
    private ActionsCfg warningActionsCfg;
    private CountCfg criticalCountCfg;
    private ActionsCfg criticalActionsCfg;
    private bool calculateSizeOnDisk;

    public FileCountTemplateCfg(TemplateCfg templateCfg) : base(templateCfg) { SetDefaultValues(); }

    public FileCountTemplateCfg(TemplateCfg templateCfg, FileCountTemplateCfg cfg) : base(templateCfg, cfg)
    {
      warningCountCfg         = new CountCfg(cfg.WarningCountCfg);
      warningActionsCfg       = new ActionsCfg(cfg.WarningActionsCfg);
      criticalCountCfg        = new CountCfg(cfg.CriticalCountCfg);
      criticalActionsCfg      = new ActionsCfg(cfg.CriticalActionsCfg);
      calculateSizeOnDisk     = cfg.calculateSizeOnDisk;
    }
		
    /// <summary>
    /// Reads the fields in exactly the order SerializeOut writes them. A version byte of 0 or above
    /// 2 throws before any sub-config is read.
    /// </summary>
    public FileCountTemplateCfg(TemplateCfg templateCfg, BinaryReader br) : base(templateCfg, br) 
    {
      byte version = br.ReadByte();
			if (version > VERSION_2 || version == 0)
			{
				throw new Exception("FileCountTemplateCfg: Invalid version");
			}

      warningCountCfg         = new CountCfg(br);
      warningActionsCfg       = new ActionsCfg(br);
      criticalCountCfg        = new CountCfg(br);
      criticalActionsCfg      = new ActionsCfg(br);

			// For a version 1 stream no bool is read, so calculateSizeOnDisk stays false.
			if (version > VERSION_1)
			{
				calculateSizeOnDisk = br.ReadBoolean();
			}
		}
		
    /// <summary>
    /// Converts a legacy directory config. Its warning and critical size settings become the count
    /// thresholds, and action ids are resolved through actionMappings. calculateSizeOnDisk is not
    /// assigned here.
    /// </summary>
    public FileCountTemplateCfg(TemplateCfg templateCfg, DirectoryCfg legacyDirCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings) : base(templateCfg, legacyDirCfg, schedulesDat, scheduleGroupCfg, actionMappings)
    {
      warningCountCfg         = new CountCfg(legacyDirCfg.WarningSizeCfg);
      warningActionsCfg       = new ActionsCfg(legacyDirCfg.WarningSizeCfg.ActionsCfg, legacyDirCfg.WarningSizeCfg.ActionRulesCfg, actionMappings);
      criticalCountCfg        = new CountCfg(legacyDirCfg.CriticalSizeCfg);
      criticalActionsCfg      = new ActionsCfg(legacyDirCfg.CriticalSizeCfg.ActionsCfg, legacyDirCfg.CriticalSizeCfg.ActionRulesCfg, actionMappings);
    }

		public FileCountTemplateCfg(TemplateCfg templateCfg, DirectoryCfgTemplate legacyDirCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings) : base(templateCfg, legacyDirCfg, schedulesDat, scheduleGroupCfg, actionMappings)
		{
			warningCountCfg         = new CountCfg(legacyDirCfg.WarningSizeCfg);
			warningActionsCfg       = new ActionsCfg(legacyDirCfg.WarningSizeCfg.ActionsCfg, legacyDirCfg.WarningSizeCfg.ActionRulesCfg, actionMappings);
			criticalCountCfg        = new CountCfg(legacyDirCfg.CriticalSizeCfg);
			criticalActionsCfg      = new ActionsCfg(legacyDirCfg.CriticalSizeCfg.ActionsCfg, legacyDirCfg.CriticalSizeCfg.ActionRulesCfg, actionMappings);
		}

    /// <summary>
    /// The values are assigned through the properties, so the config is marked dirty. Both
    /// thresholds start enabled, at 800 and 1000 files.
    /// </summary>
    override public void SetDefaultValues()
    {
      base.SetDefaultValues();
     
      WarningCountCfg             = new CountCfg();
      WarningActionsCfg           = new ActionsCfg();
      
      CriticalCountCfg            = new CountCfg();
      CriticalActionsCfg          = new ActionsCfg();
      
      WarningCountCfg.Enabled     = true;
      WarningCountCfg.Count       = DEFAULT_WARNING_COUNT;

      CriticalCountCfg.Enabled    = true;
      CriticalCountCfg.Count      = DEFAULT_CRITICAL_COUNT;

      CalculateSizeOnDisk         = false;
    }

    /// <summary>
    /// The config is dirty when the base or any of the four sub-configs reports dirty, or when its
    /// own flag was set by a property setter. SerializeOut clears only its own flag.
    /// </summary>
    override public bool IsDirty
    {
      get 
      {
        if (base.IsDirty) { return true; }
        if (warningCountCfg.IsDirty) { return true; }
        if (warningActionsCfg.IsDirty) { return true; }
        if (criticalCountCfg.IsDirty) { return true; }
        if (criticalActionsCfg.IsDirty) { return true; }
        return isDirty;
      }
    }
    
    override public TemplateTypes Type
    {
      get { return TemplateTypes.FileCount; }
    }

    override public ITemplateDefinition Definition
    {
      get { return new FileCountDefinition(); }
    }

    public CountCfg WarningCountCfg
    {
      get { return warningCountCfg; }
      set { warningCountCfg = value; isDirty = true; }
    }

    public ActionsCfg WarningActionsCfg
    {
      get { return warningActionsCfg; }
      set { warningActionsCfg = value; isDirty = true; }
    }

    public CountCfg CriticalCountCfg
    {
      get { return criticalCountCfg; }
      set { criticalCountCfg = value; isDirty = true; }
    }

    public ActionsCfg CriticalActionsCfg
    {
      get { return criticalActionsCfg; }
      set { criticalActionsCfg = value; isDirty = true; }
    }
		
    public bool CalculateSizeOnDisk
    {
      get { return calculateSizeOnDisk; }
      // Marks dirty only on an actual change, unlike the other setters, which mark dirty on any
      // assignment.
      set { if (calculateSizeOnDisk != value) { calculateSizeOnDisk = value; isDirty = true; } }
    }

    /// <summary>
    /// Checks the base first, then the warning actions, then the critical actions. RemoveReferences
    /// clears the action from all three.
    /// </summary>
    override public bool References(ActionCfg actionCfg)
    {
      if (base.References(actionCfg)) { return true; }
      if (warningActionsCfg.References(actionCfg)) { return true; }
      if (criticalActionsCfg.References(actionCfg)) { return true; }
      return false;
    }

    override public void RemoveReferences(ActionCfg actionCfg)
    {
      base.RemoveReferences(actionCfg);
      warningActionsCfg.RemoveReference(actionCfg);
      criticalActionsCfg.RemoveReference(actionCfg);
    }

    // IMonitorCfg
    override public BaseTemplateCfgCtrl CreateCfgCtrl()
    {
      return new TemplateCfgCtrl();
    }

    /// <summary>
    /// The state, monitor and tree-node factories pass the templateCfg held by the base, not this
    /// object.
    /// </summary>
    override public BaseMonitorStateDat GetState(HostCfg hostCfg)
    {
      return new StateDat(hostCfg, templateCfg);
    }

    override public BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br)
    {
      return new StateDat(hostCfg, templateCfg, version, br);
    }

    override public MonitorResult ReadResult(BinaryReader br)
    {
      return new FileCountResult(br);
    }
    
    override public BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
    {
      return new FileCountMonitor(hostCfg, templateCfg, startDateTime, observer);
    }

    override public BaseDocumentViewCtrl CreateMonitorDetailCtrl()
    {
      return new FileCountDocumentViewCtrl();
    }
    
    override public MonitorResult CreateResult()
    {
      return new FileCountResult();
    }

    override public MonitorTreeNode CreateTreeNode(IMainForm mainForm, HostCfg cfg)
    {
      return new DirectoryMonitorTreeNode(mainForm, new HostTemplateContainer(cfg,templateCfg));
    }

    /// <summary>
    /// The write order must mirror the BinaryReader constructor, or stored configs will fail to
    /// load or will read as the wrong fields. The version written is always VERSION_2.
    /// </summary>
    override public void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);
			bw.Write(VERSION_2);

      warningCountCfg.SerializeOut(bw);
      warningActionsCfg.SerializeOut(bw);
      criticalCountCfg.SerializeOut(bw);
      criticalActionsCfg.SerializeOut(bw);
			bw.Write(calculateSizeOnDisk);

      // After a write the config counts as saved, so isNew and its own isDirty flag are reset.
      isNew = false;
      isDirty = false;
    }

    /// <summary>
    /// The check applies only when both thresholds are enabled. For example, warning 1000 and
    /// critical 1000 throws, because the warning count must be strictly less. If either threshold
    /// is disabled, any counts pass.
    /// </summary>
    override public void ValidateMonitor()
    {
      if (warningCountCfg.Enabled && criticalCountCfg.Enabled)
      {
        if (warningCountCfg.Count >= criticalCountCfg.Count)
        {
          throw new Exception("Please set the minimum warning threshold to a value less than the critical threshold.");
        }
      }
    }

    /// <summary>
    /// Builds an empty table with eight columns. Status, Host, Path, Message and Time are
    /// left-aligned, and the numeric Size, Files and Sub-Directories columns are right-aligned.
    /// </summary>
    override public AsciiTable CreateSummaryHeader()
    {
      AsciiTable table = new AsciiTable();
      table.AddColumn("Status", Alignment.LEFT);
      table.AddColumn("Host", Alignment.LEFT);
      table.AddColumn("Path", Alignment.LEFT);
      table.AddColumn("Size", Alignment.RIGHT);
      table.AddColumn("Files", Alignment.RIGHT);
      table.AddColumn("Sub-Directories", Alignment.RIGHT);
      table.AddColumn("Message", Alignment.LEFT);
      table.AddColumn("Time", Alignment.LEFT);
      return table;
    }

		/// <summary>
		/// Two configs are equal when the base parts match and all four sub-configs and the
		/// size-on-disk flag match.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!base.Equals(obj))
				return false;

			FileCountTemplateCfg b = obj as FileCountTemplateCfg;
			if (b == null)
				return false;

			if (!this.warningCountCfg.Equals(b.warningCountCfg))
				return false;
			if (!this.warningActionsCfg.Equals(b.warningActionsCfg))
				return false;
			if (!this.criticalCountCfg.Equals(b.criticalCountCfg))
				return false;
			if (!this.criticalActionsCfg.Equals(b.criticalActionsCfg))
				return false;
			if (calculateSizeOnDisk != b.calculateSizeOnDisk)
				return false;

			return true;
		}

		/// <summary>
		/// Only the base hash is used. Equal objects must already be base-equal, so this stays
		/// consistent with Equals as long as the base pair is.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

  /// <summary>
  /// Supplies fixed display text for the template type. Its Type matches the one
  /// FileCountTemplateCfg reports.
  /// </summary>
  public class FileCountDefinition : BaseTemplateDefinition, ITemplateDefinition
  {
    public override string Name
    {
      get { return "File Count Monitor"; }
    }

    public string Description
    {
      get { return "Monitor the number of files a directory contains.  For example, every hour, count the number of files contained within the Windows temporary directory."; }
    }

    public override TemplateTypes Type
    {
      get { return TemplateTypes.FileCount; }
    }
  }
}
