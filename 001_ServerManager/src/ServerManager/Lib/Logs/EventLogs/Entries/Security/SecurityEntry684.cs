namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// Set the security descriptor of members of administrative groups (Windows 2000/2003).
	/// </summary>
	public class SecurityEntry684 : SecurityEntryAccountManagement2003
	{
		public const int EVENT_ID = 684;

		public SecurityEntry684(CBEventLogEntry entry)
			: base(entry)
		{
		}
	}
}
