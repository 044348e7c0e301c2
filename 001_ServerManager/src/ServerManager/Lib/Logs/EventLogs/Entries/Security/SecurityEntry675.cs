namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// Pre-authentication failed (Windows 2000/2003).
	/// </summary>
	public class SecurityEntry675 : BaseSecurityEntry
	{
		public const int EVENT_ID = 675;

		public SecurityEntry675(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public string UserName
		{
			get { return Get("User Name"); }
		}

		public string ClientAddress
		{
			get { return Get("Client Address"); }
		}

		public uint FailureCode
		{
			get { return ToCode(Get("Failure Code")); }
		}
	}
}
