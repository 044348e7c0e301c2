/*
 * Holds the settings of the failed-logon report: a count toggle, on/off flags for the 4625, 4768,
 * 4771 and 4776 entries, a summary toggle, a logon-type filter, and a column layout for each of
 * the four entries next to the inherited summary layout. The ReportModel constructor fills in
 * defaults. Copy and SerializeIn replace every nested model with a new instance. SerializeOut
 * writes a version-2 block after the base data, and SerializeIn reads versions 0 to 2 of that
 * block. IsDirty folds the flags of the nested models into the report's own flag.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace ServerManagerLibrary
{
  [Serializable]
  public class FailedLogonsReportModel : BaseSecurityEventLogReportModel
  {
    /// <summary>
    /// No VERSION_1 constant exists, but SerializeIn still accepts 1: it falls between these two
    /// bounds and takes both the column-reading branch and the pre-2 fix-up.
    /// </summary>
    const byte VERSION_0 = 0;
    const byte VERSION_2 = 2;
  
    bool showCount;
    bool logon4625;
    bool logon4768;
    bool logon4771;
    bool logon4776;
    bool summary;

    public override ReportTypes Type { get { return ReportTypes.FailedLogons; } }

    public override string DefaultName { get { return Resources.REPORT_NAME_EVT_FAILED_LOGONS; } }

    public override string Description { get { return Resources.REPORT_NAME_EVT_FAILED_LOGONS_DESC; } }

    public override string HelpTopic { get { return "Report Failed Logons"; } }

    /// <summary>
    /// Within this class, assigned only by the ReportModel constructor, Copy and SerializeIn.
    /// </summary>
    public LogonTypesModel LogonTypesModel { get; private set; }

    public ColumnsModel ColumnsModel4625 { get; private set; }

    public ColumnsModel ColumnsModel4768 { get; private set; }

    public ColumnsModel ColumnsModel4771 { get; private set; }

    public ColumnsModel ColumnsModel4776 { get; private set; }

    public FailedLogonsReportModel() : base()
    {
    }

    /// <summary>
    /// Defaults for a new report: count and summary on, and only the 4625 flag on. The inherited
    /// ColumnsModel is replaced with the summary layout, because this class does not override
    /// InitializeColumnsModel.
    /// </summary>
    public FailedLogonsReportModel(ReportModel reportModel)
      : base(reportModel)
    {
      showCount = true;
      logon4625 = true;
      logon4768 = false;
      logon4771 = false;
      logon4776 = false;
      summary = true;
      LogonTypesModel = new LogonTypesModel();
      ColumnsModel = FailedLogonSummaryEntryViewModel.CreateColumnsModel();
      ColumnsModel4625 = SecurityEntry4625ViewModel.CreateColumnsModel();
      ColumnsModel4768 = SecurityEntry4768ViewModel.CreateColumnsModel();
      ColumnsModel4771 = SecurityEntry4771ViewModel.CreateColumnsModel();
      ColumnsModel4776 = SecurityEntry4776ViewModel.CreateColumnsModel();
    }

    public FailedLogonsReportModel(ReportModel reportModel, BinaryReader br)
      : base(reportModel, br)
    {
    }

    public FailedLogonsReportModel(ReportModel reportModel, FailedLogonsReportModel model)
      : base(reportModel, model)
    {
    }

    public override void Copy(BaseModel baseModel)
    {
      base.Copy(baseModel);
      // Any non-null BaseSecurityEventLogReportModel is cast directly, so the source must be a
      // FailedLogonsReportModel; a sibling report type makes the cast throw InvalidCastException.
      BaseSecurityEventLogReportModel model = baseModel as BaseSecurityEventLogReportModel;
      if (null != model)
      {
        FailedLogonsReportModel failedLogonsReportModel = (FailedLogonsReportModel) model;
        showCount = failedLogonsReportModel.showCount;
        logon4625 = failedLogonsReportModel.logon4625;
        logon4768 = failedLogonsReportModel.logon4768;
        logon4771 = failedLogonsReportModel.logon4771;
        logon4776 = failedLogonsReportModel.logon4776;
        summary = failedLogonsReportModel.summary;
        // New instances are built from the source's models, so this report does not hold the same
        // nested objects as the source.
        LogonTypesModel = new LogonTypesModel(failedLogonsReportModel.LogonTypesModel);
        ColumnsModel4625 = new ColumnsModel(failedLogonsReportModel.ColumnsModel4625);
        ColumnsModel4768 = new ColumnsModel(failedLogonsReportModel.ColumnsModel4768);
        ColumnsModel4771 = new ColumnsModel(failedLogonsReportModel.ColumnsModel4771);
        ColumnsModel4776 = new ColumnsModel(failedLogonsReportModel.ColumnsModel4776);
      }
    }

    public override string DisplayType { get { return DefaultName; } }

    /// <summary>
    /// The report counts as dirty when the base or any nested model is dirty. Setting false clears
    /// the base, LogonTypesModel and column layout flags; setting true sets only the base flag.
    /// </summary>
    public override bool IsDirty
    {
      get
      {
        if (base.IsDirty)
          return true;
        if (LogonTypesModel.IsDirty)
          return true;
        if (ColumnsModel4625.IsDirty)
          return true;
        if (ColumnsModel4768.IsDirty)
          return true;
        if (ColumnsModel4771.IsDirty)
          return true;
        if (ColumnsModel4776.IsDirty)
          return true;
        return false;
      }
      set
      {
        base.IsDirty = value;
        if (!value)
        {
          LogonTypesModel.IsDirty = value;
          ColumnsModel4625.IsDirty = value;
          ColumnsModel4768.IsDirty = value;
          ColumnsModel4771.IsDirty = value;
          ColumnsModel4776.IsDirty = value;
        }
      }
    }

    public bool ShowCount
    {
      get
      {
        return showCount;
      }

      set
      {
        // Each flag setter marks the base dirty field only when the value actually changes, so
        // assigning the current value leaves the report clean.
        if (showCount != value)
        {
          showCount = value;
          isDirty = true;
        }
      }
    }

    public bool Logon4625
    {
      get
      {
        return logon4625;
      }

      set
      {
        if (logon4625 != value)
        {
          logon4625 = value;
          isDirty = true;
        }
      }
    }

    public bool Logon4768
    {
      get
      {
        return logon4768;
      }

      set
      {
        if (logon4768 != value)
        {
          logon4768 = value;
          isDirty = true;
        }
      }
    }

    public bool Logon4771
    {
      get
      {
        return logon4771;
      }

      set
      {
        if (logon4771 != value)
        {
          logon4771 = value;
          isDirty = true;
        }
      }
    }

    public bool Logon4776
    {
      get
      {
        return logon4776;
      }

      set
      {
        if (logon4776 != value)
        {
          logon4776 = value;
          isDirty = true;
        }
      }
    }

    public bool Summary
    {
      get
      {
        return summary;
      }
      set
      {
        if(summary != value)
        {
          summary = value;
          isDirty = true;
        }
      }
    }

    public override void SerializeIn(BinaryReader br)
    {
      // The base block comes first, and this block must be read in exactly the order SerializeOut
      // writes it.
      base.SerializeIn(br);
      int version = br.ReadByte();
      if (version < VERSION_0 || version > VERSION_2)
        throw new VersionException(this, version);
      // Six booleans follow in fixed order: count, the four entry flags, then summary.
      showCount = br.ReadBoolean();
      logon4625 = br.ReadBoolean();
      logon4768 = br.ReadBoolean();
      logon4771 = br.ReadBoolean();
      logon4776 = br.ReadBoolean();
      summary = br.ReadBoolean();
      LogonTypesModel = new LogonTypesModel(br);
      // Versions 1 and 2 carry the four column layouts. Version 0 has none, so default layouts are
      // built and each layout's count column is switched to match the stored showCount.
      if (version > VERSION_0)
      {
        ColumnsModel4625 = new ColumnsModel(br);
        ColumnsModel4768 = new ColumnsModel(br);
        ColumnsModel4771 = new ColumnsModel(br);
        ColumnsModel4776 = new ColumnsModel(br);
      }
      else
      {
        ColumnsModel = FailedLogonSummaryEntryViewModel.CreateColumnsModel();
        ColumnsModel4625 = SecurityEntry4625ViewModel.CreateColumnsModel();
        ColumnsModel4768 = SecurityEntry4768ViewModel.CreateColumnsModel();
        ColumnsModel4771 = SecurityEntry4771ViewModel.CreateColumnsModel();
        ColumnsModel4776 = SecurityEntry4776ViewModel.CreateColumnsModel();
        SetCountColumnEnabled(showCount, ColumnsModel);
        SetCountColumnEnabled(showCount, ColumnsModel4625);
        SetCountColumnEnabled(showCount, ColumnsModel4768);
        SetCountColumnEnabled(showCount, ColumnsModel4771);
        SetCountColumnEnabled(showCount, ColumnsModel4776);
      }
      // Before version 2, summary mode forces the 4625 and 4768 flags on. Example: a version-1
      // block with summary=true and both flags false loads with both flags true. These writes go
      // to the fields, so isDirty is not raised.
      if(version < VERSION_2)
      {
        if (Summary && !logon4625)
          logon4625 = true;
        if (Summary && !logon4768)
          logon4768 = true;
      }
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);
      // Always writes version 2 with all four layouts, so data saved here reloads through the
      // column-reading branch and skips the pre-2 fix-up.
      bw.Write(VERSION_2);
      bw.Write(showCount);
      bw.Write(logon4625);
      bw.Write(logon4768);
      bw.Write(logon4771);
      bw.Write(logon4776);
      bw.Write(summary);
      LogonTypesModel.SerializeOut(bw);
      ColumnsModel4625.SerializeOut(bw);
      ColumnsModel4768.SerializeOut(bw);
      ColumnsModel4771.SerializeOut(bw);
      ColumnsModel4776.SerializeOut(bw);
    }

    /// <summary>
    /// Compares every setting and nested model; the base comparison runs first.
    /// </summary>
    public override bool Equals(object obj)
    {
      FailedLogonsReportModel model = obj as FailedLogonsReportModel;
      if (null == model)
        return false;
      return
        base.Equals(obj) &&
        showCount == model.showCount &&
        logon4625 == model.logon4625 &&
        logon4768 == model.logon4768 &&
        logon4771 == model.logon4771 &&
        logon4776 == model.logon4776 &&
        summary == model.summary &&
        ColumnsModel4625.Equals(model.ColumnsModel4625) &&
        ColumnsModel4768.Equals(model.ColumnsModel4768) &&
        ColumnsModel4771.Equals(model.ColumnsModel4771) &&
        ColumnsModel4776.Equals(model.ColumnsModel4776) &&
        LogonTypesModel.Equals(model.LogonTypesModel);
    }

    /// <summary>
    /// Only the base hash is used, so the extra fields compared in Equals do not change it.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode(); 
    }
  }
}
