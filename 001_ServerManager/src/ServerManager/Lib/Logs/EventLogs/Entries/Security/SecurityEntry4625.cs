namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// An account failed to log on (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4625 : GenericSecurityEntry
	{
		public const int EVENT_ID = 4625;

		public SecurityEntry4625(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public string AccountName
		{
			get { return Get("Account For Which Logon Failed", "Account Name"); }
		}

		public string AccountDomain
		{
			get { return Get("Account For Which Logon Failed", "Account Domain"); }
		}

		public string FailureReason
		{
			get { return Get("Failure Information", "Failure Reason"); }
		}

		public int LogonType
		{
			get { return ToInt(Get("Logon Type")); }
		}

		public string WorkstationName
		{
			get { return Get("Network Information", "Workstation Name"); }
		}

		public string SourceNetworkAddress
		{
			get { return Get("Network Information", "Source Network Address"); }
		}
	}
}
