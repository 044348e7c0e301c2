namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// A user account change (Windows 2000/2003): target account and the caller who made the change.
	/// </summary>
	public class SecurityEntryAccountManagement2003 : BaseSecurityEntry
	{
		public SecurityEntryAccountManagement2003(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public virtual string TargetAccountName
		{
			get { return Get("Target Account Name"); }
		}

		public virtual string TargetDomain
		{
			get { return Get("Target Domain"); }
		}

		public string CallerUserName
		{
			get { return Get("Caller User Name"); }
		}

		public string CallerDomain
		{
			get { return Get("Caller Domain"); }
		}
	}
}
