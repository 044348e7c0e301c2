namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// A user account was deleted (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4726 : SecurityEntryAccountManagement2008
	{
		public const int EVENT_ID = 4726;

		public SecurityEntry4726(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
