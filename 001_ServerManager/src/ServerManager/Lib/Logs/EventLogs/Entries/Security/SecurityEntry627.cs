namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// Change password attempt (Windows 2000/2003).
	/// </summary>
	public class SecurityEntry627 : SecurityEntryAccountManagement2003
	{
		public const int EVENT_ID = 627;

		public SecurityEntry627(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
