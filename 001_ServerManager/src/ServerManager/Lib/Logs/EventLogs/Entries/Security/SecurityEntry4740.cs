namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// A user account was locked out (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4740 : SecurityEntryAccountManagement2008
	{
		public const int EVENT_ID = 4740;

		public SecurityEntry4740(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public override string AccountName
		{
			get { return Get("Account That Was Locked Out", "Account Name"); }
		}

		public string TargetAccountID
		{
			get { return Get("Account That Was Locked Out", "Security ID"); }
		}

		public string CallerComputerName
		{
			get { return Get("Additional Information", "Caller Computer Name"); }
		}
	}
}
