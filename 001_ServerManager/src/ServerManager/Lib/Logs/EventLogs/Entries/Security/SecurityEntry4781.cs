namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// The name of an account was changed (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4781 : SecurityEntryAccountManagement2008
	{
		public const int EVENT_ID = 4781;

		public SecurityEntry4781(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public string OldAccountName
		{
			get { return Get("Target Account", "Old Account Name"); }
		}

		public string NewAccountName
		{
			get { return Get("Target Account", "New Account Name"); }
		}
	}
}
