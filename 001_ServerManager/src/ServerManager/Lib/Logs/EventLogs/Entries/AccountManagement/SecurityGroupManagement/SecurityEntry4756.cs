/*
 * Reads a group-membership event's subject account, group name and domain, and member from the
 * parsed security entry. The member is resolved once in the constructor: its security ID is read,
 * then replaced by the string UserSidHelper.GetUserSidStr returns for the event host. The other
 * properties call Get on every read.
 */
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using ServerManager.Lib.Security;

namespace ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement
{
	public class SecurityEntry4756 : GenericSecurityEntry
	{
		const string SUBJECT = "Subject";
		const string SECURITY_ID = "Security ID";
		const string ACCOUNT_NAME = "Account Name";
		const string ACCOUNT_DOMAIN = "Account Domain";
		const string LOGON_ID = "Logon ID";
		const string MEMBER = "Member";
		const string GROUP = "Group";
		const string GROUP_NAME = "Group Name";
		const string GROUP_DOMAIN = "Group Domain";
		const string ADDITIONAL_INFORMATION = "Additional Information";
		const string PRIVILEGES = "Privileges";

		/// <summary>
		/// The member value after GetUserSidStr; MemberAccountName returns it unchanged.
		/// </summary>
		private string memberSecurityId;

		public SecurityEntry4756(CBEventLogEntry entry) : base(entry)
		{
			memberSecurityId = Get(MEMBER, SECURITY_ID);
			memberSecurityId = UserSidHelper.GetUserSidStr(entry.Host, memberSecurityId);
		}
		public string SubjectAccountName
		{
			get{ return Get(SUBJECT, ACCOUNT_NAME); }
		}
		public string SubjectAccountDomain
		{
			get{ return Get(SUBJECT, ACCOUNT_DOMAIN); }
		}
		public string MemberAccountName
		{
			get{ return memberSecurityId; }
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
