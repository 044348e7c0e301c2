namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// Account used for logon by the NTLM package (Windows 2000/2003).
	/// </summary>
	public class SecurityEntry680 : BaseSecurityEntry
	{
		public const int EVENT_ID = 680;

		public SecurityEntry680(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public string LogonAccount
		{
			get { return Get("Logon account"); }
		}

		public string SourceWorkstation
		{
			get { return Get("Source Workstation"); }
		}

		public uint ErrorCode
		{
			get { return ToCode(Get("Error Code")); }
		}
	}
}
