namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// User initiated logoff (Windows 2000/2003).
	/// </summary>
	public class SecurityEntry551 : BaseSecurityEntry
	{
		public const int EVENT_ID = 551;

		public SecurityEntry551(CBEventLogEntry entry)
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
	}
}
