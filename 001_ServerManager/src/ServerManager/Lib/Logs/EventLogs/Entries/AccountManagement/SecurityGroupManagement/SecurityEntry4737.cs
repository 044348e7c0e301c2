/*
 * Exposes the subject account and the changed group's name and domain from a parsed security
 * event. The constructor stores nothing of its own; every property forwards a section and field
 * label to the base Get on each read, so values always reflect the wrapped entry.
 */
using ServerManager.Lib.Logs.EventLogs.Entries.Security;

namespace ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement
{
	public class SecurityEntry4737 : GenericSecurityEntry
	{
		const string SUBJECT = "Subject";
		const string SECURITY_ID = "Security ID";
		const string ACCOUNT_NAME = "Account Name";
		const string ACCOUNT_DOMAIN = "Account Domain";
		const string LOGON_ID = "Logon ID";
		const string GROUP = "Group";
		const string GROUP_NAME = "Group Name";
		const string GROUP_DOMAIN = "Group Domain";
		const string CHANGED_ATTRIBUTES = "Changed Attributes";
		const string SAM_ACCOUNT_NAME = "SAM Account Name";
		const string SID_HISTORY = "SID History";
		const string ADDITIONAL_INFORMATION = "Additional Information";
		const string PRIVILEGES = "Privileges";
		public SecurityEntry4737(CBEventLogEntry entry) : base(entry)
		{}
		public string SubjectAccountName
		{
			get{ return Get(SUBJECT, ACCOUNT_NAME); }
		}
		public string SubjectAccountDomain
		{
			get{ return Get(SUBJECT, ACCOUNT_DOMAIN); }
		}
		public string GroupName
		{
			get{ return Get(GROUP, GROUP_NAME); }
		}
		public string GroupDomain
		{
			get{ return Get(GROUP, GROUP_DOMAIN); }
		}
	}
}
