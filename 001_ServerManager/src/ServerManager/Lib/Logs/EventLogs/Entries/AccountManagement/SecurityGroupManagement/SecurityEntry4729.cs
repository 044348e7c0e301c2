/*
4729(S): A member was removed from a security-enabled local group.

Description:

This event generates when a user is removed from a security-enabled local group. It generates on domain controllers, member servers, and workstations.

Subject: Security ID is the user identifier. Account Name is the account login ID the other user accessed. Account Domain is the domain or location of the computer that the user logged into. Logon ID is the user logon session that helps track a particular session between server and client.

Member: Security ID is the user identifier associated with the member who was removed from the group.

Group: Security ID is the user identifier for the group from which the member was removed.    Group Name is the name of the group from which the member was removed. Group Domain is the group domain name.

Additional Information: Privileges is the privileges in use required to remove a member from the group.

This event is generated when any member is removed from any group. See also: 4733(S), 4728(S).
*/

using ServerManager.Lib.Security;

namespace ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement
{
    /// <summary>
    /// Wraps event 4729, a member removed from a security-enabled group. It exposes who removed the
    /// member, the group, and the member account.
    /// </summary>
    public class SecurityEntry4729 : ServerManager.Lib.Logs.EventLogs.Entries.Security.GenericSecurityEntry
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
            /// The member section only carries a Security ID here, so the member is identified from
            /// that value.
            /// </summary>
            private const string MEMBER = "Member";
            private const string GROUP = "Group";
            private const string GROUP_NAME = "Group Name";
            private const string GROUP_DOMAIN = "Group Domain";
            private const string ADDITIONAL_INFORMATION = "Additional Information";
            private const string PRIVILEGES = "Privileges";

            #endregion Constants

            /// <summary>
            /// Filled once in the constructor. Later reads return this stored result without
            /// resolving again.
            /// </summary>
            private string memberSecurityId;

            public SecurityEntry4729(CBEventLogEntry entry)
            : base(entry)
        {
            // Reads the raw member SID first. The next step needs it as input and replaces it with
            // the helper's result.
            memberSecurityId = Get(MEMBER, SECURITY_ID);
            // Resolved against the host the entry came from. This happens once, when the object is
            // constructed.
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
        /// Despite its name, this returns whatever the helper produced from the member SID during
        /// construction.
        /// </summary>
        public string MemberAccountName
        {
            get
            {
                return memberSecurityId;
            }
        }

        /// <summary>
        /// Group the member was removed from, read under the Group heading.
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
