namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// An account was successfully logged on (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4624 : GenericSecurityEntry
	{
		public const int EVENT_ID = 4624;

		public SecurityEntry4624(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public string SubjectAccountName
		{
			get { return Get("Subject", "Account Name"); }
		}

		public string SubjectAccountDomain
		{
			get { return Get("Subject", "Account Domain"); }
		}

		public string AccountName
		{
			get { return Get("New Logon", "Account Name"); }
		}

		public string AccountDomain
		{
			get { return Get("New Logon", "Account Domain"); }
		}

		public string LogonId
		{
			get { return Get("New Logon", "Logon ID"); }
		}

		public int LogonType
		{
			get { return ToInt(Get("Logon Type")); }
		}

		public string WorkstationName
		{
			get { return Get("Network Information", "Workstation Name"); }
		}

		public string ClientAddress
		{
			get { return Get("Network Information", "Source Network Address"); }
		}
	}
}
