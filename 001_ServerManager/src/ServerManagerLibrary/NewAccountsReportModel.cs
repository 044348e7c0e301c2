/*
 * Describes the new-accounts report, which has no settings of its own. It supplies the report
 * type, the resource names, the help topic and a nine-column layout of event fields plus
 * new-account and caller-account name and domain, sorted by date newest first. Every constructor
 * only forwards to the base, and serialization and dirty tracking are inherited unchanged.
 */
using System;
using System.ComponentModel;
using System.IO;
using XPlatformShared.Data;


namespace ServerManagerLibrary
{
  [Serializable]
  public class NewAccountsReportModel : BaseSecurityEventLogReportModel
  {
    public override ReportTypes Type { get { return ReportTypes.NewAccounts; } }

    public override string DefaultName { get { return Resources.REPORT_NAME_EVT_NEW_ACCOUNTS; } }

    public override string Description { get { return Resources.REPORT_NAME_EVT_NEW_ACCOUNTS_DESC; } }

    public override string HelpTopic { get { return "Report New Accounts"; } }

    public NewAccountsReportModel() : base()
    {
    }

    public NewAccountsReportModel(ReportModel reportModel)
      : base(reportModel)
    {
    }

    public NewAccountsReportModel(ReportModel reportModel, BinaryReader br)
      : base(reportModel, br)
    {
    }

    public NewAccountsReportModel(ReportModel reportModel, NewAccountsReportModel model)
      : base(reportModel, model)
    {
    }

    /// <summary>
    /// Unlike the logon-sessions and object-access layouts, this list has no count column. The date
    /// column is given both the DATE and TIME field names.
    /// </summary>
    protected override void InitializeColumnsModel()
    {
      ColumnsModel.Columns = new ListModel<ColumnModel>
      {
        new ColumnModel(LogFldNames.LEVEL_IMAGE, null, DataTableDataTypes.IMAGE_ID, true),
        new ColumnModel(LogFldNames.LEVEL, DataTableDataTypes.STRING, true),
        new ColumnModel(LogFldNames.DATE, LogFldNames.TIME, DataTableDataTypes.DATETIME, true),
        new ColumnModel(LogFldNames.HOST, DataTableDataTypes.STRING, true),
        new ColumnModel(LogFldNames.EVENT, DataTableDataTypes.TOOLTIP, true),
        new ColumnModel(SecurityEvtFldNames.EVT_NEW_ACCOUNT_NAME, DataTableDataTypes.STRING, true),
        new ColumnModel(SecurityEvtFldNames.EVT_NEW_ACCOUNT_DOMAIN, DataTableDataTypes.STRING, true),
        new ColumnModel(SecurityEvtFldNames.EVT_CALLER_ACCOUNT_NAME, DataTableDataTypes.STRING, true),
        new ColumnModel(SecurityEvtFldNames.EVT_CALLER_ACCOUNT_DOMAIN, DataTableDataTypes.STRING, true)
      };
      ColumnsModel.SortByColumn = LogFldNames.DATE;
      ColumnsModel.SortDirection = ListSortDirection.Descending;
    }

    public override string DisplayType { get { return DefaultName; } }

    /// <summary>
    /// An object of any other class is unequal even when its base state matches, because the type
    /// is checked before the base comparison.
    /// </summary>
    public override bool Equals(object obj)
    {
      NewAccountsReportModel model = obj as NewAccountsReportModel;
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
