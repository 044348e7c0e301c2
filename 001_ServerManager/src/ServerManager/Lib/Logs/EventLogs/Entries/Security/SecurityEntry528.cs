namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// Successful logon (Windows 2000/2003).
	/// </summary>
	public class SecurityEntry528 : BaseSecurityEntry
	{
		public const int EVENT_ID = 528;

		public SecurityEntry528(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public string UserName
		{
			get { return Get("User Name"); }
		}

		public string Domain
		{
			get { return Get("Domain"); }
		}

		public string LogonId
		{
			get { return Get("Logon ID"); }
		}

		public int LogonType
		{
			get { return ToInt(Get("Logon Type")); }
		}

		public string WorkstationName
		{
			get { return Get("Workstation Name"); }
		}

		public string ClientAddress
		{
			get { return Get("Source Network Address"); }
		}
	}
}
