/*
 * Exposes the subject account and the created group's name and domain from a parsed security
 * event. The constructor only forwards the entry to the base class, and each property calls Get on
 * every read with the Subject or New Group section and a field label.
 */
using ServerManager.Lib.Logs.EventLogs.Entries.Security;

namespace ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement
{
	public class SecurityEntry4754 : GenericSecurityEntry
	{
		const string SUBJECT = "Subject";
		const string SECURITY_ID = "Security ID";
		const string ACCOUNT_NAME = "Account Name";
		const string ACCOUNT_DOMAIN = "Account Domain";
		const string LOGON_ID = "Logon ID";
		const string NEW_GROUP = "New Group";
		const string GROUP_NAME = "Group Name";
		const string GROUP_DOMAIN = "Group Domain";
		const string ATTRIBUTES = "Attributes";
		const string SAM_ACCOUNT_NAME = "SAM Account Name";
		const string SID_HISTORY = "SID History";
		const string ADDITIONAL_INFORMATION = "Additional Information";
		const string PRIVILEGES = "Privileges";
		public SecurityEntry4754(CBEventLogEntry entry) : base(entry)
		{}
		public string SubjectAccountName
		{
			get{ return Get(SUBJECT, ACCOUNT_NAME); }
		}
		public string SubjectAccountDomain
		{
			get{ return Get(SUBJECT, ACCOUNT_DOMAIN); }
		}
		/// <summary>
		/// Read from the New Group section, which the group-management record maps to its
		/// GroupName.
		/// </summary>
		public string NewGroupName
		{
			get{ return Get(NEW_GROUP, GROUP_NAME); }
		}
		public string NewGroupDomain
		{
			get{ return Get(NEW_GROUP, GROUP_DOMAIN); }
		}
	}
}
