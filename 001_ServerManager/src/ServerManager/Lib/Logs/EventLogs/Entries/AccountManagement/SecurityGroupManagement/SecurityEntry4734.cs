/*
 * Exposes the subject account and the deleted group's name and domain from a parsed security
 * event. Each property looks up its value under the Subject or Deleted Group section through Get
 * on every read, and the constructor only hands the entry to the base class.
 */
using ServerManager.Lib.Logs.EventLogs.Entries.Security;

namespace ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement
{
	public class SecurityEntry4734 : GenericSecurityEntry
	{
		const string SUBJECT = "Subject";
		const string SECURITY_ID = "Security ID";
		const string ACCOUNT_NAME = "Account Name";
		const string ACCOUNT_DOMAIN = "Account Domain";
		const string LOGON_ID = "Logon ID";
		const string DELETED_GROUP = "Deleted Group";
		const string GROUP_NAME = "Group Name";
		const string GROUP_DOMAIN = "Group Domain";
		const string ADDITIONAL_INFORMATION = "Additional Information";
		const string PRIVILEGES = "Privileges";
		public SecurityEntry4734(CBEventLogEntry entry) : base(entry)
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
		/// Read from the Deleted Group section, not from Group.
		/// </summary>
		public string DeletedGroupName
		{
			get{ return Get(DELETED_GROUP, GROUP_NAME); }
		}
		public string DeletedGroupDomain
		{
			get{ return Get(DELETED_GROUP, GROUP_DOMAIN); }
		}
	}
}
