namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// A user account was enabled (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4722 : SecurityEntryAccountManagement2008
	{
		public const int EVENT_ID = 4722;

		public SecurityEntry4722(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
