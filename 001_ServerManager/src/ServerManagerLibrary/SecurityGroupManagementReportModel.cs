/*
 * Describes the security-group-management report, which has no settings of its own. It supplies
 * the report type, the resource names, the help topic and an 11-column layout covering a
 * description, the group name and domain, the member account name, and the caller account name and
 * domain. Rows are sorted by date newest first. Every constructor forwards to the base, and
 * serialization and dirty tracking are inherited unchanged.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.IO;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
  [Serializable]
  public class SecurityGroupManagementReportModel : BaseSecurityEventLogReportModel
  {
    public override ReportTypes Type { get { return ReportTypes.SecurityGroupManagement; } }

    public override string DefaultName { get { return Resources.REPORT_NAME_EVT_SECURITY_GROUP_MANAGEMENT; } }

    public override string Description { get { return Resources.REPORT_NAME_EVT_SECURITY_GROUP_MANAGEMENT_DESC; } }

    public override string HelpTopic { get { return "Report Security Group Management"; } }

    public SecurityGroupManagementReportModel() : base()
    {
    }

    public SecurityGroupManagementReportModel(ReportModel reportModel)
      : base(reportModel)
    {
    }

    public SecurityGroupManagementReportModel(ReportModel reportModel, BinaryReader br)
      : base(reportModel, br)
    {
    }

    public SecurityGroupManagementReportModel(ReportModel reportModel, SecurityGroupManagementReportModel model)
      : base(reportModel, model)
    {
    }

    protected override void InitializeColumnsModel()
    {
      // There is no count column here. The date column is given both the DATE and TIME field
      // names, and each column is created with the same trailing true argument.
      ColumnsModel.Columns = new ListModel<ColumnModel>
      {
        new ColumnModel(LogFldNames.LEVEL_IMAGE, null, DataTableDataTypes.IMAGE_ID, true),
        new ColumnModel(LogFldNames.LEVEL, DataTableDataTypes.STRING, true),
        new ColumnModel(LogFldNames.DATE, LogFldNames.TIME, DataTableDataTypes.DATETIME, true),
        new ColumnModel(LogFldNames.HOST, DataTableDataTypes.STRING, true),
        new ColumnModel(LogFldNames.EVENT, DataTableDataTypes.TOOLTIP, true),
        new ColumnModel(SecurityEvtFldNames.DESCRIPTION, DataTableDataTypes.STRING, true),
        new ColumnModel(SecurityEvtFldNames.EVT_GROUP_NAME, DataTableDataTypes.STRING, true),
        new ColumnModel(SecurityEvtFldNames.EVT_GROUP_DOMAIN, DataTableDataTypes.STRING, true),
        new ColumnModel(SecurityEvtFldNames.EVT_MEMBER_ACCOUNT_NAME, DataTableDataTypes.STRING, true),
        new ColumnModel(SecurityEvtFldNames.EVT_CALLER_ACCOUNT_NAME, DataTableDataTypes.STRING, true),
        new ColumnModel(SecurityEvtFldNames.EVT_CALLER_ACCOUNT_DOMAIN, DataTableDataTypes.STRING, true)
      };
      ColumnsModel.SortByColumn = LogFldNames.DATE;
      ColumnsModel.SortDirection = ListSortDirection.Descending;
    }

    public override string DisplayType { get { return DefaultName; } }

    /// <summary>
    /// The type is checked first, so a model of another class with equal base state still compares
    /// unequal.
    /// </summary>
    public override bool Equals(object obj)
    {
      SecurityGroupManagementReportModel model = obj as SecurityGroupManagementReportModel;
      if (null == model)
        return false;
      return
       base.Equals(obj);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
