using System;
using System.Security.Principal;

namespace ServerManager.Lib.Security
{
    /// <summary>
    /// Turns account names into SIDs and SIDs into account names through the local security
    /// authority. Where the name cannot be resolved (unknown account, or no Windows security
    /// authority on this system) the SID string is returned as given, and GetUserSid returns null.
    /// </summary>
    public static class UserSidHelper
    {
        public static string GetUserSidStr(string host, string sid)
        {
            if (String.IsNullOrEmpty(sid))
            {
                return sid;
            }
            try
            {
                return new SecurityIdentifier(sid).Translate(typeof(NTAccount)).Value;
            }
            catch (Exception)
            {
                return sid;
            }
        }

        public static byte[] GetUserSid(string host, string userName)
        {
            try
            {
                SecurityIdentifier sid = (SecurityIdentifier)new NTAccount(userName).Translate(typeof(SecurityIdentifier));
                byte[] bytes = new byte[sid.BinaryLength];
                sid.GetBinaryForm(bytes, 0);
                return bytes;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
