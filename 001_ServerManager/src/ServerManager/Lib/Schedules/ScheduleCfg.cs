/*
 * Describes one schedule, which is either Fixed or Range. The type field picks whether fixedCfg or
 * rangeCfg is the active part, and copying, dirty checks, validation, display text and
 * serialization act only on that part. A schedule is built with defaults, copied from another,
 * read from a BinaryReader, or converted from a legacy schedule configuration. Its binary form is
 * the base group-assignment data, then a version byte, the type byte and the active part, read
 * back in the same order. It also keeps schedule names unique across SchedulesDat and opens its
 * own properties view.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Delimon.Win32.IO;
using SM.Schedule;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Schedules
{
  [Serializable]
  public class ScheduleCfg : BaseGroupAssignmentCfg
  {
    public const string DEFAULT_EVERY_SECOND_NAME = "Every 01 Seconds";
    public const string DEFAULT_EVERY_5_SECONDS_NAME = "Every 05 Seconds";
    public const string DEFAULT_EVERY_15_SECONDS_NAME = "Every 15 Seconds";
    public const string DEFAULT_EVERY_MINUTE_NAME = "Every 01 Minutes";
    public const string DEFAULT_EVERY_5_MINUTES_NAME = "Every 05 Minutes";
    public const string DEFAULT_DAILY_RANGE_NAME = "Daily";
    public const string DEFAULT_HOURLY_RANGE_NAME = "Every 01 hours (Range)";
    public const string DEFAULT_WEEKLY_RANGE_NAME = "Weekly";
    public const string DEFAULT_EVERY_DAY_AT_6_NAME = "Every Day at 06:00";
    public const string DEFAULT_EVERY_DAY_AT_2_NAME = "Every Day at 02:00";

    #region Constants

    /// <summary>
    /// Written after the base data by SerializeOut and checked by the BinaryReader constructor.
    /// </summary>
    const byte VERSION_1 = 1;

    #endregion

    #region Instance Variables

    /// <summary>
    /// Decides which of fixedCfg and rangeCfg is in use; the other one may be null or left over
    /// from an earlier type.
    /// </summary>
    ScheduleTypes type;

    FixedScheduleCfg fixedCfg;
    ScheduleRangeCfg rangeCfg;

    #endregion

    #region Constructors

    #region ScheduleCfg(Dats)

    /// <summary>
    /// Uses parent id 0.
    /// </summary>
    public ScheduleCfg(Dat.Dats dats)
      : this(dats, 0)
    {
    }

    #endregion

    #region ScheduleCfg(dats, parent)

    /// <summary>
    /// Creates a new ScheduleCfg with default values.
    /// </summary>
    public ScheduleCfg(Dat.Dats dats, uint parentId)
      : base(dats, dats.ScheduleGroupsDat, parentId)
    {
      // Creating the FixedScheduleCfg directly covers the case where the Type setter called by
      // SetDefaultValues sees no change and so builds nothing.
      fixedCfg = new FixedScheduleCfg();
      SetDefaultValues();
      isNew = true;
      isDirty = true;
    }

    #endregion

    #region ScheduleCfg(ScheduleCfg)

    public ScheduleCfg(ScheduleCfg cfg)
      : this(cfg.Dats, cfg, false)
    {
    }

    #endregion

    #region ScheduleCfg(dats, cfg)

    public ScheduleCfg(Dat.Dats dats, ScheduleCfg cfg)
      : this(dats, cfg, false)
    {
    }

    #endregion

    #region ScheduleCfg(dats, cfg, copy)

    /// <summary>
    /// When copy is true and the name is already taken in SchedulesDat, the copy gets the next free
    /// name instead. Only the active part is copied, and the other part stays null.
    /// </summary>
    public ScheduleCfg(Dat.Dats dats, ScheduleCfg cfg, bool copy)
      : base(dats, dats.ScheduleGroupsDat, cfg, copy)
    {
      if (copy && dats.SchedulesDat.Contains(name))
      {
        name = dats.SchedulesDat.GetNextAvailableName(name);
      }

      type = cfg.Type;

      switch (cfg.Type)
      {
        case ScheduleTypes.Fixed:
          fixedCfg = new FixedScheduleCfg(cfg.FixedCfg);
          break;
        case ScheduleTypes.Range:
          rangeCfg = new ScheduleRangeCfg(dats, cfg.RangeCfg);
          break;
      }
    }

    #endregion

    #region ScheduleCfg(BinaryReader)

    /// <summary>
    /// The base constructor reads its data from the reader first; the version, the type and the
    /// active part then follow in SerializeOut order.
    /// </summary>
    public ScheduleCfg(Dat.Dats dats, BinaryReader br)
      : base(dats, dats.ScheduleGroupsDat, br)
    {
      byte ver = br.ReadByte();
      switch (ver)
      {
        case VERSION_1:
          break;
        default:
          throw new Exception("ScheduleCfg: Invalid version");
      }

      // A type byte matching neither case leaves both parts null.
      type = (ScheduleTypes)br.ReadByte();

      switch (type)
      {
        case ScheduleTypes.Fixed:
          fixedCfg = new FixedScheduleCfg(br);
          break;
        case ScheduleTypes.Range:
          rangeCfg = new ScheduleRangeCfg(dats, br);
          break;
      }
    }

    #endregion

    #region Legacy Config

    public ScheduleCfg(Dat.Dats dats, ScheduleGroupCfg groupCfg, SM.Schedule.ScheduleCfg legacyScheduleCfg)
      : this(dats, groupCfg, legacyScheduleCfg, false)
    {
    }

    /// <summary>
    /// Chains to the defaults constructor first, so a fixedCfg already exists before conversion.
    /// useFixed forces a Fixed schedule. Otherwise minutes with EveryXMinutes of 1 or less become
    /// Fixed and larger intervals become Range (every 5 minutes gives Range), hourly and weekly
    /// become Range, and every other legacy type becomes Fixed.
    /// </summary>
    public ScheduleCfg(Dat.Dats dats, ScheduleGroupCfg groupCfg, SM.Schedule.ScheduleCfg legacyScheduleCfg, bool useFixed)
      : this(dats, groupCfg.Id)
    {
      if (useFixed)
      {
        // The type field is set directly rather than through the Type property, so no empty part
        // is built only to be replaced by the converted one.
        type = ScheduleTypes.Fixed;
        fixedCfg = new FixedScheduleCfg(legacyScheduleCfg);
        return;
      }

      switch (legacyScheduleCfg.ScheduleType)
      {
        case SM.Schedule.ScheduleType.minutes:
          if (legacyScheduleCfg.EveryXMinutes <= 1)
          {
            type = ScheduleTypes.Fixed;
            fixedCfg = new FixedScheduleCfg(legacyScheduleCfg);
            return;
          }
          else
          {
            type = ScheduleTypes.Range;
            rangeCfg = new ScheduleRangeCfg(dats, legacyScheduleCfg);
            return;
          }
        case SM.Schedule.ScheduleType.hourly:
        case SM.Schedule.ScheduleType.weekly:
          type = ScheduleTypes.Range;
          rangeCfg = new ScheduleRangeCfg(dats, legacyScheduleCfg);
          return;
        default:
          type = ScheduleTypes.Fixed;
          fixedCfg = new FixedScheduleCfg(legacyScheduleCfg);
          return;
      }
    }

    #endregion

    #endregion

    #region Public Properties

    /// <summary>
    /// Also points datInstance at the new set's ScheduleGroupsDat, so group lookups follow the
    /// replaced Dats.
    /// </summary>
    public override Dat.Dats Dats
    {
      set
      {
        base.Dats = value;
        datInstance = dats.ScheduleGroupsDat;
      }
    }

    /// <summary>
    /// Dirty when the base is dirty, the active part is dirty, or this object's own flag is set;
    /// the inactive part is not checked.
    /// </summary>
    public override bool IsDirty
    {
      get
      {
        if (base.IsDirty)
        {
          return true;
        }

        switch (type)
        {
          case ScheduleTypes.Fixed:
            if (fixedCfg.IsDirty)
            {
              return true;
            }
            break;
          case ScheduleTypes.Range:
            if (rangeCfg.IsDirty)
            {
              return true;
            }
            break;
        }

        return isDirty;
      }
    }

    #region Type

    /// <summary>
    /// Gets/sets the type of ScheduleCfg.
    /// </summary>
    public ScheduleTypes Type
    {
      get { return type; }
      // Changing the type builds a fresh, empty part for the new type and marks the schedule
      // dirty; the old part stays in its field. Assigning the current type does nothing.
      set
      {
        if (type != value)
        {
          type = value;
          switch (type)
          {
            case ScheduleTypes.Fixed:
              fixedCfg = new FixedScheduleCfg();
              break;
            case ScheduleTypes.Range:
              rangeCfg = new ScheduleRangeCfg(dats);
              break;
          }

          isDirty = true;
        }
      }
    }

    #endregion

    #region FixedCfg

    /// <summary>
    /// Gets/sets the FixedScheduleCfg.
    /// </summary>
    public FixedScheduleCfg FixedCfg
    {
      get { return fixedCfg; }

      set
      {
        fixedCfg = value;
        isDirty = true;
      }
    }

    #endregion

    #region RangeCfg

    /// <summary>
    /// Gets/sets the ScheduleRangeCfg.
    /// </summary>
    public ScheduleRangeCfg RangeCfg
    {
      get { return rangeCfg; }

      set
      {
        rangeCfg = value;
        isDirty = true;
      }
    }

    #endregion

    #region FrequencyType

    /// <summary>
    /// Gets the frequency type of the current schedule configuration.
    /// </summary>
    public FrequencyTypes FrequencyType
    {
      get 
      {
        switch (type)
        {
          case ScheduleTypes.Fixed:
            return fixedCfg.FrequencyType;
          case ScheduleTypes.Range:
            return rangeCfg.FrequencyType;
        }

        // Reached only when type is neither Fixed nor Range.
        throw new InvalidOperationException();
      }
    }

    #endregion

    #endregion

    /// <summary>
    /// Compares only the type and the active part, not the name or id; the result is false when
    /// either side's active part is null.
    /// </summary>
    public bool IsEquivelent(ScheduleCfg cfg)
    {
      if (type != cfg.Type)
      {
        return false;
      }

      switch (type)
      {
        case ScheduleTypes.Fixed:
          if (fixedCfg != null && cfg.FixedCfg != null)
          {
            return fixedCfg.Equals(cfg.FixedCfg);
          }
          break;
        case ScheduleTypes.Range:
          if (rangeCfg != null && cfg.RangeCfg != null)
          {
            return rangeCfg.Equals(cfg.RangeCfg);
          }
          break;
      }

      return false;
    }

    #region Rename

    public void Rename(string newName)
    {
      // Checks the new name against every schedule currently in SchedulesDat.
      Rename(dats.SchedulesDat.Items.ToArray(), newName);
    }

    /// <summary>
    /// Takes the new name unless it is empty or another of the schedules already has it (case
    /// ignored).
    /// </summary>
    private void Rename(ScheduleCfg[] scheduleCfgs, string newName)
    {
      if (String.IsNullOrEmpty(newName))
        throw new Exception("Please enter a name.");
      foreach (ScheduleCfg cfg in scheduleCfgs)
      {
        // The comparison ignores case, and this schedule's own id is skipped, so renaming "Daily"
        // to "daily" succeeds while a name used by another schedule throws.
        if (cfg.Id != id && String.Compare(cfg.Name, newName, true) == 0)
          throw new Exception(String.Format(Properties.Resources.STR_SCHEDULE_NAME_INUSE_ERROR, newName));
      }
      Name = newName;
    }

    #endregion

    #region ViewProperties

    public void ViewProperties()
    {
      string documentViewKey = this.PropertiesDocumentViewKey;
      // Reuses an open view with the same key; a new view is created, added and initialized only
      // when none exists.
      SchedulePropertiesDocumentViewCtrl docView = MainFormHelper.IMainForm.GetDocumentView(documentViewKey, true) as SchedulePropertiesDocumentViewCtrl;
      if (docView == null)
      {
        docView = new SchedulePropertiesDocumentViewCtrl();
        MainFormHelper.IMainForm.AddDocumentView(documentViewKey, this.name, Resources.schedule, docView);
        docView.Initialize(dats, this);
      }
    }

    #endregion

    public override void SetDefaultValues()
    {
      // Goes through the Type property, so the Fixed part is rebuilt when the type actually
      // changes.
      Type = ScheduleTypes.Fixed;
    }

    #region SerializeOut

    /// <summary>
    /// Serializes a ScheduleCfg to a BinaryWriter
    /// </summary>
    public override void SerializeOut(BinaryWriter bw)
    {
      // The base data is written first, because the BinaryReader constructor reads the base data
      // before the version byte.
      base.SerializeOut(bw);

      bw.Write(VERSION_1);
      bw.Write((byte)type);

      switch (type)
      {
        case ScheduleTypes.Fixed:
          fixedCfg.SerializeOut(bw);
          break;
        case ScheduleTypes.Range:
          rangeCfg.SerializeOut(bw);
          break;
      }

      // The written state becomes the saved one, so the new and dirty flags are cleared.
      isNew = false;
      isDirty = false;
    }

    #endregion

    #region ConfigurationString

    /// <summary>
    /// Returns a string that represents the current ScheduleCfg.
    /// </summary>
    /// <returns>A string that represents the current ScheduleCfg.</returns>
    public string ConfigurationString()
    {
      // Text comes from the active part's ToString; an unknown type gives an empty string.
      switch (Type)
      {
        case ScheduleTypes.Fixed:
          return fixedCfg.ToString();
        case ScheduleTypes.Range:
          return rangeCfg.ToString();
        default:
          return string.Empty;
      }
    }

    #endregion

    #region ValidateConfiguration

    public override void ValidateConfiguration()
    {
      base.ValidateConfiguration();

      // Another schedule already registered under this name, with a different id, makes validation
      // fail; finding this same schedule is allowed.
      ScheduleCfg cfg = dats.SchedulesDat.GetItem(name);
      if (cfg != null)
      {
        if (cfg.Id != this.id)
        {
          throw new Exception(string.Format(Properties.Resources.STR_SCHEDULE_NAME_INUSE_ERROR, name));
        }
      }

      // After the name check, validation of the schedule settings is left to the active part.
      switch (type)
      {
        case ScheduleTypes.Fixed:
          fixedCfg.ValidateConfiguration();
          break;
        case ScheduleTypes.Range:
          rangeCfg.ValidateConfiguration();
          break;
      }
    }

    #endregion
  }
}
