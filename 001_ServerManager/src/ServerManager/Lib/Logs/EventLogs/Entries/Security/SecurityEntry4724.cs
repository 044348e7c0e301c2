namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// An attempt was made to reset an account's password (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4724 : SecurityEntryAccountManagement2008
	{
		public const int EVENT_ID = 4724;

		public SecurityEntry4724(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
