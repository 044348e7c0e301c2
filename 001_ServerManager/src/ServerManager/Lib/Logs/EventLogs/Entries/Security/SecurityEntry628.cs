namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// User account password set (Windows 2000/2003).
	/// </summary>
	public class SecurityEntry628 : SecurityEntryAccountManagement2003
	{
		public const int EVENT_ID = 628;

		public SecurityEntry628(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
