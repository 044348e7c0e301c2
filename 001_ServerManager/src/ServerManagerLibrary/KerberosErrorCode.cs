/*
 * Kerberos error numbers as named uint constants, so a numeric error can be compared against a
 * name rather than a bare number. The prefixes split them into the KDC_ERR, KRB_AP_ERR and KRB_ERR
 * ranges.
 */
namespace ServerManagerLibrary
{
    /// <summary>
    /// Because each value is const, it is compiled into every caller and can serve as a switch case
    /// label; changing a value requires rebuilding dependent assemblies.
    /// </summary>
    public static class KerberosErrorCode
    {
        public const uint KDC_ERR_NONE = 0;
        public const uint KDC_ERR_NAME_EXP = 1;
        public const uint KDC_ERR_SERVICE_EXP = 2;
        public const uint KDC_ERR_BAD_PVNO = 3;
        public const uint KDC_ERR_C_OLD_MAST_KVNO = 4;
        public const uint KDC_ERR_S_OLD_MAST_KVNO = 5;
        public const uint KDC_ERR_C_PRINCIPAL_UNKNOWN = 6;
        public const uint KDC_ERR_S_PRINCIPAL_UNKNOWN = 7;
        public const uint KDC_ERR_PRINCIPAL_NOT_UNIQUE = 8;
        public const uint KDC_ERR_NULL_KEY = 9;
        public const uint KDC_ERR_CANNOT_POSTDATE = 10;
        public const uint KDC_ERR_NEVER_VALID = 11;
        public const uint KDC_ERR_POLICY = 12;
        public const uint KDC_ERR_BADOPTION = 13;
        public const uint KDC_ERR_ETYPE_NOSUPP = 14;
        public const uint KDC_ERR_SUMTYPE_NOSUPP = 15;
        public const uint KDC_ERR_PADATA_TYPE_NOSUPP = 16;
        public const uint KDC_ERR_TRTYPE_NOSUPP = 17;
        public const uint KDC_ERR_CLIENT_REVOKED = 18;
        public const uint KDC_ERR_SERVICE_REVOKED = 19;
        public const uint KDC_ERR_TGT_REVOKED = 20;
        public const uint KDC_ERR_CLIENT_NOTYET = 21;
        public const uint KDC_ERR_SERVICE_NOTYET = 22;
        public const uint KDC_ERR_KEY_EXPIRED = 23;
        public const uint KDC_ERR_PREAUTH_FAILED = 24;
        /// <summary>
        /// KDC_ERR values run without gaps from 0 to 25; the next constant is 31, so inputs from 26
        /// through 30 match none of these names.
        /// </summary>
        public const uint KDC_ERR_PREAUTH_REQUIRED = 25;
        public const uint KRB_AP_ERR_BAD_INTEGRITY = 31;
        public const uint KRB_AP_ERR_TKT_EXPIRED = 32;
        public const uint KRB_AP_ERR_TKT_NYV = 33;
        public const uint KRB_AP_ERR_REPEAT = 34;
        public const uint KRB_AP_ERR_NOT_US = 35;
        public const uint KRB_AP_ERR_BADMATCH = 36;
        public const uint KRB_AP_ERR_SKEW = 37;
        public const uint KRB_AP_ERR_BADADDR = 38;
        public const uint KRB_AP_ERR_BADVERSION = 39;
        public const uint KRB_AP_ERR_MSG_TYPE = 40;
        public const uint KRB_AP_ERR_MODIFIED = 41;
        public const uint KRB_AP_ERR_BADORDER = 42;
        /// <summary>
        /// 43 is skipped between BADORDER at 42 and BADKEYVER at 44.
        /// </summary>
        public const uint KRB_AP_ERR_BADKEYVER = 44;
        public const uint KRB_AP_ERR_NOKEY = 45;
        public const uint KRB_AP_ERR_MUT_FAIL = 46;
        public const uint KRB_AP_ERR_BADDIRECTION = 47;
        public const uint KRB_AP_ERR_METHOD = 48;
        public const uint KRB_AP_ERR_BADSEQ = 49;
        public const uint KRB_AP_ERR_INAPP_CKSUM = 50;
        /// <summary>
        /// KRB_ERR codes resume at 60 after the AP range ends at 50, so inputs from 51 to 59 match
        /// no constant here.
        /// </summary>
        public const uint KRB_ERR_GENERIC = 60;
        public const uint KRB_ERR_FIELD_TOOLONG = 61;
    }
}
