/*
 * Keeps digital signature expiration history in SQL Server. Its items are written with an extra
 * file name column into a dedicated table, and rows are read back as signature expiration items.
 * Writes, table recreation on error 208 and the queries all come from the collection base class.
 */
using System.Data;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DigitalSignatureExpiration;

namespace ServerManager.Lib.History.SqlServer
{
	public class DigitalSignatureExpirationHistorySqlServer : BaseCollectionMonitorHistorySqlServer
	{
        #region Constructors

        public DigitalSignatureExpirationHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
		{
        }

        #endregion

        #region Overrides

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_DIGITAL_SIGNATURE;
        }

        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            DigitalSignatureExpirationResultItem item = baseItem as DigitalSignatureExpirationResultItem;
            // An item of a different type still gets stored, through the base collection insert,
            // without a file name.
            if (item == null) return base.GetInsertStatement(baseItem);

            // Placeholders {0} to {5} follow the base layout, and {6} is the file name, escaped
            // with the same 260 limit as the key.
            return string.Format(SqlServerResources.INSERT_DIGITAL_SIGNATURE
                , table
                , FormatDateTime(item.StartTime)
                , FormatDateTime(item.EndTime)
                , (byte)item.MonitorState
                , EscapeString(item.SaveMessage, 1024)
                , EscapeString(item.Key, 260)
                , EscapeString(item.FileName, 260)
                );
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new DigitalSignatureExpirationResultItem(dr);
        }

        #endregion
    }
}
