/*
 * sAMAccountType values as mutable static ints rather than constants; IsUserAccount masks with
 * MACHINE_ACCOUNT.
 */
namespace ServerManager.Lib.DirectoryServices {
    /// <overview>
    /// SamAccountType
    /// </overview>
    public static class SamAccountType {
        public static int GROUP_OBJECT              = 0x10000000;
        public static int NON_SECURITY_GROUP_OBJECT = 0x10000001;
        public static int ALIAS_OBJECT              = 0x20000000;
        public static int NON_SECURITY_ALIAS_OBJECT = 0x20000001;
        public static int USER_OBJECT               = 0x30000000;
        /// <summary>
        /// Same value as USER_OBJECT.
        /// </summary>
        public static int NORMAL_USER_ACCOUNT       = 0x30000000;
        public static int MACHINE_ACCOUNT           = 0x30000001;
        public static int TRUST_ACCOUNT	            = 0x30000002;
    }
}
