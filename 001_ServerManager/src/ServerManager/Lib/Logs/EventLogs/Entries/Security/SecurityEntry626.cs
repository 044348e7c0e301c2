namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// User account enabled (Windows 2000/2003).
	/// </summary>
	public class SecurityEntry626 : SecurityEntryAccountManagement2003
	{
		public const int EVENT_ID = 626;

		public SecurityEntry626(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
