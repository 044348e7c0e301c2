namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// A user account was changed (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4738 : SecurityEntryAccountManagement2008
	{
		public const int EVENT_ID = 4738;

		public SecurityEntry4738(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
