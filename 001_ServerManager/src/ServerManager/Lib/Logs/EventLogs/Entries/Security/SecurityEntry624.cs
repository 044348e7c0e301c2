namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// User account created (Windows 2000/2003); the new account stands under "New Account Name" and "New Domain".
	/// </summary>
	public class SecurityEntry624 : SecurityEntryAccountManagement2003
	{
		public const int EVENT_ID = 624;

		public SecurityEntry624(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public override string TargetAccountName
		{
			get { return Get("New Account Name"); }
		}

		public override string TargetDomain
		{
			get { return Get("New Domain"); }
		}
	}
}
