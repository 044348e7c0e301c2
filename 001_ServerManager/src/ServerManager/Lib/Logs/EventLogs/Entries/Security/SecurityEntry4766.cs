namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// An attempt to add SID History to an account failed (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4766 : SecurityEntryAccountManagement2008
	{
		public const int EVENT_ID = 4766;

		public SecurityEntry4766(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
