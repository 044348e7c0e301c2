/*
 * Translates a Kerberos error number from a security event into a readable message. The messages
 * are private constants, and GetDescription's switch is the only place that ties each number to
 * one, so a new message needs both a constant and a case. Numbers without a case come back as
 * lowercase hex text and the all-ones value comes back empty, so a caller always gets a string and
 * never an exception from the lookup.
 */
namespace ServerManager.Lib.Logs.EventLogs.Entries.Logon
{
				/// <summary>
				/// All members are static and the constants private, so GetDescription is the only
				/// way to reach the messages.
				/// </summary>
				public static class KerberosErrorCodeDescription
				{
								#region Constants...
								//kdc

								//Defined in Kerberos V5 protocol specification.

								const string KDC_ERR_NONE = "No error";
								/// <summary>
								/// The KDC constants follow the numbers 1 to 25 in the switch below
								/// in declaration order; KDC_ERR_NONE maps to 0.
								/// </summary>
								const string KDC_ERR_NAME_EXP = "Client's entry in database has expired";
								const string KDC_ERR_SERVICE_EXP = "Server's entry in database has expired";
								const string KDC_ERR_BAD_PVNO = "Requested protocol version number not supported";
								const string KDC_ERR_C_OLD_MAST_KVNO = "Client's key encrypted in old master key";
								const string KDC_ERR_S_OLD_MAST_KVNO = "Server's key encrypted in old master key";
								const string KDC_ERR_C_PRINCIPAL_UNKNOWN = "Client not found in Kerberos database";
								const string KDC_ERR_S_PRINCIPAL_UNKNOWN = "Server not found in Kerberos database";
								const string KDC_ERR_PRINCIPAL_NOT_UNIQUE = "Multiple principal entries in database";
								const string KDC_ERR_NULL_KEY = "The client or server has a null key";
								const string KDC_ERR_CANNOT_POSTDATE = "Ticket not eligible for postdating";
								const string KDC_ERR_NEVER_VALID = "Requested start time is later than end time";
								const string KDC_ERR_POLICY = "KDC policy rejects request";
								const string KDC_ERR_BADOPTION = "KDC cannot accommodate requested option";
								const string KDC_ERR_ETYPE_NOSUPP = "KDC has no support for encryption type";
								const string KDC_ERR_SUMTYPE_NOSUPP = "KDC has no support for checksum type";
								const string KDC_ERR_PADATA_TYPE_NOSUPP = "KDC has no support for padata type";
								const string KDC_ERR_TRTYPE_NOSUPP = "KDC has no support for transited type";
								const string KDC_ERR_CLIENT_REVOKED = "Clients credentials have been revoked";
								const string KDC_ERR_SERVICE_REVOKED = "Credentials for server have been revoked";
								const string KDC_ERR_TGT_REVOKED = "TGT has been revoked";
								const string KDC_ERR_CLIENT_NOTYET = "Client not yet valid - try again later";
								const string KDC_ERR_SERVICE_NOTYET = "Server not yet valid - try again later";
								const string KDC_ERR_KEY_EXPIRED = "Password has expired - change password to reset";
								const string KDC_ERR_PREAUTH_FAILED = "Pre-authentication information was invalid";
								/// <summary>
								/// The trailing asterisk belongs to the returned text, as it does
								/// for KRB_AP_ERR_METHOD; callers get it verbatim.
								/// </summary>
								const string KDC_ERR_PREAUTH_REQUIRED = "Additional pre-authentication required*";

								//appl

								//KRB_AP_ERR_BAD_INTEGRITY	31		/* Integrity check on decrypted field failed */
								const string KRB_AP_ERR_BAD_INTEGRITY = "Integrity check on decrypted field failed";

								//KRB_AP_ERR_TKT_EXPIRED		32		/* Ticket expired */
								const string KRB_AP_ERR_TKT_EXPIRED = "Ticket expired";

								//KRB_AP_ERR_TKT_NYV			33		/* Ticket not yet valid */
								const string KRB_AP_ERR_TKT_NYV = "Ticket not yet valid";

								//KRB_AP_ERR_REPEAT			34		/* Request is a replay */
								const string KRB_AP_ERR_REPEAT = "Request is a replay";

