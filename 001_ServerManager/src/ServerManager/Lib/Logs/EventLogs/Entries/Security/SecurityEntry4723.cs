namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// An attempt was made to change an account's password (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4723 : SecurityEntryAccountManagement2008
	{
		public const int EVENT_ID = 4723;

		public SecurityEntry4723(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
