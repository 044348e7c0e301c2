/*
 * Holds the configuration of a text-log monitor template: a list of file or search masks plus a
 * flag for ignoring file-not-found errors, layered on the shared template settings of the base
 * class. Instances come from defaults, a deep copy, a versioned binary stream, or one of four
 * upgrade paths that turn legacy LogManager log, template, directory and directory-template
 * configs into base schedule settings and masks. Dirtiness combines the object's own flag with
 * every mask's flag, and SerializeOut clears the own flag. The class also creates the matching
 * monitor, state, result, tree node and editor control, and maps a file name back to the mask that
 * produced it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.Monitor;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Security;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor
{
  [Serializable]
  public class TextLogMonitorTemplateCfg : BaseTemplateTypeCfg, IEntryPatternsCfg, IMasksCfg
  {
    /// <summary>
    /// Kept in insertion order, which SerializeOut and Equals both rely on; only the MaskCfgs
    /// property hands out a name-sorted view.
    /// </summary>
    private List<MaskCfg> maskCfgs = new List<MaskCfg>();
    private bool ignoreFileNotFoundErrors;
    /// <summary>
    /// Format version byte written after the base data; readers accept exactly this value.
    /// </summary>
    private const byte VERSION_1 = 1;

    #region Constructor

    /// <summary>
    /// SetDefaultValues may already set isDirty through the IgnoreFileNotFoundErrors setter, but
    /// the flags are forced afterwards so a fresh config is always new and dirty.
    /// </summary>
    public TextLogMonitorTemplateCfg(TemplateCfg templateCfg)
      : base(templateCfg)
    {
      SetDefaultValues();

      isNew = true;
      isDirty = true;
    }

    /// <summary>
    /// Each mask is rebuilt with MaskCfg's copy constructor, so editing the copy's masks leaves the
    /// source's masks alone.
    /// </summary>
    public TextLogMonitorTemplateCfg(TemplateCfg templateCfg, TextLogMonitorTemplateCfg cfg)
      : base(templateCfg, cfg)
    {
      foreach (MaskCfg sourceMaskCfg in cfg.maskCfgs)
      {
        maskCfgs.Add(new MaskCfg(sourceMaskCfg));
      }

      ignoreFileNotFoundErrors = cfg.ignoreFileNotFoundErrors;
    }

    /// <summary>
    /// Read order must mirror SerializeOut: base fields, version byte, ushort mask count, each
    /// mask, then the ignore flag.
    /// </summary>
    public TextLogMonitorTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
      : base(templateCfg, br)
    {
      byte version = br.ReadByte();
      // Any version other than 1, higher or lower, throws before further bytes are consumed.
      if ((version > VERSION_1) || (version < VERSION_1))
        throw new Exception("TextLogMonitorTemplateCfg: Invalid version");

      ushort count = br.ReadUInt16();
      for (int i = 0; i < count; i++)
        maskCfgs.Add(new MaskCfg(templateCfg.Dats, br));

      ignoreFileNotFoundErrors = br.ReadBoolean();
    }

    #endregion

    #region Upgrade

    /// <summary>
    /// Upgrade path: poll, schedule and error settings of the legacy log go to the base
    /// constructor, and the legacy log becomes the first mask.
    /// </summary>
    public TextLogMonitorTemplateCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogs.LogCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
      : base(templateCfg, legacyCfg.PollFile, legacyCfg.PollSchedule, legacyCfg.RealTimeScheduleCfg.DayTimeXCfg, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings)
    {
      #region Masks

      maskCfgs.Add(new MaskCfg(templateCfg, legacyCfg, filterMappings, actionMappings));

      #endregion
    }

    /// <summary>
    /// Adds one more mask from another legacy log; unlike AddMask(string) it neither checks for an
    /// existing name nor sets isDirty.
    /// </summary>
    public void AddMask(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogs.LogCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
    {
      maskCfgs.Add(new MaskCfg(templateCfg, legacyCfg, filterMappings, actionMappings));
    }

    #endregion

    #region Upgrade: Template

    public TextLogMonitorTemplateCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogs.Templates.LogTemplateCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
      : base(templateCfg, legacyCfg.PollFile, legacyCfg.PollSchedule, legacyCfg.RealTimeScheduleCfg.DayTimeXCfg, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings)
    {
      #region Masks

      maskCfgs.Add(new MaskCfg(templateCfg, legacyCfg, filterMappings, actionMappings));

      #endregion
    }

    public void AddMask(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogs.Templates.LogTemplateCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
    {
      maskCfgs.Add(new MaskCfg(templateCfg, legacyCfg, filterMappings, actionMappings));
    }

    #endregion

    #region Upgrade: Directory

    public TextLogMonitorTemplateCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogDirectories.DirectoryCfg legacyDirCfg, SM.LogManager.Lib.Logs.TextLogDirectories.MaskCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
      : base(templateCfg, legacyCfg.PollFile, legacyCfg.PollSchedule, legacyCfg.RealTimeScheduleCfg.DayTimeXCfg, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings)
    {
      #region Masks

      maskCfgs.Add(new MaskCfg(templateCfg, legacyDirCfg, legacyCfg, filterMappings, actionMappings));

      #endregion
    }

    public void AddMask(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogDirectories.DirectoryCfg legacyDirCfg, SM.LogManager.Lib.Logs.TextLogDirectories.MaskCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
    {
      maskCfgs.Add(new MaskCfg(templateCfg, legacyDirCfg, legacyCfg, filterMappings, actionMappings));
    }

    #endregion

    #region Upgrade: Directory Template

    public TextLogMonitorTemplateCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogDirectories.Templates.DirectoryTemplateCfg legacyDirCfg, SM.LogManager.Lib.Logs.TextLogDirectories.Templates.MaskTemplateCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
      : base(templateCfg, legacyCfg.PollFile, legacyCfg.PollSchedule, legacyCfg.RealTimeScheduleCfg.DayTimeXCfg, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings)
    {
      #region Masks

      maskCfgs.Add(new MaskCfg(templateCfg, legacyDirCfg, legacyCfg, filterMappings, actionMappings));

      #endregion
    }

    public void AddMask(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogDirectories.Templates.DirectoryTemplateCfg legacyDirCfg, SM.LogManager.Lib.Logs.TextLogDirectories.Templates.MaskTemplateCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, FilterCfg> filterMappings, Dictionary<uint, ActionCfg> actionMappings)
    {
      maskCfgs.Add(new MaskCfg(templateCfg, legacyDirCfg, legacyCfg, filterMappings, actionMappings));
    }

    #endregion

    #region Properties

    public override TemplateTypes Type
    {
      get { return TemplateTypes.TextLogMonitor; }
    }

    public override ITemplateDefinition Definition
    {
      get { return new TextLogMonitorDefinition(); }
    }

    /// <summary>
    /// True when the base reports changes or any mask does, so an edited mask counts as a change
    /// without touching this object's own flag.
    /// </summary>
    public override bool IsDirty
    {
      get
      {
        if (base.IsDirty)
          return true;

        foreach (MaskCfg maskCfg in maskCfgs)
        {
          if (maskCfg.IsDirty)
            return true;
        }

        return false;
      }
    }

    #region IMasksCfg

    /// <summary>
    /// Builds a fresh list on every call; adding or removing entries in it does not change the
    /// stored masks.
    /// </summary>
    public List<IMaskCfg> IMaskCfgs
    {
      get
      {
        List<IMaskCfg> list = new List<IMaskCfg>();

        foreach (IMaskCfg maskCfg in maskCfgs)
        {
          list.Add(maskCfg);
        }

        return list;
      }
    }

    public bool IgnoreFileNotFoundErrors
    {
      get { return ignoreFileNotFoundErrors; }
      set
      {
        // Only a real change marks the config dirty, so setting the current value again does not.
        if (ignoreFileNotFoundErrors != value)
        {
          ignoreFileNotFoundErrors = value;
          isDirty = true;
        }
      }
    }

    /// <summary>
    /// Returns false and changes nothing when a mask with the same name already exists.
    /// </summary>
    public bool AddMask(string name)
    {
      if (!ContainsMask(name))
      {
        maskCfgs.Add(new MaskCfg(templateCfg.Dats, name));
        isDirty = true;
        return true;
      }

      return false;
    }

    public bool ContainsMask(string name)
    {
      foreach (MaskCfg maskCfg in maskCfgs)
      {
        // string.Compare without options is culture-sensitive and case-sensitive, so "A.log" and
        // "a.log" count as different masks.
        if (string.Compare(maskCfg.Name, name) == 0)
          return true;
      }

      return false;
    }

    public IMaskCfg GetMask(string name)
    {
      foreach (MaskCfg maskCfg in maskCfgs)
      {
        if (string.Compare(maskCfg.Name, name) == 0)
          return maskCfg;
      }

      return null;
    }

    public bool RemoveMask(string name)
    {
      bool result = false;

      // Loops over a copy so that removing from maskCfgs is allowed, and every mask with the name
      // is removed, not just the first.
      foreach (MaskCfg maskCfg in maskCfgs.ToList())
      {
        if (string.Compare(maskCfg.Name, name) == 0)
        {
          maskCfgs.Remove(maskCfg);
          isDirty = true;

          result = true;
        }
      }

      return result;
    }

    /// <summary>
    /// Returns true only when at least one mask was removed; clearing an empty list leaves isDirty
    /// untouched.
    /// </summary>
    public bool ClearMasks()
    {
      if (maskCfgs.Count > 0)
      {
        maskCfgs.Clear();
        isDirty = true;
        return true;
      }

      return false;
    }

    public MaskCfg[] MaskCfgs
    {
      get
      {
        // Returns a sorted array copy; the stored order used for serialization is unchanged.
        return maskCfgs.OrderBy(i => i.Name).ToArray();
      }
    }

    #endregion

    #endregion

    #region Methods - Overrides

    public override BaseTemplateCfgCtrl CreateCfgCtrl()
    {
      return new TemplateCfgCtrl();
    }

    public override BaseMonitorStateDat GetState(HostCfg hostCfg)
    {
      return new StateDat(hostCfg, templateCfg);
    }

    public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br)
    {
      return new StateDat(hostCfg, templateCfg, version, br);
    }

    public override MonitorResult ReadResult(BinaryReader br)
    {
      return new TextLogMonitorResult(br);
    }

    public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
    {
      return new TextLogMonitor(hostCfg, templateCfg, startDateTime, observer);
    }

    public override MonitorResult CreateResult()
    {
      return new TextLogMonitorResult();
    }

    public override MonitorTreeNode CreateTreeNode(IMainForm mainForm, HostCfg cfg)
    {
      return new TextLogMonitorTreeNode(mainForm, new HostTemplateContainer(cfg, templateCfg));
    }

    /// <summary>
    /// Get EntryPatternCfg based off fileName
    /// </summary>
    public IEntryPatternCfg GetIEntryPatternCfg(HostCfg hostCfg, string fileName)
    {
      // A null from GetMaskFromFileName passes through the cast as null.
      return (IEntryPatternCfg)GetMaskFromFileName(hostCfg, fileName);
    }

    /// <summary>
    /// Uses stored state results when a state exists, matching the file name and then looking up
    /// the mask by the item's Key. Only when there is no state are the files on disk listed per
    /// mask. With a state present, a file missing from the results returns null without any disk
    /// scan.
    /// </summary>
    public IMaskCfg GetMaskFromFileName(HostCfg hostCfg, string fileName)
    {
      // use state results if available
      StateDat state = TemplateFactory.GetState(hostCfg, templateCfg) as StateDat;
      if (state != null)
      {
        TextLogMonitorResult result = state.Result as TextLogMonitorResult;
        if (result != null)
        {
          foreach (TextLogMonitorResultItem item in result.Items)
          {
            if (item.FileName == fileName)
            {
              MaskCfg maskCfg = GetMask(item.Key) as MaskCfg;
              if (maskCfg != null)
                return maskCfg;
            }
          }
        }
      }
      // otherwise, check the files matching each mask
      else
      {
        // The file listing runs inside an Impersonation scope built from the host config and
        // disposed when the loop ends, including on early return.
        using (Impersonation impersonation = new Impersonation(hostCfg))
        {
          foreach (MaskCfg maskCfg in maskCfgs)
          {
            // Masks are checked in stored order, so when two masks match the same file the first
            // one wins.
            List<string> fileNames = maskCfg.GetMatchingFiles(hostCfg, true);
            foreach (string monitorFileName in fileNames)
            {
              if (monitorFileName == fileName)
                return maskCfg;
            }
          }
        }
      }

      return null;
    }
    #endregion

    #region Methods - Filters

    public override bool References(FilterCfg cfg)
    {
      // True when at least one mask references the filter.
      return (maskCfgs.Where(i => i.References(cfg)).Count() > 0);
    }

    public override void RemoveReferences(FilterCfg cfg)
    {
      foreach (MaskCfg maskCfg in maskCfgs)
      {
        // Each mask removes its own references to the filter.
        maskCfg.RemoveReferences(cfg);
      }
    }

    #endregion

    #region Methods - Actions

    public override bool References(ActionCfg cfg)
    {
      // True when at least one mask references the action.
      return (maskCfgs.Where(i => i.References(cfg)).Count() > 0);
    }

    public override void RemoveReferences(ActionCfg cfg)
    {
      foreach (MaskCfg maskCfg in maskCfgs)
      {
        // Each mask removes its own references to the action.
        maskCfg.RemoveReferences(cfg);
      }
    }

    #endregion

    #region Methods - Other

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);
      bw.Write(VERSION_1);
      
      // The count is written as a ushort to match the ReadUInt16 in the stream constructor,
      // followed by the masks in stored order.
      bw.Write((ushort)maskCfgs.Count);
      foreach (MaskCfg maskCfg in maskCfgs)
      {
        maskCfg.SerializeOut(bw);
      }
      
      bw.Write(ignoreFileNotFoundErrors);

      // Only this object's flags are reset here; whether IsDirty then reads false also depends on
      // the masks' flags.
      isNew = false;
      isDirty = false;
    }

    public override void SetDefaultValues()
    {
      base.SetDefaultValues();

      // Picks the default schedule by its name; if no such schedule exists, the base default
      // schedule stays in place.
      ScheduleCfg scheduleAfter = templateCfg.Dats.SchedulesDat.GetItem("Every 01 Minutes");
      if (scheduleAfter != null)
        this.SchedulesCfg.ScheduleId = scheduleAfter.Id;

      // Goes through the property, so isDirty is set only if the value actually changes.
      IgnoreFileNotFoundErrors = false;
    }

    /// <summary>
    /// Throws when there are no masks at all.
    /// </summary>
    public void ValidateMasks()
    {
      if (maskCfgs.Count == 0)
        throw new Exception("Please select at least one file or search mask (e.g. <yyyyMMdd>.log or *.txt).");
    }

    /// <summary>
    /// Stops at the first mask that fails and rethrows its message with the mask's string form
    /// appended after a blank line.
    /// </summary>
    public override void ValidateMonitor()
    {
      foreach (MaskCfg maskCfg in maskCfgs)
      {
        try
        {
          maskCfg.ValidateConfiguration();
        }
        catch (Exception ex)
        {
          throw new Exception(String.Format("{0}\r\n\r\n  Log:  {1}", ex.Message, maskCfg));
        }
      }
    }

    #endregion

    #region Equality

    /// <summary>
    /// Mask comparison is order-sensitive: two configs holding the same masks in different orders
    /// are not equal.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (!base.Equals(obj))
        return false;

      TextLogMonitorTemplateCfg cfg = obj as TextLogMonitorTemplateCfg;
      if (cfg == null)
        return false;

      if (maskCfgs.Count != cfg.maskCfgs.Count)
        return false;

      for (int index = 0; index < maskCfgs.Count; ++index)
      {
        if (!maskCfgs[index].Equals(cfg.maskCfgs[index]))
          return false;
      }

      if (ignoreFileNotFoundErrors != cfg.ignoreFileNotFoundErrors)
        return false;

      return true;
    }

    /// <summary>
    /// Hashes only the base part; since Equals requires base equality first, equal configs still
    /// get equal hashes.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
