namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// User account changed (Windows 2000/2003).
	/// </summary>
	public class SecurityEntry642 : SecurityEntryAccountManagement2003
	{
		public const int EVENT_ID = 642;

		public SecurityEntry642(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
