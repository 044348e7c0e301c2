namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// Logon failure, events 529 to 537 and 539 (Windows 2000/XP/2003).
	/// </summary>
	public class SecurityEntryXPLogonFailure : BaseSecurityEntry
	{
		public SecurityEntryXPLogonFailure(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public string Reason
		{
			get { return Get("Reason"); }
		}

		public string UserName
		{
			get { return Get("User Name"); }
		}

		public string Domain
		{
			get { return Get("Domain"); }
		}

		public int LogonType
		{
			get { return ToInt(Get("Logon Type")); }
		}

		public string WorkstationName
		{
			get { return Get("Workstation Name"); }
		}

		public string SourceNetworkAddress
		{
			get { return Get("Source Network Address"); }
		}
	}
}
