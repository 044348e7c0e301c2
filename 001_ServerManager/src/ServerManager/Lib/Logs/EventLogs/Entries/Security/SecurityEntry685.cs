namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// Account name changed (Windows 2000/2003).
	/// </summary>
	public class SecurityEntry685 : SecurityEntryAccountManagement2003
	{
		public const int EVENT_ID = 685;

		public SecurityEntry685(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public string OldAccountName
		{
			get { return Get("Old Account Name"); }
		}

		public string NewAccountName
		{
			get { return Get("New Account Name"); }
		}
	}
}