								//KRB_AP_ERR_NOT_US			35		/* The ticket isn't for us */
								const string KRB_AP_ERR_NOT_US = "The ticket isn't for us";

								//KRB_AP_ERR_BADMATCH			36		/* Ticket and authenticator don't match */
								const string KRB_AP_ERR_BADMATCH = "Ticket and authenticator don't match";

								//KRB_AP_ERR_SKEW				37		/* Clock skew too great */
								const string KRB_AP_ERR_SKEW = "Clock skew too great";

								//KRB_AP_ERR_BADADDR			38		/* Incorrect net address */
								const string KRB_AP_ERR_BADADDR = "Incorrect net address";

								//KRB_AP_ERR_BADVERSION		39		/* Protocol version mismatch */
								const string KRB_AP_ERR_BADVERSION = "Protocol version mismatch";

								//KRB_AP_ERR_MSG_TYPE			40		/* Invalid msg type */
								const string KRB_AP_ERR_MSG_TYPE = "Invalid msg type";

								//KRB_AP_ERR_MODIFIED			41		/* Message stream modified */
								const string KRB_AP_ERR_MODIFIED = "Message stream modified";

								//KRB_AP_ERR_BADORDER			42		/* Message out of order */
								const string KRB_AP_ERR_BADORDER = "Message out of order";

								//KRB_AP_ERR_BADKEYVER			44		/* Specified version of key is not available */
								const string KRB_AP_ERR_BADKEYVER = "Specified version of key is not available";

								//KRB_AP_ERR_NOKEY			45		/* Service key not available */
								const string KRB_AP_ERR_NOKEY = "Service key not available";

								//KRB_AP_ERR_MUT_FAIL			46		/* Mutual authentication failed */
								const string KRB_AP_ERR_MUT_FAIL = "Mutual authentication failed";

								//KRB_AP_ERR_BADDIRECTION		47		/* Incorrect message direction */
								const string KRB_AP_ERR_BADDIRECTION = "Incorrect message direction";

								//KRB_AP_ERR_METHOD			48		/* Alternative authentication method required* */
								const string KRB_AP_ERR_METHOD = "Alternative authentication method required*";

								//KRB_AP_ERR_BADSEQ			49		/* Incorrect sequence number in message */
								const string KRB_AP_ERR_BADSEQ = "Incorrect sequence number in message";

								//KRB_AP_ERR_INAPP_CKSUM		50		/* Inappropriate type of checksum in message */
								const string KRB_AP_ERR_INAPP_CKSUM = "Inappropriate type of checksum in message";

								#region RSA Kerberos DES-MD5
								//RSA Kerberos using 'DES-MD5 auth' extensions
								//Extensions now incorporated in MIT 5

								//KRB_ERR_GENERIC				60		/* Generic error (description in e-text) */
								const string KRB_ERR_GENERIC = "Generic error (description in e-text)";

								//KRB_ERR_FIELD_TOOLONG		61		/* Field is too long for this implementation */
								const string KRB_ERR_FIELD_TOOLONG = "Field is too long for this implementation";
								#endregion

								#endregion

