namespace ServerManager.Lib.Logs.EventLogs.Entries.Security
{
	/// <summary>
	/// An attempt was made to access an object (Windows 2008 and later).
	/// </summary>
	public class SecurityEntry4663 : GenericSecurityEntry
	{
		public const int EVENT_ID = 4663;

		public SecurityEntry4663(CBEventLogEntry entry)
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
