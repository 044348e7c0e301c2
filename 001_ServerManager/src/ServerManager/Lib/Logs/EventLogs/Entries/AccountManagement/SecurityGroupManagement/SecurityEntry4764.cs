/*
 * Exposes the subject account, the change type, and the group's name and domain from a parsed
 * security event. The constructor only forwards the entry to the base class, and each property
 * performs its lookup through the base Get on every read.
 */
using ServerManager.Lib.Logs.EventLogs.Entries.Security;

namespace ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement
{
	public class SecurityEntry4764 : GenericSecurityEntry
	{
		const string SUBJECT = "Subject";
		const string SECURITY_ID = "Security ID";
		const string ACCOUNT_NAME = "Account Name";
		const string ACCOUNT_DOMAIN = "Account Domain";
		const string LOGON_ID = "Logon ID";
		const string CHANGE_TYPE = "Change Type";
		const string GROUP = "Group";
		const string GROUP_NAME = "Group Name";
		const string GROUP_DOMAIN = "Group Domain";
		const string ADDITIONAL_INFORMATION = "Additional Information";
		const string PRIVILEGES = "Privileges";

		public SecurityEntry4764(CBEventLogEntry entry)
			: base(entry)
		{
		}
		public string SubjectAccountName
		{
			get { return Get(SUBJECT, ACCOUNT_NAME); }
		}
		public string SubjectAccountDomain
		{
			get { return Get(SUBJECT, ACCOUNT_DOMAIN); }
		}
		/// <summary>
		/// A single-label lookup, unlike the section-and-field lookups of the other properties.
		/// </summary>
		public string ChangeType
		{
			get{ return Get(CHANGE_TYPE); }
		}
		public string GroupName
		{
			get { return Get(GROUP, GROUP_NAME); }
		}
		public string GroupDomain
		{
			get { return Get(GROUP, GROUP_DOMAIN); }
		}
	}
}
