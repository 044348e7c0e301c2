namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// Credential Manager credentials were backed up (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry5376 : SecurityEntryAccountManagement2008
	{
		public const int EVENT_ID = 5376;

		public SecurityEntry5376(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
