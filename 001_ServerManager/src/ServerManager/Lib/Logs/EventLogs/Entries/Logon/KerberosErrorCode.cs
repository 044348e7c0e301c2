namespace ServerManager.Lib.Logs.EventLogs.Entries.Logon
{
    /// <summary>
    /// Kerberos error codes as they appear in logon failure events. The codes are not contiguous:
    /// 0x1A-0x1E, 0x2B and 0x33-0x3B have no constant here. The type is uint, so compare these
    /// against unsigned status values.
    /// </summary>
    public static class KerberosErrorCode
    {
        public const uint KDC_ERR_NONE = 0x00;  // No error
        public const uint KDC_ERR_NAME_EXP = 0x01;  // Client's entry in database has expired
        public const uint KDC_ERR_SERVICE_EXP = 0x02;  // Server's entry in database has expired
        public const uint KDC_ERR_BAD_PVNO = 0x03;  // Requested protocol version number not supported
        public const uint KDC_ERR_C_OLD_MAST_KVNO = 0x04;  // Client's key encrypted in old master key
        public const uint KDC_ERR_S_OLD_MAST_KVNO = 0x05;  // Server's key encrypted in old master key
        public const uint KDC_ERR_C_PRINCIPAL_UNKNOWN = 0x06;  // Client not found in Kerberos database
        public const uint KDC_ERR_S_PRINCIPAL_UNKNOWN = 0x07;  // Server not found in Kerberos database
        public const uint KDC_ERR_PRINCIPAL_NOT_UNIQUE = 0x08;  // Multiple principal entries in database
        public const uint KDC_ERR_NULL_KEY = 0x09;  // The client or server has a null key
        public const uint KDC_ERR_CANNOT_POSTDATE = 0x0A; // Ticket not eligible for postdating
        public const uint KDC_ERR_NEVER_VALID = 0x0B; // Requested starttime is later than end time
        public const uint KDC_ERR_POLICY = 0x0C; // KDC policy rejects request
        public const uint KDC_ERR_BADOPTION = 0x0D; // KDC cannot accommodate requested option
        public const uint KDC_ERR_ETYPE_NOSUPP = 0x0E; // KDC has no support for encryption type
        public const uint KDC_ERR_SUMTYPE_NOSUPP = 0x0F; // KDC has no support for checksum type
        public const uint KDC_ERR_PADATA_TYPE_NOSUPP = 0x10; // KDC has no support for padata type
        public const uint KDC_ERR_TRTYPE_NOSUPP = 0x11; // KDC has no support for transited type
        public const uint KDC_ERR_CLIENT_REVOKED = 0x12; // Clients credentials have been revoked
        public const uint KDC_ERR_SERVICE_REVOKED = 0x13; // Credentials for server have been revoked
        public const uint KDC_ERR_TGT_REVOKED = 0x14; // TGT has been revoked
        public const uint KDC_ERR_CLIENT_NOTYET = 0x15; // Client not yet valid try again later
        public const uint KDC_ERR_SERVICE_NOTYET = 0x16; // Server not yet valid try again later
        public const uint KDC_ERR_KEY_EXPIRED = 0x17; // Password has expired change password to reset
        public const uint KDC_ERR_PREAUTH_FAILED = 0x18; // Pre-authentication information was invalid
        public const uint KDC_ERR_PREAUTH_REQUIRED = 0x19; // Additional pre-authentication required
        public const uint KRB_AP_ERR_BAD_INTEGRITY = 0x1F; // Integrity check on decrypted field failed
        public const uint KRB_AP_ERR_TKT_EXPIRED = 0x20; // Ticket expired
        public const uint KRB_AP_ERR_TKT_NYV = 0x21; // Ticket not yet valid
        public const uint KRB_AP_ERR_REPEAT = 0x22; // Request is a replay
        public const uint KRB_AP_ERR_NOT_US = 0x23; // The ticket isnt for us
        public const uint KRB_AP_ERR_BADMATCH = 0x24; // Ticket and authenticator dont match
        public const uint KRB_AP_ERR_SKEW = 0x25; // Clock skew too great
        public const uint KRB_AP_ERR_BADADDR = 0x26; // Incorrect net address
        public const uint KRB_AP_ERR_BADVERSION = 0x27; // Protocol version mismatch
        public const uint KRB_AP_ERR_MSG_TYPE = 0x28; // Invalid msg type
        public const uint KRB_AP_ERR_MODIFIED = 0x29; // Message stream modified
        public const uint KRB_AP_ERR_BADORDER = 0x2A; // Message out of order
        public const uint KRB_AP_ERR_BADKEYVER = 0x2C; // Specified version of key is not available
        public const uint KRB_AP_ERR_NOKEY = 0x2D; // Service key not available
        public const uint KRB_AP_ERR_MUT_FAIL = 0x2E; // Mutual authentication failed
        public const uint KRB_AP_ERR_BADDIRECTION = 0x2F; // Incorrect message direction
        public const uint KRB_AP_ERR_METHOD = 0x30; // Alternative authentication method required
        public const uint KRB_AP_ERR_BADSEQ = 0x31; // Incorrect sequence number in message
        public const uint KRB_AP_ERR_INAPP_CKSUM = 0x32; // Inappropriate type of checksum in message
        public const uint KRB_ERR_GENERIC = 0x3C; // Generic error (description in e-text)
        public const uint KRB_ERR_FIELD_TOOLONG = 0x3D; // Field is too long for this implementation
    }
}
