namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// User account disabled (Windows 2000/2003).
	/// </summary>
	public class SecurityEntry629 : SecurityEntryAccountManagement2003
	{
		public const int EVENT_ID = 629;

		public SecurityEntry629(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
