/*
 * Stores account lockout results in the SQL Server history. Lockout items become rows that carry a
 * locked flag and a lockout time. Any other item falls back to the plain collection layout, and
 * rows read back become lockout items. The base class runs inserts, table recreation and queries;
 * this class only supplies the create template, the insert text and the row reader.
 */
using System.Data;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.AccountLockout;

namespace ServerManager.Lib.History.SqlServer
{
	public class AccountLockoutHistorySqlServer : BaseCollectionMonitorHistorySqlServer
	{
        #region Constructors

        public AccountLockoutHistorySqlServer(SqlServerDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
		{
        }

        #endregion

        #region Overrides

        protected override string GetCreateStatement()
        {
            return SqlServerResources.CREATE_TABLE_ACCOUNT_LOCKOUT;
        }

        protected override string GetInsertStatement(BaseCollectionMonitorResultItem baseItem)
        {
            AccountLockoutResultItem item = baseItem as AccountLockoutResultItem;
            // An item of another type is still stored, through the plain collection insert, but
            // without the lockout columns.
            if (item == null) return base.GetInsertStatement(baseItem);

            // The argument order fixes the template placeholders: {0} table through {5} key, then
            // {6} the lock flag as 1 or 0 and {7} the lockout time.
            return string.Format(SqlServerResources.INSERT_ACCOUNT_LOCKOUT
                , table
                , FormatDateTime(item.StartTime)
                , FormatDateTime(item.EndTime)
                , (byte)item.MonitorState
                , EscapeString(item.SaveMessage, 1024)
                , EscapeString(item.Key, 260)
                , item.IsLocked ? 1 : 0
                , FormatDateTimeEx(item.LockoutTime, true)
                );
        }

        protected override BaseResult ReadResult(DataRow dr)
        {
            return new AccountLockoutResultItem(dr);
        }

        #endregion
    }
}
