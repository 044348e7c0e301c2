namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// An account was logged off (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4634 : GenericSecurityEntry
	{
		public const int EVENT_ID = 4634;

		public SecurityEntry4634(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public string AccountName
		{
			get { return Get("Subject", "Account Name"); }
		}

		public string AccountDomain
		{
			get { return Get("Subject", "Account Domain"); }
		}

		public string LogonId
		{
			get { return Get("Subject", "Logon ID"); }
		}

		public int LogonType
		{
			get { return ToInt(Get("Logon Type")); }
		}
	}
}
