namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// User initiated logoff (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4647 : GenericSecurityEntry
	{
		public const int EVENT_ID = 4647;

		public SecurityEntry4647(CBEventLogEntry entry)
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
	}
}
