/*
 * Holds the settings of a SMART status monitor template: whether every disk share of a host is
 * scanned or only listed net names, exclusions, a switch for ignoring net-name-not-found errors,
 * and the actions fired on a trigger. NetNameCfg is the per-name entry, and SmartTemplateCfg owns
 * a list of them. SerializeOut writes the base fields, then a version byte, then the class's own
 * fields and entries, and the BinaryReader constructor reads them back in the same order. Mutators
 * set isDirty, and IsDirty also reports dirty child entries and trigger actions. The config also
 * serves as a factory for the monitor, its state, results, controls and tree node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;


using ServerManager.Lib.Dat;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.Smart;
using ServerManager.Lib.TreeNodes;

using Disks = SM.DiskMonitor.Lib.Disks;

namespace ServerManager.Lib.Templates.DiskMonitors.Smart
{
  [Serializable()]
  public class NetNameCfg : BaseNetNameCfg
  {
    /// <summary>
    /// Version byte written ahead of the base fields; the reader accepts only 1 and rejects 0 or
    /// anything newer.
    /// </summary>
    private const byte VERSION_1 = 1;

    public NetNameCfg(Dats dats, string netName) : base(dats, netName) { }

    public NetNameCfg(NetNameCfg cfg)
      : base(cfg)
    {
    }

    /// <summary>
    /// The base constructor reads nothing: this class's version byte is read first, then the base
    /// fields through SerializeIn, the order SerializeOut writes them in.
    /// </summary>
    public NetNameCfg(Dats dats, BinaryReader br)
      : base(dats, br)
    {
      byte version = br.ReadByte();
      if (version > VERSION_1 ||
          version == 0)
        throw new Exception("NetNameCfg: Invalid version");

      SerializeIn(br);
    }

    /// <summary>
    /// Converts a legacy disk entry, whose access path becomes the name; nothing else is taken from
    /// the legacy config.
    /// </summary>
    public NetNameCfg(TemplateCfg templateCfg, Disks.DiskCfg legacyCfg)
      : base(templateCfg.Dats, legacyCfg.AccessPath)
    {
    }

    /// <summary>
    /// Writes the version first so the BinaryReader constructor can check it before reading the
    /// base fields; afterwards the entry counts as saved, so isNew and isDirty are cleared.
    /// </summary>
    public override void SerializeOut(BinaryWriter bw)
    {
      bw.Write(VERSION_1);

      base.SerializeOut(bw);

      isNew = false;
      isDirty = false;
    }

    /// <summary>
    /// The class adds no fields of its own, so equality and the hash both defer to the base, and
    /// equal entries hash alike.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (!base.Equals(obj))
        return false;

      return true;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }

  [Serializable()]
  public class SmartTemplateCfg : BaseTemplateTypeCfg, INetNamesCfg
  {
    /// <summary>
    /// VERSION_2 is the only version written; version 1 streams are still read and converted by the
    /// BinaryReader constructor.
    /// </summary>
    private const byte VERSION_1 = 1;
    private const byte VERSION_2 = 2;

    /// <summary>
    /// The ScanAllDiskShares setter reduces netNameCfgs to a single entry with an empty name while
    /// this is true.
    /// </summary>
    bool scanAllDiskShares;
    bool ignoreNetNameNotFoundErrors;
    List<NetNameCfg> netNameCfgs = new List<NetNameCfg>();
    /// <summary>
    /// Exclusions are trimmed and matched case-insensitively; SerializeOut clears them when
    /// specific shares are chosen instead of all shares.
    /// </summary>
    List<string> exclusions = new List<string>();

    ActionsCfg triggerActionsCfg;

    /// <summary>
    /// A new config gets its defaults and is marked new and dirty so that it will be saved.
    /// </summary>
    public SmartTemplateCfg(TemplateCfg templateCfg)
      : base(templateCfg)
    {
      SetDefaultValues();

      isNew = true;
      isDirty = true;
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    public SmartTemplateCfg(TemplateCfg templateCfg, SmartTemplateCfg cfg)
      : base(templateCfg, cfg)
    {
      this.scanAllDiskShares = cfg.scanAllDiskShares;
      this.ignoreNetNameNotFoundErrors = cfg.ignoreNetNameNotFoundErrors;
      // Entries and actions are copied into new objects and exclusions into a new list, so edits
      // to the copy leave the source unchanged.
      foreach (NetNameCfg netNameCfg in cfg.netNameCfgs)
        this.netNameCfgs.Add(new NetNameCfg(netNameCfg));
      this.exclusions = cfg.Exclusions.ToList();

      this.triggerActionsCfg = new ActionsCfg(cfg.TriggerActionsCfg);
    }

    /// <summary>
    /// Remoting format deserialization constructor.
    /// </summary>
    public SmartTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
      : base(templateCfg, br)
    {
      // A version 1 stream carries a NetNamesCfg followed by a second version byte that must be 1,
      // while a version 2 stream goes straight to the fields below. Either way, version is 1 or 2
      // after this block; for example, a leading 2 skips the block, passes the check and takes the
      // else branch.
      byte version = br.ReadByte();

      NetNamesCfg netNamesCfg = null;  // version 1

      if (version == VERSION_1)
      {
        netNamesCfg = new NetNamesCfg(br);

        version = br.ReadByte();
        if (version > VERSION_1 ||
            version == 0)
          throw new Exception("DiskSpaceTemplateCfg: Invalid version");

        this.scanAllDiskShares = netNamesCfg.ScanAllDiskShares;
        this.exclusions = netNamesCfg.Exclusions;
      }

      if (version > VERSION_2 ||
          version == 0)
        throw new Exception("DiskSpaceTemplateCfg: Invalid version");


      // Version 1 had no per-name entries, so scanning all shares becomes one empty-name entry;
      // otherwise each listed net name gets its own entry.
      if (version == VERSION_1)
      {
        this.triggerActionsCfg = new ActionsCfg(br);

        if (this.scanAllDiskShares)
          this.netNameCfgs.Add(new NetNameCfg(templateCfg.Dats, string.Empty));
        else
        {
          foreach (string netName in netNamesCfg.NetNames)
            this.netNameCfgs.Add(new NetNameCfg(templateCfg.Dats, netName));
        }
      }
      else
      {
        // The order must match SerializeOut: two flags, an entry count and the entries, an
        // exclusion count and the strings, then the trigger actions.
        this.scanAllDiskShares = br.ReadBoolean();
        this.ignoreNetNameNotFoundErrors = br.ReadBoolean();

        ushort cnt = br.ReadUInt16();
        for (ushort i = 0; i < cnt; i++)
          this.netNameCfgs.Add(new NetNameCfg(templateCfg.Dats, br));

        cnt = br.ReadUInt16();
        for (ushort i = 0; i < cnt; i++)
          this.exclusions.Add(br.ReadString());

        this.triggerActionsCfg = new ActionsCfg(br);
      }
    }

    /// <summary>
    /// Legacy constructor
    /// </summary>
    public SmartTemplateCfg(TemplateCfg templateCfg, Disks.HostCfg legacyHostCfg, Disks.DiskCfg legacyDiskCfg, Disks.SmartCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings)
      : base(templateCfg, legacyDiskCfg.SmartCfg.ScheduleCfg, schedulesDat, scheduleGroupCfg, legacyHostCfg.ErrorCfg, actionMappings)
    {
      // Assignment goes through the property, which clears netNameCfgs, so the single entry added
      // next is the only one.
      this.ScanAllDiskShares = false;

      // Share parses the legacy access path, and only its net name is kept as the entry's name.
      Share share = new Share(legacyDiskCfg.AccessPath);
      NetNameCfg netNameCfn = new NetNameCfg(templateCfg.Dats, share.NetName);
      this.netNameCfgs.Add(netNameCfn);

      this.triggerActionsCfg = new ActionsCfg(legacyCfg.ActionsCfg, legacyCfg.ActionRulesCfg, actionMappings);
    }

    /// <summary>
    /// Legacy constructor
    /// </summary>
    public SmartTemplateCfg(TemplateCfg templateCfg, Disks.HostCfgTemplate legacyHostCfg, Disks.DiskCfgTemplate legacyDiskCfg, Disks.SmartCfg legacyCfg, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings)
      : base(templateCfg, legacyDiskCfg.SmartCfg.ScheduleCfg, schedulesDat, scheduleGroupCfg, legacyHostCfg.ErrorCfg, actionMappings)
    {
      this.ScanAllDiskShares = false;

      // A host template has no concrete disk path, so an empty-name entry is added instead.
      NetNameCfg netNameCfg = new NetNameCfg(templateCfg.Dats, string.Empty);
      this.netNameCfgs.Add(netNameCfg);

      this.triggerActionsCfg = new ActionsCfg(legacyCfg.ActionsCfg, legacyCfg.ActionRulesCfg, actionMappings);
    }

    #region Properties
    public override TemplateTypes Type
    {
      get { return TemplateTypes.Smart; }
    }

    public override ITemplateDefinition Definition
    {
      get { return new SmartDefinition(); }
    }

    /// <summary>
    /// The config is dirty if the base, any net name entry, the trigger actions or its own flag is
    /// dirty; the checks stop at the first hit.
    /// </summary>
    public override bool IsDirty
    {
      get
      {
        if (base.IsDirty)
          return true;

        foreach (NetNameCfg netNameCfg in netNameCfgs)
        {
          if (netNameCfg.IsDirty)
            return true;
        }

        if (triggerActionsCfg.IsDirty)
          return true;

        return isDirty;
      }
    }

    public ActionsCfg TriggerActionsCfg
    {
      get { return triggerActionsCfg; }
      set
      {
        triggerActionsCfg = value;
        isDirty = true;
      }
    }
    #endregion

    #region Net Names/IO Shares
    /// <summary>
    /// Names stay unique within the list: a duplicate returns false and changes nothing.
    /// </summary>
    public bool AddNetName(string name)
    {
      if (this.ContainsNetName(name))
        return false;

      this.netNameCfgs.Add(new NetNameCfg(templateCfg.Dats, name));
      isDirty = true;
      return true;
    }

    public bool ContainsNetName(string name)
    {
      foreach (NetNameCfg netNameCfg in netNameCfgs)
      {
        // string.Compare without an ignore-case flag is case-sensitive, unlike the exclusion
        // checks further down.
        if (string.Compare(netNameCfg.Name, name) == 0)
          return true;
      }

      return false;
    }

    /// <summary>
    /// An exact name match wins; otherwise the first entry whose Key is null or empty is returned
    /// as a fallback. Null comes back only when neither exists.
    /// </summary>
    public NetNameCfg GetNetName(string name)
    {
      foreach (NetNameCfg netNameCfg in netNameCfgs)
      {
        if (string.Compare(netNameCfg.Name, name) == 0)
          return netNameCfg;
      }

      foreach (NetNameCfg netNameCfg in netNameCfgs)
      {
        if (string.IsNullOrEmpty(netNameCfg.Key))
          return netNameCfg;
      }

      return null;
    }

    public INetNameCfg GetINetName(string name)
    {
      return GetNetName(name); 
    }

    public bool RemoveNetName(string name)
    {
      bool removed = false;

      // Iterating over a copy allows removal inside the loop, and every entry with that name is
      // removed, not just the first.
      foreach (NetNameCfg netNameCfg in this.netNameCfgs.ToList())
      {
        if (string.Compare(netNameCfg.Name, name) == 0)
        {
          this.netNameCfgs.Remove(netNameCfg);
          isDirty = true;
          removed = true;
        }
      }

      return removed;
    }

    public bool ClearNetNames()
    {
      if (this.netNameCfgs.Count > 0)
      {
        this.netNameCfgs.Clear();
        isDirty = true;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Returns a new list sorted by name, so adding to or removing from it leaves the config's own
    /// list unchanged, though the entries are the same objects.
    /// </summary>
    public List<NetNameCfg> NetNameCfgs
    {
      get { return this.netNameCfgs.OrderBy(i => i.Name).ToList(); }
    }

    public List<INetNameCfg> INetNameCfgs
    {
      get { return this.netNameCfgs.OrderBy(i => i.Name).Select(i => (INetNameCfg)i).ToList(); }
    }

    public List<string> Exclusions
    {
      // Hands out the live list, not a copy.
      get { return exclusions; }
      private set
      {
        exclusions = value;
        isDirty = true;
      }
    }

    public bool ContainsExclusion(string exclusion)
    {
      exclusion = exclusion.Trim();

      foreach (string e in this.exclusions)
      {
        if (string.Compare(e, exclusion, true) == 0)
          return true;
      }

      return false;
    }

    public bool AddExclusion(string exclusion)
    {
      exclusion = exclusion.Trim();

      if (this.ContainsExclusion(exclusion))
        return false;

      // The count is written as a ushort, so the list is capped at 65535 entries.
      if (this.exclusions.Count == UInt16.MaxValue)
        throw new Exception("Maximum number of exclusions already in use.");

      this.exclusions.Add(exclusion);
      isDirty = true;
      return true;
    }

    public void RemoveExclusion(string exclusion)
    {
      exclusion = exclusion.Trim();

      // Returning after the first removal also avoids changing the list while the foreach is still
      // enumerating it.
      foreach (string e in this.exclusions)
      {
        if (string.Compare(e, exclusion, true) == 0)
        {
          this.exclusions.Remove(e);
          isDirty = true;
          return;
        }
      }
    }

    public void ClearExclusions()
    {
      if (this.exclusions.Count > 0)
      {
        this.exclusions.Clear();
        isDirty = true;
      }
    }

    /// <summary>
    /// An exclusion that starts with two backslashes is compared as a full share path. Any other
    /// exclusion is taken as a share name on the given share's server; for example, exclusion data
    /// with server srv builds \\srv\data. Both sides go through Share.ToString and are compared
    /// case-insensitively.
    /// </summary>
    private bool Exclude(Share share)
    {
      foreach (string exclusion in this.exclusions)
      {
        if (exclusion.StartsWith(@"\\"))
        {
          if (string.Compare(share.ToString(), exclusion, true) == 0)
            return true;

        }
        else
        {
          Share testShare = new Share(string.Format(@"\\{0}\{1}", share.Server, exclusion));

          if (string.Compare(share.ToString(), testShare.ToString(), true) == 0)
            return true;
        }
      }

      return false;
    }

    public bool ScanAllDiskShares
    {
      get { return scanAllDiskShares; }
      set
      {
        if (this.scanAllDiskShares != value)
        {
          this.scanAllDiskShares = value;
          isDirty = true;
        }

        // This block runs even when the value is unchanged, so assigning true again still
        // collapses the list to one empty-name entry and assigning false empties it.
        if (this.scanAllDiskShares)
        {
          NetNameCfg netNameCfg = null;

          if (this.netNameCfgs.Count > 0)
          {
            // ScanAllDiskShares gives you one netNameHostCfg that could be configured outside of the dialog.  Reuse it.
            netNameCfg = this.netNameCfgs[0];
            // The first entry keeps its own settings; only its name is blanked, and the other
            // entries are dropped.
            this.netNameCfgs.Clear();
            netNameCfg.Name = string.Empty;
          }
          else
          {
            netNameCfg = new NetNameCfg(templateCfg.Dats, string.Empty);
          }

          this.netNameCfgs.Add(netNameCfg);
        }
        else
        {
          this.netNameCfgs.Clear();
        }
      }
    }

    public bool IgnoreNetNameNotFoundErrors
    {
      get { return ignoreNetNameNotFoundErrors; }
      set
      {
        if (ignoreNetNameNotFoundErrors != value)
        {
          ignoreNetNameNotFoundErrors = value;
          isDirty = true;
        }
      }
    }
    #endregion

    /// <summary>
    /// Returns true if either the base or the trigger actions refer to the action.
    /// </summary>
    public override bool References(ActionCfg actionCfg)
    {
      if (base.References(actionCfg))
        return true;

      if (triggerActionsCfg.References(actionCfg))
        return true;

      return false;
    }

    /// <summary>
    /// Drops the action from both the base and the trigger actions, covering the same two places
    /// that References checks.
    /// </summary>
    public override void RemoveReferences(ActionCfg actionCfg)
    {
      base.RemoveReferences(actionCfg);

      this.triggerActionsCfg.RemoveReference(actionCfg);
    }

    public override BaseTemplateCfgCtrl CreateCfgCtrl()
    {
      return new TemplateCfgCtrl();
    }

    /// <summary>
    /// Each factory method passes the owning templateCfg, not this object, to the state, monitor or
    /// tree node it creates.
    /// </summary>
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
      return new SmartResult(br);
    }

    public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
    {
      return new SmartMonitor(hostCfg, templateCfg, startDateTime, observer);
    }

    public override BaseDocumentViewCtrl CreateMonitorDetailCtrl()
    {
      return new SmartDocumentViewCtrl();
    }

    public override MonitorResult CreateResult()
    {
      return new SmartResult();
    }

    public override MonitorTreeNode CreateTreeNode(IMainForm mainForm, HostCfg cfg)
    {
      return new DiskMonitorTreeNode(mainForm, new HostTemplateContainer(cfg, templateCfg));
    }

    #region Serialization
    /// <summary>
    /// Base fields come first, then VERSION_2 and this class's fields, in the order the
    /// BinaryReader constructor reads them; the ushort casts assume the counts fit in 16 bits.
    /// </summary>
    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);

      bw.Write(VERSION_2);

      bw.Write(scanAllDiskShares);
      bw.Write(ignoreNetNameNotFoundErrors);

      bw.Write((ushort)this.netNameCfgs.Count);
      foreach (NetNameCfg netNameCfg in this.netNameCfgs)
        netNameCfg.SerializeOut(bw);

      if (!scanAllDiskShares)
        exclusions.Clear();                // remove exclusions from cfg if user changed to use specific shares
      bw.Write((ushort)this.exclusions.Count);
      foreach (string exclusion in this.exclusions)
        bw.Write(exclusion);

      triggerActionsCfg.SerializeOut(bw);

      isNew = false;
      isDirty = false;
    }
    #endregion

    /// <summary>
    /// Defaults go through the property setters, so each one also marks the config dirty, and
    /// setting ScanAllDiskShares to true leaves exactly one empty-name entry.
    /// </summary>
    public override void SetDefaultValues()
    {
      base.SetDefaultValues();

      this.RetainHistoryDays = 90;
      this.ScanAllDiskShares = true;
      this.IgnoreNetNameNotFoundErrors = false;

      // Set default trigger
      this.TriggerActionsCfg = new ActionsCfg();

      // The schedule is looked up by its display name; if no schedule has that name, the schedule
      // id is left as it was.
      ScheduleCfg scheduleCfg = templateCfg.Dats.SchedulesDat.GetItem("Every 01 hours (Range)");
      if (scheduleCfg != null)
        this.SchedulesCfg.ScheduleId = scheduleCfg.Id;
    }

    /// <summary>
    /// Only a specific-shares config needs names; a config that scans all shares passes with any
    /// list.
    /// </summary>
    public void ValidatePaths()
    {
      if (!scanAllDiskShares && this.netNameCfgs.Count == 0)
        throw new Exception("Please select at least one disk to monitor.");
    }

    /// <summary>
    /// Lists are compared position by position, so the same entries in a different order are
    /// unequal, and exclusions compare case-sensitively here although they are matched
    /// case-insensitively elsewhere.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (!base.Equals(obj))
        return false;

      SmartTemplateCfg cfg = obj as SmartTemplateCfg;
      if (cfg == null)
        return false;

      if (scanAllDiskShares != cfg.scanAllDiskShares)
        return false;

      if (ignoreNetNameNotFoundErrors != cfg.ignoreNetNameNotFoundErrors)
        return false;

      if (netNameCfgs.Count != cfg.netNameCfgs.Count)
        return false;

      for (int i = 0; i < netNameCfgs.Count; i++)
      {
        if (!netNameCfgs[i].Equals(cfg.netNameCfgs[i]))
          return false;
      }

      if (exclusions.Count != cfg.exclusions.Count)
        return false;

      for (int i = 0; i < exclusions.Count; i++)
      {
        if (exclusions[i] != cfg.exclusions[i])
          return false;
      }

      if (!triggerActionsCfg.Equals(cfg.triggerActionsCfg))
        return false;

      return true;
    }

    /// <summary>
    /// Uses only the base hash, so configs that differ only in the fields checked above share a
    /// hash, which stays consistent with Equals.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
