namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// The computer attempted to validate the credentials for an account (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4776 : BaseSecurityEntry
	{
		public const int EVENT_ID = 4776;

		public SecurityEntry4776(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public string LogonAccount
		{
			get { return Get("Logon Account"); }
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
