/*
 * Builds a key-to-column lookup of the default report columns for a log type, taking the column
 * set from the matching monitor model.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public static class ColumnsHelper
    {
        #region public implementation
        public static Dictionary<string, ColumnModel> GetDefaultColumns(LogTypes logtype)
        {
            var allColumns = new Dictionary<string, ColumnModel>();
            ColumnModel[] columnModels = null;

            // Log types with no case here leave columnModels null, so the method returns an empty
            // dictionary.
            switch (logtype)
            {
                case LogTypes.EventLog:
                    columnModels = EventLogMonitorItemModel.GetDefaultReportColumnModels();
                    break;

                case LogTypes.GraphAuditLog:
                    columnModels = GraphAuditLogMonitorBaseItemModel.GetDefaultReportColumnModels();
                    break;

                case LogTypes.Syslog:
                    columnModels = SyslogMonitorModel.GetDefaultReportColumnModels();
                    break;

                case LogTypes.TextLog:
                    columnModels = TextLogMonitorBaseItemModel.GetDefaultColumnModels();
                    break;
            }

            if (columnModels != null)
            {
                foreach (var model in columnModels)
                {
                    // When two default columns share a key, the first one is kept and later ones
                    // are skipped, so Add cannot throw on a duplicate.
                    if (!allColumns.ContainsKey(model.Key))
                    {
                        allColumns.Add(model.Key, model);
                    }
                }
            }

            return allColumns;
        }
        #endregion public implementation
    }
}
