/*
 * Stores account lockout results in an Oracle history table and reads them back.
 * GetCreateStatement supplies the table's DDL from a resource. GetInsertStatement turns one
 * collection item into an INSERT by filling a resource template, and ReadResult rebuilds an item
 * from a fetched DataRow.
 */
using System.Data;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.AccountLockout;

namespace ServerManager.Lib.History.Oracle
{
    public class AccountLockoutHistoryOracle : BaseCollectionMonitorHistoryOracle, IHistory
    {
        public AccountLockoutHistoryOracle(OracleDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {
        }


        protected override string GetCreateStatement()
        {
            return OracleResources.CREATE_TABLE_ACCOUNT_LOCKOUT;
        }
        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            var item = baseItem as AccountLockoutResultItem;
            // Items of any other type fall back to the base class's insert text.
            if (item == null) return base.GetInsertStatement(baseItem);
            // Arguments fill the template's placeholders by position, with table as {0};
            // MonitorState is written as a byte code and the lock flag as 1 or 0.
            return string.Format(
                OracleResources.INSERT_ACCOUNT_LOCKOUT,
                table,
                OracleBase.FormatDateTime(item.StartTime),
                OracleBase.FormatDateTime(item.EndTime),
                (byte)item.MonitorState,
                EscapeString(item.SaveMessage, 1024),
                EscapeString(item.Key, 260),
                item.IsLocked ? 1 : 0,
                OracleBase.FormatDateTimeEx(item.LockoutTime, true));
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new AccountLockoutResultItem(dr);
        }
    }
}
