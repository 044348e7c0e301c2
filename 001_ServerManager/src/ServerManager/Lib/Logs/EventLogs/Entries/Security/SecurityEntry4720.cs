namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// A user account was created (Windows 2008 and later); the new account stands in the section "New Account".
	/// </summary>
	public class SecurityEntry4720 : SecurityEntryAccountManagement2008
	{
		public const int EVENT_ID = 4720;

		public SecurityEntry4720(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public override string AccountName
		{
			get { return Get("New Account", "Account Name"); }
		}

		public override string AccountDomain
		{
			get { return Get("New Account", "Account Domain"); }
		}
	}
}
