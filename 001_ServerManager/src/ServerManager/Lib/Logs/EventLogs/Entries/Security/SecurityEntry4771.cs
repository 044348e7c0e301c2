namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// Kerberos pre-authentication failed (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4771 : GenericSecurityEntry
	{
		public const int EVENT_ID = 4771;

		public SecurityEntry4771(CBEventLogEntry entry)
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

		public uint FailureCode
		{
			get { return ToCode(Get("Additional Information", "Failure Code")); }
		}
	}
}
