namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// An attempt was made to set the Directory Services Restore Mode administrator password (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4794 : SecurityEntryAccountManagement2008
	{
		public const int EVENT_ID = 4794;

		public SecurityEntry4794(CBEventLogEntry entry)
			: base(entry)
		{
		}

		public string CallerWorkstation
		{
			get { return Get("Additional Information", "Caller Workstation"); }
		}
	}
}
