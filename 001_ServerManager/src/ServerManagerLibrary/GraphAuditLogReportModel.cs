/*
 * Report settings for a Graph audit log report, whose column layout lives in the inherited
 * ColumnsModel. A new report gets a 26-column default list sorted by DATE descending, while the
 * stream and copy constructors take the layout from the base. Three public methods build fresh
 * keyed dictionaries of the columns that suit audit, sign-in and identity-risk entries; together
 * they cover the same 26 columns, with the time column keyed TIME instead of DATE. Persistence and
 * dirty tracking are not overridden here, so the base handles them, and reading Logs throws.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;
using static XPlatformShared.Data.DataTableDataTypes;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class GraphAuditLogReportModel : BaseStandardLogReportModel
    {
        public override ReportTypes Type { get { return ReportTypes.GraphAuditLog; } }
        public override string DefaultName { get { return Resources.REPORT_NAME_GRAPH_AUDIT_LOG; } }
        public override string Description { get { return Resources.REPORT_NAME_GRAPH_AUDIT_LOG_DESC; } }
        public override string HelpTopic { get { return "Report Graph Audit Log"; } }

        #region Constructors

        /// <summary>
        /// Leaves the column layout as the base sets it up; SetDefaultValues is not called.
        /// </summary>
        public GraphAuditLogReportModel()
        {
        }   // special signature only used by list models

        /// <summary>
        /// New report: starts from the full default column list.
        /// </summary>
        public GraphAuditLogReportModel(ReportModel reportModel)
            : base(reportModel)
        {
            SetDefaultValues();
        }

        /// <summary>
        /// Columns come from the stream through the base, and no defaults are applied afterwards.
        /// </summary>
        public GraphAuditLogReportModel(ReportModel parent, BinaryReader br)
            : base(parent, br)
        {
        }

        public GraphAuditLogReportModel(ReportModel parent, BaseLogReportModel model)
            : base(parent, model)
        {
        }

        #endregion
        /// <summary>
        /// Replaces the whole column list with all 26 columns that the three dictionaries below
        /// cover, sorted newest first by DATE; no grouping column is set here.
        /// </summary>
        private void SetDefaultValues()
        {
            ColumnsModel.Columns = new ListModel<ColumnModel>
            {
                new ColumnModel("COUNT", Integer, false),
                new ColumnModel("LEVEL_IMAGE", (string)null, Image, true),
                new ColumnModel("STATUS", String, true),
                new ColumnModel("DATE", "TIME", EventTimeDay, true),
                new ColumnModel("LOG", String, true),
                new ColumnModel("ACTIVITY", String, true), 
                new ColumnModel("USER", String, true), 
                new ColumnModel("IP", String, true), 
                new ColumnModel("LOCATION", String, true), 
                new ColumnModel("SERVICE", String, true), 
                new ColumnModel("CATEGORY", String, true), 
                new ColumnModel("TARGET", String, true), 
                new ColumnModel("INITIATED_BY", String, true), 
                new ColumnModel("ERROR_CODE", Short, true),
                new ColumnModel("FAILURE_REASON", String, true) {MaxLength = 128},
                new ColumnModel("APPLICATION", String, true),
                new ColumnModel("DETECTION_TYPE", String, true),
                new ColumnModel("RISK_DETAIL",String, true),
                new ColumnModel("RISK_STATE", String, true),
                new ColumnModel("RISK_TYPE", String, true),
                new ColumnModel("SOURCE", String, true),
                new ColumnModel("TOKEN_ISSUER_TYPE", String, true),
                new ColumnModel("ADDITIONAL_INFO", String, true),
                new ColumnModel("CORRELATION_ID", String, true), 
                new ColumnModel("FLAG", Flag, true), 
                new ColumnModel("MESSAGE", String, true)
            };
            // FAILURE_REASON gets MaxLength 128 here and in DefaultSignInsColumns, so the two
            // settings should be changed together.
            ColumnsModel.SortByColumn = "DATE";
            ColumnsModel.SortDirection = ListSortDirection.Descending;
        }
        /// <summary>
        /// Builds a new dictionary of 13 new ColumnModel objects on every call, keyed by column
        /// key, so changes to the result do not reach the report's own columns. The time column is
        /// keyed TIME here, whereas SetDefaultValues keys it DATE and passes TIME as its second
        /// argument.
        /// </summary>
        public Dictionary<string, ColumnModel> DefaultAuditColumns()
        {
            // A repeated key in this initializer would throw ArgumentException when the method
            // runs, because Dictionary.Add rejects duplicates.
            var dict = new Dictionary<string, ColumnModel>{
                { "COUNT", new ColumnModel("COUNT", Integer, false) },
                { "LEVEL_IMAGE", new ColumnModel("LEVEL_IMAGE", (string)null, Image, true) },
                { "STATUS", new ColumnModel("STATUS", String, true) },
                { "TIME", new ColumnModel("TIME", EventTimeDay, true) },
                { "LOG", new ColumnModel("LOG", String, true) },
                { "SERVICE", new ColumnModel("SERVICE", String, true) },
                { "CATEGORY", new ColumnModel("CATEGORY", String, true) },
                { "ACTIVITY", new ColumnModel("ACTIVITY", String, true) },
                { "TARGET", new ColumnModel("TARGET", String, true) },
                { "INITIATED_BY", new ColumnModel("INITIATED_BY", String, true) },
                { "CORRELATION_ID", new ColumnModel("CORRELATION_ID", String, true) },
                { "FLAG", new ColumnModel("FLAG", Flag, true) },
                { "MESSAGE", new ColumnModel("MESSAGE", String, true) }
            };
            return dict;
        }
        /// <summary>
        /// Sign-in columns: 14 entries, adding USER, ERROR_CODE, FAILURE_REASON, APPLICATION, IP
        /// and LOCATION to the eight columns that all three sets share (COUNT, LEVEL_IMAGE, STATUS,
        /// TIME, LOG, CORRELATION_ID, FLAG, MESSAGE).
        /// </summary>
        public Dictionary<string, ColumnModel> DefaultSignInsColumns()
        {
            var dict = new Dictionary<string, ColumnModel>{
                { "COUNT", new ColumnModel("COUNT", Integer, false) },
                { "LEVEL_IMAGE", new ColumnModel("LEVEL_IMAGE", (string)null, Image, true) },
                { "STATUS", new ColumnModel("STATUS", String, true) },
                { "TIME", new ColumnModel("TIME", EventTimeDay, true) },
                { "LOG", new ColumnModel("LOG", String, true) },
                { "USER", new ColumnModel("USER", String, true) },
                { "ERROR_CODE", new ColumnModel("ERROR_CODE", Short, true) },
                { "FAILURE_REASON", new ColumnModel("FAILURE_REASON", String, true) {MaxLength = 128} },
                { "APPLICATION", new ColumnModel("APPLICATION", String, true) },
                { "IP", new ColumnModel("IP", String, true) },
                { "LOCATION", new ColumnModel("LOCATION", String, true) },
                { "CORRELATION_ID", new ColumnModel("CORRELATION_ID", String, true) },
                { "FLAG", new ColumnModel("FLAG", Flag, true) },
                { "MESSAGE", new ColumnModel("MESSAGE", String, true) }
            };
            return dict;
        }
        /// <summary>
        /// Identity-risk columns: 19 entries, the widest set, adding user, source, address,
        /// location, detection, risk and token issuer fields to the eight shared columns.
        /// </summary>
        public Dictionary<string, ColumnModel> DefaultIdentityRisksColumns()
        {
            var dict = new Dictionary<string, ColumnModel>{
                { "COUNT", new ColumnModel("COUNT", Integer, false) },
                { "LEVEL_IMAGE", new ColumnModel("LEVEL_IMAGE", (string)null, Image, true) },
                { "STATUS", new ColumnModel("STATUS", String, true) },
                { "TIME", new ColumnModel("TIME", EventTimeDay, true) },
                { "LOG", new ColumnModel("LOG", String, true) },
                { "USER", new ColumnModel("USER", String, true) },
                { "SOURCE", new ColumnModel("SOURCE", String, true) },
                { "IP", new ColumnModel("IP", String, true) },
                { "LOCATION", new ColumnModel("LOCATION", String, true) },
                { "DETECTION_TYPE", new ColumnModel("DETECTION_TYPE", String, true) },
                { "RISK_TYPE", new ColumnModel("RISK_TYPE", String, true) },
                { "RISK_STATE", new ColumnModel("RISK_STATE", String, true) },
                { "ACTIVITY",new ColumnModel("ACTIVITY", String, true) },
                { "RISK_DETAIL", new ColumnModel("RISK_DETAIL", String, true) },
                { "TOKEN_ISSUER_TYPE", new ColumnModel("TOKEN_ISSUER_TYPE", String, true) },
                { "ADDITIONAL_INFO", new ColumnModel("ADDITIONAL_INFO", String, true) },
                { "CORRELATION_ID", new ColumnModel("CORRELATION_ID", String, true) },
                { "FLAG", new ColumnModel("FLAG", Flag, true) },
                { "MESSAGE", new ColumnModel("MESSAGE", String, true) }
            };
            return dict;
        }
        public override string DisplayType { get { return DefaultName; } }

        /// <summary>
        /// Reading Logs always throws NotSupportedException, so code that reads it from any
        /// BaseStandardLogReportModel has to exclude this type.
        /// </summary>
        public override string Logs
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public override bool Equals(object obj)
        {
            // Adds no fields of its own, so equality is the type check plus the base comparison.
            return (obj is GraphAuditLogReportModel) && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Hashes base state only, matching an Equals that compares nothing beyond the base.
            return base.GetHashCode();
        }
    }
}
