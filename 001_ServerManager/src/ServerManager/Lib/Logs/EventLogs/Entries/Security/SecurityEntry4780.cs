namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// The ACL was set on accounts which are members of administrators groups (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4780 : SecurityEntryAccountManagement2008
	{
		public const int EVENT_ID = 4780;

		public SecurityEntry4780(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
