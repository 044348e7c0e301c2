namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// A user account was disabled (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4725 : SecurityEntryAccountManagement2008
	{
		public const int EVENT_ID = 4725;

		public SecurityEntry4725(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
