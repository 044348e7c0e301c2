namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// A user account change (Windows 2008 and later): the subject who made it and the target account.
	/// </summary>
	public class SecurityEntryAccountManagement2008 : GenericSecurityEntry
	{
		public SecurityEntryAccountManagement2008(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public string SubjectAccountName
		{
			get { return Get("Subject", "Account Name"); }
		}

		public string SubjectAccountDomain
		{
			get { return Get("Subject", "Account Domain"); }
		}

		public virtual string AccountName
		{
			get { return Get("Target Account", "Account Name"); }
		}

		public virtual string AccountDomain
		{
			get { return Get("Target Account", "Account Domain"); }
		}
	}
}
