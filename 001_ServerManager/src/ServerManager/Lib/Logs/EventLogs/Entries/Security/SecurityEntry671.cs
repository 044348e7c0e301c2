namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// User account unlocked (Windows 2000/2003).
	/// </summary>
	public class SecurityEntry671 : SecurityEntryAccountManagement2003
	{
		public const int EVENT_ID = 671;

		public SecurityEntry671(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public string TargetAccountID
		{
			get { return Get("Target Account ID"); }
		}
	}
}