								/// <summary>
								/// Pure lookup with no state: the switch covers every uint through
								/// its default branch, so each input returns a string. Called by
								/// AccountLogonFailureSummaryItem.FailureDescription for event ids
								/// 672, 675, 4768 and 4771 with that item's Failure field; an NTLM
								/// status passed here would be read against the wrong table, so the
								/// caller's choice by event id matters.
								/// </summary>
								public static string GetDescription( uint code )
								{
												switch ( code )
												{
																// Case labels are written in hex while the constant
																// comments above give decimal numbers; 0x1f is 31,
																// 0x32 is 50 and 0x3c is 60, matching those
																// comments.
																case 0x0:
																				// Code 0 returns "No error" rather than empty text;
																				// only the all-ones value is blanked.
																				return KDC_ERR_NONE;
																case 0x1:
																				return KDC_ERR_NAME_EXP;
																case 0x2:
																				return KDC_ERR_SERVICE_EXP;
																case 0x3:
																				return KDC_ERR_BAD_PVNO;
																case 0x4:
																				return KDC_ERR_C_OLD_MAST_KVNO;
																case 0x5:
																				return KDC_ERR_S_OLD_MAST_KVNO;
																case 0x6:
																				return KDC_ERR_C_PRINCIPAL_UNKNOWN;
																case 0x7:
																				return KDC_ERR_S_PRINCIPAL_UNKNOWN;
																case 0x8:
																				return KDC_ERR_PRINCIPAL_NOT_UNIQUE;
																case 0x9:
																				return KDC_ERR_NULL_KEY;
																case 0xa:
																				return KDC_ERR_CANNOT_POSTDATE;
																case 0xb:
																				return KDC_ERR_NEVER_VALID;
																case 0xc:
																				return KDC_ERR_POLICY;
																case 0xd:
																				return KDC_ERR_BADOPTION;
																case 0xe:
																				return KDC_ERR_ETYPE_NOSUPP;
																case 0xf:
																				return KDC_ERR_SUMTYPE_NOSUPP;
																case 0x10:
																				return KDC_ERR_PADATA_TYPE_NOSUPP;
																case 0x11:
																				return KDC_ERR_TRTYPE_NOSUPP;
																case 0x12:
																				return KDC_ERR_CLIENT_REVOKED;
																case 0x13:
																				return KDC_ERR_SERVICE_REVOKED;
																case 0x14:
																				return KDC_ERR_TGT_REVOKED;
																case 0x15:
																				return KDC_ERR_CLIENT_NOTYET;
																case 0x16:
																				return KDC_ERR_SERVICE_NOTYET;
																case 0x17:
																				return KDC_ERR_KEY_EXPIRED;
																case 0x18:
																				return KDC_ERR_PREAUTH_FAILED;
																// After 0x19 the labels jump to 0x1f, so 26 to 30
																// (0x1a to 0x1e) fall through to the default and
																// appear as hex, e.g. 0x1b becomes "0x1b".
																case 0x19:
																				return KDC_ERR_PREAUTH_REQUIRED;
																case 0x1f:
																				return KRB_AP_ERR_BAD_INTEGRITY;
																case 0x20:
																				return KRB_AP_ERR_TKT_EXPIRED;
																case 0x21:
																				return KRB_AP_ERR_TKT_NYV;
																case 0x22:
																				return KRB_AP_ERR_REPEAT;
																case 0x23:
																				return KRB_AP_ERR_NOT_US;
																case 0x24:
																				return KRB_AP_ERR_BADMATCH;
																case 0x25:
																				return KRB_AP_ERR_SKEW;
																case 0x26:
																				return KRB_AP_ERR_BADADDR;
																case 0x27:
																				return KRB_AP_ERR_BADVERSION;
																case 0x28:
																				return KRB_AP_ERR_MSG_TYPE;
																case 0x29:
																				return KRB_AP_ERR_MODIFIED;
																// 0x2b (43) has neither a case nor a constant, so it
																// is rendered as "0x2b".
																case 0x2a:
																				return KRB_AP_ERR_BADORDER;
																case 0x2c:
																				return KRB_AP_ERR_BADKEYVER;
																case 0x2d:
																				return KRB_AP_ERR_NOKEY;
																case 0x2e:
																				return KRB_AP_ERR_MUT_FAIL;
																case 0x2f:
																				return KRB_AP_ERR_BADDIRECTION;
																case 0x30:
																				return KRB_AP_ERR_METHOD;
																case 0x31:
																				return KRB_AP_ERR_BADSEQ;
																case 0x32:
																				return KRB_AP_ERR_INAPP_CKSUM;
																// 0x33 to 0x3b also have no case; only 60 and 61
																// from the extension block are named.
																case 0x3c:
																				return KRB_ERR_GENERIC;
																case 0x3d:
																				return KRB_ERR_FIELD_TOOLONG;
																// The all-ones value yields empty text rather than
																// "0xffffffff", the same as NtlmErrorCodeDescription
																// and the fallback in FailureDescription.
																case 0xffffffff:
																				return string.Empty;
																// ToString("x") gives lowercase hex with no padding
																// or prefix, so the prefix is added here; 300
																// becomes "0x12c" and 0x1a becomes "0x1a".
																default:
																				return "0x" + code.ToString( "x" );
												}
								}
				}
}
