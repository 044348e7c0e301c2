namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// A Kerberos authentication ticket (TGT) was requested (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4768 : GenericSecurityEntry
	{
		public const int EVENT_ID = 4768;

		public SecurityEntry4768(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public string AccountName
		{
			get { return Get("Account Information", "Account Name"); }
		}

		public string ClientAddress
		{
			get { return Get("Network Information", "Client Address"); }
		}

		public uint ResultCode
		{
			get { return ToCode(Get("Additional Information", "Result Code")); }
		}
	}
}
