/*
 * Holds the settings of the logon-sessions report: a latest-only flag, a logon-type filter, and an
 * optional duration filter made of a period and its units. It also defines a fixed column layout
 * that covers logon time, logoff time and duration. SerializeOut writes a version-1 block after
 * the base data. SerializeIn also accepts version 0, which lacks the duration fields and takes the
 * defaults instead. IsDirty combines the base flag with the logon-type model's flag.
 */
using System;
using System.ComponentModel;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
  [Serializable]
  public class LogonSessionsReportModel : BaseSecurityEventLogReportModel
  {
    const byte VERSION_0 = 0;
    const byte VERSION_1 = 1;
    /// <summary>
    /// Default duration filter of 1 second, used by the ReportModel constructor and when reading
    /// version-0 data.
    /// </summary>
    const UInt16 DEFAULT_DURATION_FILTER_PERIOD = 1;
    const ThrottlePeriodTypes DEFAULT_DURATION_FILTER_PERIOD_UNITS = ThrottlePeriodTypes.Seconds;

    bool onlyShowLatest;
    bool durationFilterEnabled;
    UInt16 durationFilterPeriod;
    ThrottlePeriodTypes durationFilterPeriodUnits;

    public override ReportTypes Type { get { return ReportTypes.LogonSessions; } }

    public override string DefaultName { get { return Resources.REPORT_NAME_EVT_LOGON_SESSIONS; } }

    public override string Description { get { return Resources.REPORT_NAME_EVT_LOGON_SESSIONS_DESC; } }

    public override string HelpTopic { get { return "Report Logon Sessions"; } }

    public LogonTypesModel LogonTypesModel { get; private set; }

    public LogonSessionsReportModel() : base()
    {
    }

    /// <summary>
    /// durationFilterEnabled is not assigned here, so a new report starts with the duration filter
    /// off (the bool default) but with a period of 1 second ready.
    /// </summary>
    public LogonSessionsReportModel(ReportModel reportModel)
      : base(reportModel)
    {
      onlyShowLatest = true;
      durationFilterPeriod = DEFAULT_DURATION_FILTER_PERIOD;
      durationFilterPeriodUnits = DEFAULT_DURATION_FILTER_PERIOD_UNITS;
      LogonTypesModel = new LogonTypesModel();
    }

    public LogonSessionsReportModel(ReportModel reportModel, BinaryReader br)
      : base(reportModel, br)
    {
    }

    public LogonSessionsReportModel(ReportModel reportModel, LogonSessionsReportModel model)
      : base(reportModel, model)
    {
    }

    /// <summary>
    /// Replaces the inherited column list with 15 columns, from the count column through to
    /// duration. The date column is given both the DATE and TIME field names.
    /// </summary>
    protected override void InitializeColumnsModel()
    {
      ColumnsModel.Columns = new ListModel<ColumnModel>
      {
        new ColumnModel(SecurityEvtFldNames.COUNT, DataTableDataTypes.UINT32, true),
        new ColumnModel(LogFldNames.LEVEL_IMAGE, null, DataTableDataTypes.IMAGE_ID, true),
        new ColumnModel(LogFldNames.LEVEL, DataTableDataTypes.STRING, true),
        new ColumnModel(LogFldNames.DATE, LogFldNames.TIME, DataTableDataTypes.DATETIME, true),
        new ColumnModel(LogFldNames.HOST, DataTableDataTypes.STRING, true),
        new ColumnModel(LogFldNames.EVENT, DataTableDataTypes.TOOLTIP, true),
        new ColumnModel(LogFldNames.USER, DataTableDataTypes.STRING, true),
        new ColumnModel(LogFldNames.DOMAIN, DataTableDataTypes.STRING, true),
        new ColumnModel(LogFldNames.LOGON_TYPE, DataTableDataTypes.STRING, true),
        new ColumnModel(LogFldNames.WORKSTATION_NAME, DataTableDataTypes.STRING, true),
        new ColumnModel(LogFldNames.CLIENT_IP, DataTableDataTypes.STRING, true),
        new ColumnModel(LogFldNames.PROCESS, DataTableDataTypes.STRING, true),
        new ColumnModel(LogFldNames.LOGGED_IN_AT, DataTableDataTypes.DATETIME, true),
        new ColumnModel(LogFldNames.LOGGED_OFF_AT, DataTableDataTypes.DATETIME, true),
        new ColumnModel(LogFldNames.DURATION, DataTableDataTypes.TIMESPAN_HMS, true)
      };
      // Rows are sorted by date, newest first.
      ColumnsModel.SortByColumn = LogFldNames.DATE;
      ColumnsModel.SortDirection = ListSortDirection.Descending;
    }

    public override void Copy(BaseModel baseModel)
    {
      base.Copy(baseModel);
      // Any non-null BaseSecurityEventLogReportModel is cast directly, so the source must be a
      // LogonSessionsReportModel, or the cast throws InvalidCastException.
      BaseSecurityEventLogReportModel baseSecurityEventLogReportModel = baseModel as BaseSecurityEventLogReportModel;
      if (null != baseSecurityEventLogReportModel)
      {
        LogonSessionsReportModel model = (LogonSessionsReportModel) baseSecurityEventLogReportModel;
        onlyShowLatest = model.onlyShowLatest;
        // A new LogonTypesModel is built from the source's model, so this report does not hold the
        // same instance as the source.
        LogonTypesModel = new LogonTypesModel(model.LogonTypesModel);
        durationFilterEnabled = model.durationFilterEnabled;
        durationFilterPeriod = model.durationFilterPeriod;
        durationFilterPeriodUnits = model.durationFilterPeriodUnits;
      }
    }

    public override string DisplayType { get { return DefaultName; } }

    /// <summary>
    /// The report is dirty if the base or the logon-type model is. Clearing the flag also clears
    /// the logon-type model; setting it true touches only the base.
    /// </summary>
    public override bool IsDirty
    {
      get
      {
        if (base.IsDirty)
          return true;
        if (LogonTypesModel.IsDirty)
          return true;
        return false;
      }
      set
      {
        base.IsDirty = value;
        if (!value)
          LogonTypesModel.IsDirty = value;
      }
    }

    public bool OnlyShowLatest
    {
      get
      {
        return onlyShowLatest;
      }

      set
      {
        if (onlyShowLatest != value)
        {
          onlyShowLatest = value;
          isDirty = true;
        }
      }
    }

    public bool DurationFilterEnabled
    {
      get
      {
        return durationFilterEnabled;
      }

      set
      {
        if (durationFilterEnabled != value)
        {
          durationFilterEnabled = value;
          isDirty = true;
        }
      }
    }

    /// <summary>
    /// UInt16, so the period ranges from 0 to 65535 in the chosen units.
    /// </summary>
    public UInt16 DurationFilterPeriod
    {
      get
      {
        return durationFilterPeriod;
      }

      set
      {
        if (durationFilterPeriod != value)
        {
          durationFilterPeriod = value;
          isDirty = true;
        }
      }
    }

    public ThrottlePeriodTypes DurationFilterPeriodUnits
    {
      get
      {
        return durationFilterPeriodUnits;
      }

      set
      {
        if (durationFilterPeriodUnits != value)
        {
          durationFilterPeriodUnits = value;
          isDirty = true;
        }
      }
    }

    public override void SerializeIn(BinaryReader br)
    {
      // Reads the base block first, then the version byte, the latest-only flag and the logon-type
      // block, in the same order SerializeOut writes them.
      base.SerializeIn(br);
      int version = br.ReadByte();
      if (version < VERSION_0 || version > VERSION_1)
        throw new VersionException(this, version);
      onlyShowLatest = br.ReadBoolean();
      LogonTypesModel = new LogonTypesModel(br);
      // Version 1 adds the enable flag, a UInt16 period and the units as a single byte. Version 0
      // falls back to the 1-second default.
      if(version > VERSION_0)
      {
        durationFilterEnabled = br.ReadBoolean();
        durationFilterPeriod = br.ReadUInt16();
        durationFilterPeriodUnits = (ThrottlePeriodTypes)br.ReadByte();
      }
      else
      {
        durationFilterPeriod = DEFAULT_DURATION_FILTER_PERIOD;
        durationFilterPeriodUnits = DEFAULT_DURATION_FILTER_PERIOD_UNITS;
      }
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);
      // Always writes version 1 with the duration fields.
      bw.Write(VERSION_1);
      bw.Write(onlyShowLatest);
      LogonTypesModel.SerializeOut(bw);
      bw.Write(durationFilterEnabled);
      bw.Write(durationFilterPeriod);
      // The units are written as one byte to match the ReadByte that SerializeIn uses.
      bw.Write((byte)durationFilterPeriodUnits);
    }

    /// <summary>
    /// Compares every setting, including the logon-type model and all three duration-filter fields.
    /// </summary>
    public override bool Equals(object obj)
    {
      LogonSessionsReportModel model = obj as LogonSessionsReportModel;
      if (null == model)
        return false;
      return 
        base.Equals(obj) &&
        onlyShowLatest == model.onlyShowLatest &&
        LogonTypesModel.Equals(model.LogonTypesModel) &&
        durationFilterEnabled == model.durationFilterEnabled &&
        durationFilterPeriod == model.durationFilterPeriod &&
        durationFilterPeriodUnits == model.durationFilterPeriodUnits;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode(); 
    }
  }
}
