namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// Credential Manager credentials were restored from a backup (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry5377 : SecurityEntryAccountManagement2008
	{
		public const int EVENT_ID = 5377;

		public SecurityEntry5377(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
