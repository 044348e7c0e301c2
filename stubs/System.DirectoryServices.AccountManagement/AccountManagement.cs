// Stand-in for System.DirectoryServices.AccountManagement's look-up of a local group's members (the service's
// Administrators check, S/Ipc/SmpImpl.cs), which Mono does not ship. Only the machine context exists: groups and
// their members are read from /etc/group and /etc/passwd. The Windows group "Administrators" is the group root, the
// group Mono's WindowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator) checks, so both checks agree: a user
// is an administrator here only if root is among its groups.
using System.Collections.Generic;
using System.IO;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine = 0
    }

    public class PrincipalContext
    {
        public PrincipalContext(ContextType contextType)
        {
            if (contextType != ContextType.Machine)
                throw new NotSupportedException("Only the local machine's groups can be read here.");
        }
    }

    public class Principal
    {
        public string Name { get; protected set; }
    }

    public class UserPrincipal : Principal
    {
        internal UserPrincipal(string name)
        {
            Name = name;
        }
    }

    public class GroupPrincipal : Principal
    {
        private readonly string gid;
        private readonly string[] listedMembers;

        private GroupPrincipal(string name, string gid, string[] listedMembers)
        {
            Name = name;
            this.gid = gid;
            this.listedMembers = listedMembers;
        }

        /// <summary>
        /// The group of that name on this machine, or null when there is none.
        /// </summary>
        public static GroupPrincipal FindByIdentity(PrincipalContext context, string identityValue)
        {
            string unixName = string.Equals(identityValue, "Administrators", StringComparison.OrdinalIgnoreCase) ? "root" : identityValue;
            foreach (string line in File.ReadAllLines("/etc/group"))
            {
                // name:password:gid:member,member
                string[] f = line.Split(':');
                if (f.Length >= 4 && f[0] == unixName)
                    return new GroupPrincipal(identityValue, f[2], f[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            }
            return null;
        }

        /// <summary>
        /// The users listed in the group and the users whose primary group it is.
        /// </summary>
        public IEnumerable<Principal> GetMembers()
        {
            List<string> names = new List<string>(listedMembers);
            foreach (string line in File.ReadAllLines("/etc/passwd"))
            {
                // name:password:uid:gid:...
                string[] f = line.Split(':');
                if (f.Length >= 4 && f[3] == gid && !names.Contains(f[0]))
                    names.Add(f[0]);
            }

            List<Principal> members = new List<Principal>();
            foreach (string name in names)
                members.Add(new UserPrincipal(name));
            return members;
        }
    }
}
