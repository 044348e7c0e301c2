/*
 * Holds the directory settings and the size-on-disk flag that directory reports share, with copy,
 * binary load and save, and dirty tracking. After the base data, the stream holds a version byte,
 * then the DirectoriesCfg, then the size-on-disk flag from version 2 on. SerializeOut always
 * writes version 2, and the reading constructor must read the fields in exactly that order.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Templates.DiskMonitors;

namespace ServerManager.Lib.Reports.DiskMonitors
{
  [Serializable]
  public abstract class BaseDirectoriesReportCfg : BaseReportCfg
  {
    /// <summary>
    /// This list is not part of the binary format that SerializeOut writes, and this class never
    /// fills it.
    /// </summary>
    [NonSerialized]
    public List<string> ConfiguredDirectories = new List<string>();
    protected DirectoriesCfg directoriesCfg;
    protected bool calculateSizeOnDisk;

    private byte version;
    protected const byte BASE_VERSION_1 = 1;

    private const byte VERSION_2 = 2;

    public BaseDirectoriesReportCfg(ReportCfg reportCfg) : base(reportCfg)
    {
      SetDefaultValues();
      isNew = true;
      isDirty = true;
    }

    public BaseDirectoriesReportCfg(ReportCfg reportCfg, BaseDirectoriesReportCfg cfg)
      : base(reportCfg, cfg)
    {
      directoriesCfg = new DirectoriesCfg(reportCfg.Dats, cfg.DirectoriesCfg);
      calculateSizeOnDisk = cfg.calculateSizeOnDisk;
    }

    public BaseDirectoriesReportCfg(ReportCfg reportCfg, BinaryReader br) : base(reportCfg, br)
    {
      version = br.ReadByte();
      // Only versions 1 and 2 are accepted. A version 1 stream has no size-on-disk flag, so
      // calculateSizeOnDisk stays false.
      if (version > VERSION_2 || version == 0)
      {
        throw (new Exception("BaseDirectoriesReportCfg: Invalid version"));
      }

      directoriesCfg = new DirectoriesCfg(reportCfg.Dats, br);
      if (version > BASE_VERSION_1)
      {
        calculateSizeOnDisk = br.ReadBoolean();
      }
    }

    /// <summary>
    /// Gives subclasses the version read from the stream. It stays 0 for a configuration that was
    /// not loaded from a stream.
    /// </summary>
    protected byte Version
    {
      get { return (version); }
    }

    /// <summary>
    /// The result is dirty if the base, the nested DirectoriesCfg or this level has changes, so
    /// edits made inside DirectoriesCfg also count.
    /// </summary>
    public override bool IsDirty
    {
      get
      {
        if (base.IsDirty)
        {
          return (true);
        }

        if (directoriesCfg.IsDirty)
        {
          return (true);
        }

        return (isDirty);
      }
    }

    public DirectoriesCfg DirectoriesCfg
    {
      get { return (directoriesCfg); }
      set
      {
        // Assignment always marks the configuration dirty, even with the same instance.
        // CalculateSizeOnDisk, by contrast, does so only when the value changes.
        directoriesCfg = value;
        isDirty = true;
      }
    }

    public bool CalculateSizeOnDisk
    {
      get
      {
        return (calculateSizeOnDisk);
      }
      set
      {
        if (calculateSizeOnDisk != value)
        {
          calculateSizeOnDisk = value;
          isDirty = true;
        }
      }
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);

      bw.Write(VERSION_2);
      directoriesCfg.SerializeOut(bw);
      bw.Write(calculateSizeOnDisk);
    }

    public override void SetDefaultValues()
    {
      // Goes through the property setter, so applying the defaults also marks the configuration
      // dirty.
      DirectoriesCfg = new DirectoriesCfg(reportCfg.Dats);
    }

    public override void ValidateConfiguration()
    {
      directoriesCfg.ValidateConfiguration();
    }

    public virtual void ValidateOptions()
    {
    }
  }
}
