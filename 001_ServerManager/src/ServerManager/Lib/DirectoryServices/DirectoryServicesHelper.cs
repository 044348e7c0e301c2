/*
 * Static helpers over System.DirectoryServices for account lookups and lockout checks. Lockout
 * checks follow one path: GetDefaultLockoutDuration reads the domain policy,
 * GetUserAccountsWithLockoutHistory builds a searcher for users that have a lockoutTime, and
 * IsAccountLocked judges each result against that duration, while GetUserName(SearchResult)
 * supplies a display name. IsUserAccount and GetHostEntry build filters from caller text and
 * escape it through EscapeFilterValue. Both fall back to the default directory entry from Dats
 * when needed.
 */
using System;
using System.DirectoryServices;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;


namespace ServerManager.Lib.DirectoryServices {
    /// <overview>
    /// Directory Services Helper
    /// </overview>
    public static class DirectoryServicesHelper {
        private const string SAM_ACCOUNT_TYPE = "samaccounttype";
        private const string BUILTIN = "BUILTIN";

        /// <summary>
        /// Schema class names; the browse form switches on the same literal strings.
        /// </summary>
        public const string ORGANIZATIONALUNIT = "organizationalUnit";
        public const string USER               = "user";
        public const string COMPUTER           = "computer";

        public const string NAME               = "name";
        public const string USERPRINCIPALNAME  = "userPrincipalName";

        /// <summary>
        /// Attribute names loaded by the lockout searcher; LDAP attribute names are
        /// case-insensitive, so the mixed casing does not matter.
        /// </summary>
        public const string LOCKOUTTIME                = "lockouttime";
        public const string LOCKOUTDURATION            = "lockoutDuration";
        public const string MSDSRESULTANTPSO           = "msDS-ResultantPSO";
        public const string MSDSLOCKOUTDURATION        = "msDS-LockoutDuration";
        
        /// <summary>
        /// Strips a leading current-domain name or "BUILTIN" and one following backslash. With
        /// domain CORP, "CORP\alice" gives "alice" and "BUILTIN\Administrators" gives
        /// "Administrators". The test is case-sensitive, so "corp\alice" comes back unchanged.
        /// </summary>
        public static string GetUserName(string val) {
            if(val.StartsWith(Environment.UserDomainName)) {
                val = val.Remove(0, Environment.UserDomainName.Length);
                if(val.StartsWith("\\")) {
                    val = val.Remove(0, 1);
                }
            }
            else if(val.StartsWith(DirectoryServicesHelper.BUILTIN)) {
                val = val.Remove(0, DirectoryServicesHelper.BUILTIN.Length);
                if(val.StartsWith("\\")) {
                    val = val.Remove(0, 1);
                }
            }
            return val;
        }

        /// <summary>
        /// False when the name is not found, when the account is a machine account, or when
        /// anything throws, including a failed bind.
        /// </summary>
        public static bool IsUserAccount(Dats dats, string userName) {
            try {
                SearchResult searchRes = new DirectorySearcher(dats.DirectoryServicesDat.GetDefaultDirectoryEntry(null)) {
                    Filter = String.Format("(SAMAccountName={0})", DirectoryServicesHelper.EscapeFilterValue(userName)),
                    PropertiesToLoad = {DirectoryServicesHelper.SAM_ACCOUNT_TYPE}    
                }.FindOne();

                if (searchRes == null) {
                    return false;
                }
                int accountType = (int)searchRes.Properties[DirectoryServicesHelper.SAM_ACCOUNT_TYPE][0];
                // The value counts as a machine account only when every bit of the machine mask is
                // set. A normal user, 0x30000000 & 0x30000001, gives 0x30000000 and returns true;
                // a machine, 0x30000001, returns false.
                if (SamAccountType.MACHINE_ACCOUNT == (accountType & SamAccountType.MACHINE_ACCOUNT)) {
                    return false;
                }
                return true;
            }
            catch (Exception) {
                return false;
            }
        }



        #region Methods (GetLockoutInfo)




        // ++u ******************************************************************
        //
        // Name:                Get Default Lockout Duration
        //
        // Purpose:             This routine attempts to retrieve the default
        //                      account lockout duration (units of ticks (100ns))
        //
        // ++u ******************************************************************
        public static TimeSpan GetDefaultLockoutDuration(DirectoryEntry de) {
            string[] propertiesToLoad = { DirectoryServicesHelper.LOCKOUTDURATION };
            // Base scope with a domainDNS filter means de must be the domain root itself; a
            // container or OU yields no result and the exception below.
            DirectorySearcher search = new DirectorySearcher(de, "(objectClass=domainDNS)", propertiesToLoad, SearchScope.Base);

            SearchResult res = search.FindOne();
            if(res == null) {
                throw new Exception("Account lockout policy not found.");
            }
            try {
                // The stored duration is a negative count of 100 ns ticks; for example,
                // -18000000000 becomes 30 minutes after Math.Abs. A stored -1 is turned into zero.
                Int64 duration = (Int64)res.Properties[DirectoryServicesHelper.LOCKOUTDURATION][0];
                if(duration == -1) {
                    duration = 0;
                }
                return new TimeSpan(Math.Abs(duration));
            } catch(OverflowException) {
                // Math.Abs overflows only for Int64.MinValue; that value returns zero, which
                // IsAccountLocked treats as locked for as long as lockoutTime is nonzero.
                return new TimeSpan(0);
            }
        }



