namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// Authentication ticket request (Windows 2000/2003).
	/// </summary>
	public class SecurityEntry672 : BaseSecurityEntry
	{
		public const int EVENT_ID = 672;

		public SecurityEntry672(CBEventLogEntry entry)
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

		public uint ResultCode
		{
			get { return ToCode(Get("Result Code")); }
		}
	}
}
