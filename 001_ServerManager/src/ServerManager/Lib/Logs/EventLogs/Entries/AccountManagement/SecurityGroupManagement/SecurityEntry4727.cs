/*
4727(S): A security-enabled global group was created.

Description:

This event generates when a security-enabled global group is created. It generates on domain controllers only.

Subject: Security ID is the user identifier. Account Name is the account login ID the other user accessed. Account Domain is the domain or location of the computer that the user logged into. Logon ID is the user logon session that helps track a particular session between server and client.

New Group: Security ID is the user identifier. Group Name is the name of the global group that was created. Group Domain is the name of the domain for this group. Attributes is the group attributes. SAM Account Name is the name to use to log on to domains running older versions of the Windows operating system. Note: For more information about the SAM Account Name attribute, see the Security Account Manager (SAM) Remote Protocol (Client-to-Server) specification. SID History is the security identifiers (SIDs) added to the SID History attribute of the group.   “-“ (a dash) indicates an empty SID history.

Additional Information: Privileges is the privileges in use required to create the group.

This event is generated when any group is created on domain controllers. See also: 4731(S).
*/
namespace ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement
{
    /// <summary>
    /// Wraps event 4727, a security-enabled global group being created. It exposes who created the
    /// group and the new group's name and domain.
    /// </summary>
    public class SecurityEntry4727 : ServerManager.Lib.Logs.EventLogs.Entries.Security.GenericSecurityEntry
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
            /// Uses the same New Group heading as the local-group creation event.
            /// </summary>
            private const string NEW_GROUP = "New Group";
            private const string GROUP_NAME = "Group Name";
            private const string GROUP_DOMAIN = "Group Domain";
            private const string ATTRIBUTES = "Attributes";
            private const string SAM_ACCOUNT_NAME = "SAM Account Name";
            private const string SID_HISTORY = "SID History";
            private const string ADDITIONAL_INFORMATION = "Additional Information";
            private const string PRIVILEGES = "Privileges";

            #endregion Constants

            public SecurityEntry4727(CBEventLogEntry entry)
            : base(entry)
        {
        }

        /// <summary>
        /// Account that created the group, taken from the Subject section.
        /// </summary>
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
        /// Name of the new group as written in the event. No further lookup is done.
        /// </summary>
        public string NewGroupName
        {
            get
            {
                return Get(NEW_GROUP, GROUP_NAME);
            }
        }

        /// <summary>
        /// Domain recorded for the new group under the New Group heading.
        /// </summary>
        public string NewGroupDomain
        {
            get
            {
                return Get(NEW_GROUP, GROUP_DOMAIN);
            }
        }
    }
}
