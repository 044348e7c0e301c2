namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// SID History was added to an account (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4765 : SecurityEntryAccountManagement2008
	{
		public const int EVENT_ID = 4765;

		public SecurityEntry4765(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
