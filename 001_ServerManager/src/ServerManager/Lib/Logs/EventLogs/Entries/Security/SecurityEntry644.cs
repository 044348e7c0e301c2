namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// User account locked out (Windows 2000/2003).
	/// </summary>
	public class SecurityEntry644 : SecurityEntryAccountManagement2003
	{
		public const int EVENT_ID = 644;

		public SecurityEntry644(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public string TargetAccountID
		{
			get { return Get("Target Account ID"); }
		}

		public string CallerMachineName
		{
			get { return Get("Caller Machine Name"); }
		}
	}
}
