namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// A handle to an object was requested (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4656 : GenericSecurityEntry
	{
		public const int EVENT_ID = 4656;

		public SecurityEntry4656(CBEventLogEntry entry)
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

		public string ObjectType
		{
			get { return Get("Object", "Object Type"); }
		}

		public string ObjectName
		{
			get { return Get("Object", "Object Name"); }
		}
	}
}
