/*
 * Persists digital signature expiration results to an Oracle history table and reads them back
 * from DataRows. The create and insert statements both come from resource templates. The insert is
 * produced once per collection item and carries that item's key and file name.
 */
using System.Data;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DigitalSignatureExpiration;

namespace ServerManager.Lib.History.Oracle
{
    public class DigitalSignatureExpirationHistoryOracle : BaseCollectionMonitorHistoryOracle, IHistory
    {
        public DigitalSignatureExpirationHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }


        protected override string GetCreateStatement()
        {
            return OracleResources.CREATE_TABLE_DIGITAL_SIGNATURE;
        }
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            var item = baseItem as DigitalSignatureExpirationResultItem;
            // Any item that is not a DigitalSignatureExpirationResultItem gets the base class's
            // insert text instead.
            if (item == null) return base.GetInsertStatement(baseItem);
            // The argument order must match the template's numbered placeholders. Key and file
            // name are each escaped with a 260 bound, and the message with 1024.
            return string.Format(
                OracleResources.INSERT_DIGITAL_SIGNATURE,
                table,
                OracleBase.FormatDateTime(item.StartTime),
                OracleBase.FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                EscapeString(item.FileName, 260));
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new DigitalSignatureExpirationResultItem(dr);
        }
    }
}