        // ++u ******************************************************************
        //
        // Name:                Get User Accounts with Lockout History
        //
        // Purpose:             DirectorySearcher object registered to fetch the
        //                      Lockout Time property from all user accounts that
        //                      have past lockout history.
        //
        // ++u ******************************************************************
        public static DirectorySearcher GetUserAccountsWithLockoutHistory(DirectoryEntry de) {
            // The searcher uses the default subtree scope under de. The policy attributes are
            // loaded alongside lockoutTime so callers can read them from each result.
            return new DirectorySearcher(de) {
                PropertiesToLoad = { 
                        DirectoryServicesHelper.LOCKOUTDURATION, 
                        DirectoryServicesHelper.LOCKOUTTIME, 
                        DirectoryServicesHelper.MSDSRESULTANTPSO, 
                        DirectoryServicesHelper.NAME,
                        DirectoryServicesHelper.USERPRINCIPALNAME
                    },
                Filter="(&(objectclass=user)(objectcategory=person)(LockoutTime=*))"
            };
        }



        // ++u ******************************************************************
        //
        // Name:                Is Account Locked
        //
        // Purpose:             This routine determines if a user account is currently 
        //                      locked out.  The decision is made after comparing the 
        //                      account lockout time attribute to the value 
        //                      of the current date/time MINUS the account lockout 
        //                      duration.
        //
        // ++u ******************************************************************
        public static bool IsAccountLocked(SearchResult user, TimeSpan lockoutDuration, out DateTime lockoutTime) {
            lockoutTime = DateTime.MinValue;

            // Get lockout time from the grabbed user account (ldap property - 'lockouttime')
            Int64 lockoutTicks = (Int64)user.Properties[DirectoryServicesHelper.LOCKOUTTIME][0];
            if(lockoutTicks == 0) {
                // No lockout time recorded
                return false;
            }
            // lockoutTime is a FILETIME; FromFileTime converts it to local time, matching
            // DateTime.Now below.
            lockoutTime = DateTime.FromFileTime(lockoutTicks);

            if(lockoutDuration.Ticks == 0) {
                return true;
            }

            // With a 30-minute duration, an account locked 10 minutes ago is still locked, and one
            // locked 40 minutes ago is not.
            return lockoutTime > (DateTime.Now - lockoutDuration);
        }
        






        /// <purpose>
        /// Returns -1 if the Attribute does not exist
        /// </purpose>
        public static Int64 GetInt64(DirectoryEntry entry, string attr) {
            // Base scope limits the search to the entry itself, and the presence filter makes an
            // absent attribute return no result, which yields -1.
            DirectorySearcher search = new DirectorySearcher(
                entry,
                string.Format("({0}=*)", attr),
                new string[] { attr },
                SearchScope.Base);	// scope must be base
            SearchResult result = search.FindOne();

            if (result != null && result.Properties.Contains(attr)) {
                return (Int64)result.Properties[attr][0];
            }
            return -1;
        }
        #endregion
        



        
        /// <purpose>
        /// Returns the host entry or 'null' if the host does not exist.
        /// </purpose>
        public static DirectoryEntry GetHostEntry(Dats dats, string hostName, DirectoryEntry de = null) {
            //
            // Use the default directory service if one was not provided
            //
            if( de == null) {
                // Called with null, so the Dats object chooses the default entry.
                de = dats.DirectoryServicesDat.GetDefaultDirectoryEntry(null);
            }

            //
            // Find the computer account
            //
            using (DirectorySearcher computerSearch = new DirectorySearcher(de)) {
                // The host name is escaped before going into the filter; for example, "web(1)"
                // becomes "web\281\29". Only the first match is returned.
                computerSearch.Filter = "(&(objectClass=computer)(cn=" + DirectoryServicesHelper.EscapeFilterValue(hostName) + "))";
                SearchResult foundNode = computerSearch.FindOne();
                return (foundNode != null) ? foundNode.GetDirectoryEntry() : null;
            }
        }

        public static string GetUserName(SearchResult user) {
            // The user principal name is preferred; otherwise the name attribute is read, which
            // the lockout searcher always loads.
            return user.Properties.Contains(DirectoryServicesHelper.USERPRINCIPALNAME) ? (string)user.Properties[DirectoryServicesHelper.USERPRINCIPALNAME][0] : (string)user.Properties[DirectoryServicesHelper.NAME][0];
        }

        /// <summary>
        /// Replaces each LDAP filter metacharacter with a backslash and two hex digits, for example
        /// "a*b" becomes "a\2ab". It makes a single pass, so backslashes it inserts are not escaped
        /// again. Null is returned unchanged.
        /// </summary>
        private static string EscapeFilterValue(string value) {
            if(value == null) {
                return value;
            }
            StringBuilder sb = new StringBuilder(value.Length);
            foreach(char c in value) {
                switch(c) {
                    case '\\':
                        sb.Append("\\5c");
                        break;
                    case '*':
                        sb.Append("\\2a");
                        break;
                    case '(':
                        sb.Append("\\28");
                        break;
                    case ')':
                        sb.Append("\\29");
                        break;
                    case '\0':
                        sb.Append("\\00");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }
    }
}
