/*
 * Maps the NTLM status codes found in logon failure events to short messages, used by
 * AccountLogonFailureSummaryItem when the event id is 680 or 4776.
 */
namespace ServerManager.Lib.Logs.EventLogs.Entries.Logon
{
				public static class NtlmErrorCodeDescription
				{
								#region Constants...

								/// <summary>
								/// The constants are private, so the switch below is the only way
								/// to reach them and the only place that pairs each with a code.
								/// </summary>
								const string UnknownUserName = "Unknown user name";
								const string BadPassword = "Bad password";
								const string DateTimeRestricted = "Date/Time restricted";
								const string WorkstationRestricted = "Workstation restricted";
								const string PasswordExpired = "Password expired";
								const string AccountDisabled = "Account disabled";
								const string ClockSkewToGreat = "Clock skew too great";

								const string AccountExpired = "Account expired";

								//NT_STATUS_PASSWORD_MUST_CHANGE
								const string ChangePasswordRequired = "Change password required";

								//NT_STATUS_ACCOUNT_LOCKED_OUT
								const string UserLockedOut = "User locked out";

								#endregion

								public static string GetDescription( uint code )
								{
												// Ten codes have messages; the all-ones value gives
												// empty text and any other code gives lowercase hex,
												// e.g. 0xABCD becomes "0xabcd".
												switch ( code )
												{
																case 0xC0000064U:
																				return UnknownUserName;
																case 0xC000006AU:
																				return BadPassword;
																case 0xC000006FU:
																				return DateTimeRestricted;
																case 0xC0000070U:
																				return WorkstationRestricted;
																case 0xC0000071U:
																				return PasswordExpired;
																case 0xC0000072U:
																				return AccountDisabled;
																case 0xC0000133U:
																				return ClockSkewToGreat;
																case 0xC0000193U:
																				return AccountExpired;
																case 0xC0000224U:
																				return ChangePasswordRequired;
																// The lower-case hex in this label is the same
																// number as the upper-case form; C# hex literals
																// ignore case.
																case 0xc0000234U:
																				return UserLockedOut;
																case 0xFFFFFFFF:
																				return string.Empty;
																default:
																				return "0x" + code.ToString( "x" );
												}
								}
				}
}
