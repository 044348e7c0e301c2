/*
4730(S): A security-enabled local group was deleted.

Description:

This event generates when a security-enabled local group is deleted. It generates on domain controllers, member servers, and workstations.

Subject: Security ID is the user identifier. Account Name is the account login ID the other user accessed. Account Domain is the domain or location of the computer that the user logged into. Logon ID is the user logon session that helps track a particular session between server and client.

Deleted Group: Security ID is the user identifier. Group Name is the name of the local group that was deleted. Group Domain is the domain name of the affected account.

Additional Information: Privileges is the privileges in use required to delete the group.

This event is generated when any group is deleted. See also: 4726(S).
*/
namespace ServerManager.Lib.Logs.EventLogs.Entries.AccountManagement.SecurityGroupManagement
{
    /// <summary>
    /// Wraps event 4730, a security-enabled local group being deleted. It exposes who deleted it
    /// and the deleted group's name and domain.
    /// </summary>
    public class SecurityEntry4730 : ServerManager.Lib.Logs.EventLogs.Entries.Security.GenericSecurityEntry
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
            /// The deleted group's fields use this heading instead of New Group. Reusing a
            /// creation-event key here would find nothing.
            /// </summary>
            private const string DELETED_GROUP = "Deleted Group";
            private const string GROUP_NAME = "Group Name";
            private const string GROUP_DOMAIN = "Group Domain";
            private const string ADDITIONAL_INFORMATION = "Additional Information";
            private const string PRIVILEGES = "Privileges";

            #endregion Constants

            public SecurityEntry4730(CBEventLogEntry entry)
            : base(entry)
        {
        }

        /// <summary>
        /// Account that performed the deletion, taken from the Subject section.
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
        /// Taken as written in the event. The group no longer exists, so it could not be looked up
        /// afterwards anyway.
        /// </summary>
        public string DeletedGroupName
        {
            get
            {
                return Get(DELETED_GROUP, GROUP_NAME);
            }
        }

        /// <summary>
        /// Domain of the deleted group, read from the same section as its name.
        /// </summary>
        public string DeletedGroupDomain
        {
            get
            {
                return Get(DELETED_GROUP, GROUP_DOMAIN);
            }
        }
    }
}
