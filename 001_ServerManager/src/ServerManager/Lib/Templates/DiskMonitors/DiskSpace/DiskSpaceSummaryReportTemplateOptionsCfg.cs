/*
 * Holds the disk-space summary report options (sort column, sort order, whether to include the
 * consumption rate, and its date criteria) and reads and writes them in a versioned binary layout.
 * Property setters set isDirty only when a value changes, except DateCriteriaCfg, which sets it on
 * every assignment. SerializeOut clears isNew and isDirty. A version 1 stream holds only the two
 * sort bytes after the version byte. Version 2 adds the flag and, when it is true, the date
 * criteria.
 */
using System;
using System.IO;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.History;
using ServerManager.Lib.Reports.Summary;

namespace ServerManager.Lib.Templates.DiskMonitors.DiskSpace
{
  [Serializable]
  public class DiskSpaceSummaryReportTemplateOptionsCfg : BaseSummaryReportTemplateOptionsCfg
  {
    #region Fields

    /// <summary>
    /// The reader accepts versions 1 and 2, but SerializeOut always writes VERSION_2, so a version
    /// 1 record is upgraded the next time it is saved.
    /// </summary>
    private const byte VERSION_1 = 1;
    private const byte VERSION_2 = 2;

    DiskSummarySortableColumns sortBy;
    SortOrders sortOrder;
    bool showConsumptionRate;
    DateCriteriaCfg dateCriteriaCfg;

    #endregion

    #region Constructors

    /// <summary>
    /// Defaults go through the property setters, and then the object is explicitly marked new and
    /// dirty so it will be saved.
    /// </summary>
    public DiskSpaceSummaryReportTemplateOptionsCfg()
    {
      SetDefaultValues();
      isNew = true;
      isDirty = true;
    }

    public DiskSpaceSummaryReportTemplateOptionsCfg(DiskSpaceSummaryReportTemplateOptionsCfg cfg)
      : base(cfg)
    {
      this.sortBy = cfg.SortBy;
      this.sortOrder = cfg.SortOrder;
      this.showConsumptionRate = cfg.ShowConsumptionRate;
      // A new DateCriteriaCfg is built from the source's, so the copy does not share the source's
      // criteria instance.
      this.dateCriteriaCfg = new DateCriteriaCfg(cfg.DateCriteriaCfg);
    }

    /// <summary>
    /// Reads the version byte, sortBy, sortOrder, then (version 2 only) the flag and, if it is set,
    /// the date criteria. A version of 0 or above 2 throws.
    /// </summary>
    public DiskSpaceSummaryReportTemplateOptionsCfg(BinaryReader br)
    {
      byte version = br.ReadByte();
      if (version > VERSION_2 || version == 0)
      {
        throw new Exception("DiskSpaceSummaryReportTemplateOptionsCfg: Invalid version");
      }

      sortBy = (DiskSummarySortableColumns)br.ReadByte();
      sortOrder = (SortOrders)br.ReadByte();

      // Version 1 data stops after the sort order, so showConsumptionRate keeps its default of
      // false.
      if (version > VERSION_1)
      {
        showConsumptionRate = br.ReadBoolean();
        if (showConsumptionRate)
        {
          dateCriteriaCfg = new DateCriteriaCfg(br);
        }
      }

      // Guarantees non-null criteria whenever none were stored, for example when the flag is false
      // or the data is version 1.
      if (dateCriteriaCfg == null)
      {
        dateCriteriaCfg = new DateCriteriaCfg();
      }
    }

    #endregion

    public void SetDefaultValues()
    {
      this.SortBy = DiskSummarySortableColumns.Path;
      this.SortOrder = SortOrders.Ascending;
      this.ShowConsumptionRate = false;
      this.DateCriteriaCfg = new DateCriteriaCfg();
    }

    #region Properties

    public override TemplateTypes Type
    {
      get { return TemplateTypes.DiskSpace; }
    }

    public DiskSummarySortableColumns SortBy
    {
      get { return sortBy; }
      set
      {
        if (this.sortBy != value)
        {
          this.sortBy = value;
          isDirty = true;
        }
      }
    }

    public SortOrders SortOrder
    {
      get { return sortOrder; }
      set
      {
        if (this.sortOrder != value)
        {
          this.sortOrder = value;
          isDirty = true;
        }
      }
    }

    public bool ShowConsumptionRate
    {
      get { return showConsumptionRate; }
      set
      {
        if (showConsumptionRate != value)
        {
          showConsumptionRate = value;
          isDirty = true;
        }

        // Turning the flag on creates default criteria if none exist, so SerializeOut always has
        // criteria to write.
        if (showConsumptionRate && dateCriteriaCfg == null)
        {
          dateCriteriaCfg = new DateCriteriaCfg();
        }
      }
    }

    public DateCriteriaCfg DateCriteriaCfg
    {
      get { return dateCriteriaCfg; }
      set
      {
        dateCriteriaCfg = value;
        isDirty = true;
      }
    }

    #endregion

    #region Serialize Methods

    public override void SerializeOut(BinaryWriter bw)
    {
      bw.Write(VERSION_2);
      bw.Write((byte)this.sortBy);
      bw.Write((byte)this.sortOrder);
      bw.Write(this.showConsumptionRate);
      // Criteria are written only when the flag is set, so with it off they are dropped, and a
      // reread gets fresh defaults.
      if (this.showConsumptionRate)
      {
        dateCriteriaCfg.SerializeOut(bw);
      }
      this.isNew = false;
      this.isDirty = false;
    }

    #endregion
  }
}
