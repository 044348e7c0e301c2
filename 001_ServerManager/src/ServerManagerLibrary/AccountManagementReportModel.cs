/*
 * Defines the account management report over the security event log. It inherits all filter and
 * evtx-file handling from BaseSecurityEventLogReportModel and adds only its identity strings, its
 * default column layout and a type check in equality. When the model is read from a stream, the
 * base constructor fills in defaults only for an empty column list. This class also replaces a
 * stored layout that lacks the DESCRIPTION column with its own default set.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class AccountManagementReportModel : BaseSecurityEventLogReportModel
    {
        public override ReportTypes Type => ReportTypes.AccountManagement;

        public override string DefaultName => Resources.REPORT_NAME_EVT_ACCOUNT_MANAGEMENT;

        public override string Description => Resources.REPORT_NAME_EVT_ACCOUNT_MANAGEMENT_DESC;

        public override string HelpTopic => "Report Account Management";



        public AccountManagementReportModel() { }

        public AccountManagementReportModel(ReportModel reportModel) : base(reportModel)
        {
        }

        public AccountManagementReportModel(ReportModel reportModel, BinaryReader br) : base(reportModel, br)
        {
            // A stored column list can be non-empty yet lack DESCRIPTION, and the base constructor
            // keeps such a list. This check replaces it with the full default layout, which also
            // resets the stored sort settings.
            if (ColumnsModel.GetFromKey("DESCRIPTION") == null)
            {
                InitializeColumnsModel();
            }
        }

        public AccountManagementReportModel(ReportModel reportModel, AccountManagementReportModel model) : base(reportModel, model)
        {
        }

        protected override void InitializeColumnsModel()
        {
            // The base constructors call this as a virtual call, so it runs before this class's
            // constructor body. It replaces the whole column list rather than appending to it.
            ColumnsModel.Columns = new ListModel<ColumnModel>(new ColumnModel[]
            {
                new ColumnModel("LEVEL_IMAGE", null, XPlatformShared.Data.DataTableDataTypes.IMAGE),
                new ColumnModel("LEVEL", XPlatformShared.Data.DataTableDataTypes.STRING),
                new ColumnModel("DATE", "TIME", XPlatformShared.Data.DataTableDataTypes.DATETIME),
                new ColumnModel("HOST", XPlatformShared.Data.DataTableDataTypes.STRING),
                new ColumnModel("EVENT", XPlatformShared.Data.DataTableDataTypes.HYPERLINK),
                new ColumnModel("DESCRIPTION"),
                new ColumnModel("EVT_ACCOUNT_NAME"),
                new ColumnModel("EVT_ACCOUNT_DOMAIN"),
                new ColumnModel("EVT_CALLER_ACCOUNT_NAME"),
                new ColumnModel("EVT_CALLER_ACCOUNT_DOMAIN"),
                new ColumnModel("EVT_CALLER_HOST"),
            });
            // Newest events come first by default.
            ColumnsModel.SortByColumn = "DATE";
            ColumnsModel.SortDirection = ListSortDirection.Descending;
        }

        public override string DisplayType => DefaultName;

        public override bool Equals(object obj)
        {
            // The type test stops a different report type with equal base settings from comparing
            // equal.
            return obj is AccountManagementReportModel && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
