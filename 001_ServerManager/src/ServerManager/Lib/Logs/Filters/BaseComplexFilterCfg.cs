/*
 * Holds a filter configuration whose content is a criteria-group tree built by the subclass's
 * CreateCriteriaGroup overloads. New instances get a default group, copies build one from the
 * source's group, and stream reads validate header bytes before reading the group. SerializeOut
 * writes the version byte then the group, and clears the new and dirty flags.
 */
using System;
using System.IO;
using ServerManager.Lib.Filters.Complex;
using ServerManager.Lib.Filters;

namespace ServerManager.Lib.Logs.Filters
{
  [Serializable]
  public abstract class BaseComplexFilterCfg : BaseFilterCfg
  {
    protected BaseCriteriaGroup group;

    private const byte VERSION_1 = 1;

    public abstract BaseCriteriaGroup CreateCriteriaGroup();
    public abstract BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup parent, BinaryReader br);
    public abstract BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup parent,
        BaseCriteriaGroup src);

    protected BaseComplexFilterCfg(FilterCfg filterCfg)
      : base(filterCfg)
    {
      SetDefaultValues();
      isNew = true;
      isDirty = true;
    }

    protected BaseComplexFilterCfg(FilterCfg filterCfg, BaseComplexFilterCfg cfg, bool copy)
      : base(filterCfg, cfg)
    {
      group = CreateCriteriaGroup(null, cfg.Group);
    }

    protected BaseComplexFilterCfg(FilterCfg filterCfg, BinaryReader br)
      : base(filterCfg)
    {
      byte version = br.ReadByte();
      // Only version 1 is accepted; zero and any higher value are rejected.
      if(version > VERSION_1 || version == 0)
      {
        throw new Exception("BaseComplexFilterCfg: Invalid version");
      }

      byte terminTest = br.ReadByte();
      if(terminTest != 0)
      {
        throw new Exception("FiltersDat is corrupt.");
      }

      // A null parent makes the group read here the root of the tree.
      group = CreateCriteriaGroup(null, br);
    }

    /// <summary>
    /// The chained constructor first creates a default group and marks the instance new and dirty;
    /// that group is then replaced by the legacy one, while both flags stay set.
    /// </summary>
    public BaseComplexFilterCfg(FilterCfg filterCfg, SM.LogManager.Lib.Filters.Syslog.ComplexFilterCfg legacyCfg)
      : this(filterCfg)
    {
      group = legacyCfg.Group;
    }

    public BaseCriteriaGroup Group
    {
      get { return group; }
    }

    public void Clear()
    {
      // Empties the children but keeps the root group object.
      group.Children.Clear();
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      bw.Write(VERSION_1);
      group.SerializeOut(bw);

      isNew = false;
      isDirty = false;
    }

    public override void SetDefaultValues()
    {
      group = CreateCriteriaGroup();
      isDirty = true;
    }

    public override bool Equals(Object obj)
    {
      if(this == obj)
      {
        return true;
      }

      BaseComplexFilterCfg cfg = obj as BaseComplexFilterCfg;
      if(cfg == null)
      {
        return false;
      }

      if(!group.Equals(cfg.Group))
      {
        return false;
      }

      return true;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
