namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// User logoff (Windows 2000/2003).
	/// </summary>
	public class SecurityEntry538 : BaseSecurityEntry
	{
		public const int EVENT_ID = 538;

		public SecurityEntry538(CBEventLogEntry entry)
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
	}
}
