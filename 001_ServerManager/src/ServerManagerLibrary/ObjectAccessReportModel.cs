/*
 * Holds the settings of the object-access report: its own count toggle and a 12-column layout
 * sorted by date newest first. SerializeOut writes only a version-2 block. SerializeIn also reads
 * the older versions 0 and 1, turning a stored group-by code into the layout's GroupByColumn.
 * Version 0 additionally carries one id, which is added to FilterIds.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
  [Serializable]
  public class ObjectAccessReportModel : BaseSecurityEventLogReportModel
  {
    const byte VERSION_0 = 0;
    const byte VERSION_2 = 2;

    /// <summary>
    /// Used in this class only to decode the group-by byte found in blocks older than version 2;
    /// the values number from None = 0 to AccessMask = 4.
    /// </summary>
    public enum GroupBy
    {
      None,
      UserName,
      Object,
      Process,
      AccessMask
    }

    bool showCount;

    public override ReportTypes Type { get { return ReportTypes.ObjectAccess; } }

    public override string DefaultName { get { return Resources.REPORT_NAME_EVT_OBJECT_ACCESS; } }

    public override string Description { get { return Resources.REPORT_NAME_EVT_OBJECT_ACCESS_DESC; } }

    public override string HelpTopic { get { return "Report Object Access"; } }

    public ObjectAccessReportModel() : base()
    {
    }

    public ObjectAccessReportModel(ReportModel reportModel)
      : base(reportModel)
    {
      // Only the count toggle is set here; the columns come from the inherited setup.
      showCount = true;
    }

    public ObjectAccessReportModel(ReportModel reportModel, BinaryReader br)
      : base(reportModel, br)
    {
    }

    public ObjectAccessReportModel(ReportModel reportModel, ObjectAccessReportModel model)
      : base(reportModel, model)
    {
    }

    public override void Copy(BaseModel baseModel)
    {
      base.Copy(baseModel);
      // Unlike the sibling reports, the source is checked against this exact type, so any other
      // model copies only its base state.
      ObjectAccessReportModel model = baseModel as ObjectAccessReportModel;
      if (null != model)
      {
        showCount = model.showCount;
      }
    }

    protected override void InitializeColumnsModel()
    {
      // The last column is named by a literal string rather than a field-name constant.
      ColumnsModel.Columns = new ListModel<ColumnModel>
      {
        new ColumnModel(SecurityEvtFldNames.COUNT, DataTableDataTypes.UINT32, true),
        new ColumnModel(LogFldNames.LEVEL_IMAGE, null, DataTableDataTypes.IMAGE_ID, true),
        new ColumnModel(LogFldNames.LEVEL, DataTableDataTypes.STRING, true),
        new ColumnModel(LogFldNames.DATE, LogFldNames.TIME, DataTableDataTypes.DATETIME, true),
        new ColumnModel(LogFldNames.HOST, DataTableDataTypes.STRING, true),
        new ColumnModel(LogFldNames.EVENT, DataTableDataTypes.TOOLTIP, true),
        new ColumnModel(SecurityEvtFldNames.DESCRIPTION, DataTableDataTypes.STRING, true),
        new ColumnModel(SecurityEvtFldNames.EVT_ACCOUNT_NAME, DataTableDataTypes.STRING, true),
        new ColumnModel(SecurityEvtFldNames.EVT_ACCOUNT_DOMAIN, DataTableDataTypes.STRING, true),
        new ColumnModel(SecurityEvtFldNames.EVT_OBJECT, DataTableDataTypes.STRING, true),
        new ColumnModel(SecurityEvtFldNames.EVT_PROCESS, DataTableDataTypes.STRING, true),
        new ColumnModel("EVT_ACCESSES", DataTableDataTypes.STRING, true)
      };
      ColumnsModel.SortByColumn = LogFldNames.DATE;
      ColumnsModel.SortDirection = ListSortDirection.Descending;
    }

    public override string DisplayType { get { return DefaultName; } }

    public bool ShowCount { get { return showCount; } set { if (showCount != value) { showCount = value; isDirty = true; } } }

    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);
      // Version is checked after the base block; values above 2 throw VersionException.
      int version = br.ReadByte();
      if (version < VERSION_0 || version > VERSION_2)
        throw new VersionException(this, version);
      showCount = br.ReadBoolean();
      // Blocks older than version 2 store a group-by byte. The default layout is rebuilt first so
      // that the grouping applies to fresh columns. Example: byte 4 decodes to AccessMask and
      // groups by ACCESS_MASK, while None or any unlisted value leaves the default grouping.
      if(version < VERSION_2)
      {
        InitializeColumnsModel();
        switch((GroupBy)br.ReadByte())
        {
          case GroupBy.AccessMask:
            ColumnsModel.GroupByColumn = SecurityEvtFldNames.ACCESS_MASK;
            break;
          case GroupBy.Object:
            ColumnsModel.GroupByColumn = "OBJECT";
            break;
          case GroupBy.Process:
            ColumnsModel.GroupByColumn = LogFldNames.PROCESS;
            break;
          case GroupBy.UserName:
            ColumnsModel.GroupByColumn = "USERNAME";
            break;
        }
      }
      // Only version 0 ends with a UInt32 id, which is moved into FilterIds.
      if (version == VERSION_0)
      {
        uint id0 = br.ReadUInt32();
        FilterIds.AddId(id0);
      }
    }

    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);
      // Writes only version 2 and the count flag, so the group-by byte and the trailing id are
      // never written again.
      bw.Write(VERSION_2);
      bw.Write(showCount);
    }

    public override bool Equals(object obj)
    {
      ObjectAccessReportModel model = obj as ObjectAccessReportModel;
      if (null == model)
        return false;
      // Only the count flag is compared beyond the base state.
      return base.Equals(obj) && showCount == model.showCount;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
