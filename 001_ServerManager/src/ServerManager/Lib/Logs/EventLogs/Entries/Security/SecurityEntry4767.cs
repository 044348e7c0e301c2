namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// A user account was unlocked (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4767 : SecurityEntryAccountManagement2008
	{
		public const int EVENT_ID = 4767;

		public SecurityEntry4767(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
