/*
4728(S): A member was added to a security-enabled global group.

Description:

This event generates when a user is added to a security-enabled global group on domain controllers. It generates on domain controllers.

Subject: Security ID is the user identifier the other user accessed. Account Name is the account login ID. Account Domain is the domain or location of the computer that the user logged into. Logon ID is the user logon session that helps track a particular session between server and client.

Member: Security ID is the user identifier associated with the member who was added to the group.

Group: Security ID is the user identifier for the group to which the member was added. Group Name is the name of the group to which the member was added. Group Domain is the group domain name.

Additional Information: Privileges is the privileges in use required to add a member to a group.

This event is generated when any member is added to any group on domain controllers. See also: 4740(S).
*/

using ServerManager.Lib.Security;

namespace ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement
{
    /// <summary>
    /// Wraps event 4728, a member added to a security-enabled global group. It exposes who added
    /// the member, the group, and the member account.
    /// </summary>
    public class SecurityEntry4728 : ServerManager.Lib.Logs.EventLogs.Entries.Security.GenericSecurityEntry
    {
        #region Constants

        /// <summary>
        /// Lookup keys for Get. They must match the message headings and field names exactly.
        /// </summary>
        private const string SUBJECT = "Subject";
        private const string SECURITY_ID = "Security ID";
        private const string ACCOUNT_NAME = "Account Name";
        private const string ACCOUNT_DOMAIN = "Account Domain";
        private const string LOGON_ID = "Logon ID";
        /// <summary>
        /// The member section only carries a Security ID, so the member account must be derived
        /// from it.
        /// </summary>
        private const string MEMBER = "Member";
        private const string GROUP = "Group";
        private const string GROUP_NAME = "Group Name";
        private const string GROUP_DOMAIN = "Group Domain";
        private const string ADDITIONAL_INFORMATION = "Additional Information";
        private const string PRIVILEGES = "Privileges";

        #endregion Constants

        /// <summary>
        /// Set once in the constructor and then returned unchanged by MemberAccountName.
        /// </summary>
        private string memberSecurityId;

        public SecurityEntry4728(CBEventLogEntry entry)
            : base(entry)
        {
            // Raw SID is read before resolution. The second assignment overwrites it with the
            // helper's output.
            memberSecurityId = Get(MEMBER, SECURITY_ID);
            // Uses the entry's host, so the result depends on that host at construction time.
            memberSecurityId = UserSidHelper.GetUserSidStr(entry.Host, memberSecurityId);
        }

        public string SubjectAccountName
        {
            get
            {
                return Get(SUBJECT, ACCOUNT_NAME);
            }
        }

        public string SubjectAccountDomain
        {
            get
            {
                return Get(SUBJECT, ACCOUNT_DOMAIN);
            }
        }

        /// <summary>
        /// Returns the stored helper result for the member SID, not a field read from the message.
        /// </summary>
        public string MemberAccountName
        {
            get
            {
                return memberSecurityId;
            }
        }

        /// <summary>
        /// Group the member was added to, read under the Group heading.
        /// </summary>
        public string GroupName
        {
            get
            {
                return Get(GROUP, GROUP_NAME);
            }
        }

        public string GroupDomain
        {
            get
            {
                return Get(GROUP, GROUP_DOMAIN);
            }
        }
    }
}
