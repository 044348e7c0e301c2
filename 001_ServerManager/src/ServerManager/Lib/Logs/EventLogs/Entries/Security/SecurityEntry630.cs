namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// User account deleted (Windows 2000/2003).
	/// </summary>
	public class SecurityEntry630 : SecurityEntryAccountManagement2003
	{
		public const int EVENT_ID = 630;

		public SecurityEntry630(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
