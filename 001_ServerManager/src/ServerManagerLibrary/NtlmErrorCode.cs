/*
 * Named uint status codes for NTLM authentication failures, such as a bad password, a locked
 * account or clock skew.
 */
namespace ServerManagerLibrary
{
    public static class NtlmErrorCode
    {
        /// <summary>
        /// Every value here exceeds int.MaxValue, so the field type must stay uint, and comparing
        /// against a signed int requires an unchecked cast.
        /// </summary>
        public const uint UnknownUserName = 0xC0000064;
        public const uint BadPassword = 0xC000006A;
        public const uint DateTimeRestricted = 0xC000006F;
        public const uint WorkstationRestricted = 0xC0000070;
        public const uint PasswordExpired = 0xC0000071;
        public const uint AccountDisabled = 0xC0000072;
        public const uint ClockSkewToGreat = 0xC0000133;
        public const uint AccountExpired = 0xC0000193;
        public const uint ChangePasswordRequired = 0xC0000224;
        public const uint UserLockedOut = 0xC0000234;
    }
}
