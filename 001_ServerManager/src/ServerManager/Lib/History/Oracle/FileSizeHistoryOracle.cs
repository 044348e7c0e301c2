/*
 * Records file size results in an Oracle history table and reads them back. Each collection item
 * becomes one INSERT, built from a resource template, that carries the file name and its size
 * alongside the common columns.
 */
using System.Data;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize;

namespace ServerManager.Lib.History.Oracle
{
    public class FileSizeHistoryOracle : BaseCollectionMonitorHistoryOracle, IHistory
    {
        public FileSizeHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }


        protected override string GetCreateStatement()
        {
            return OracleResources.CREATE_TABLE_FILE_SIZE;
        }
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            var item = baseItem as FileSizeResultItem;
            // Items of another type take the base class's insert path.
            if (item == null) return base.GetInsertStatement(baseItem);
            // Key and file name are each escaped with a 260 bound and the message with 1024; Size
            // is written in its default text form.
            return string.Format(
                OracleResources.INSERT_FILE_SIZE,
                table,
                OracleBase.FormatDateTime(item.StartTime),
                OracleBase.FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                EscapeString(item.FileName, 260),
                item.Size);
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new FileSizeResultItem(dr);
        }
    }
}
