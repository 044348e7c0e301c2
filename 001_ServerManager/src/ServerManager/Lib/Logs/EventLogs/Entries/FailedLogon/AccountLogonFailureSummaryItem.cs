/*
 * Wraps six security event types (672, 675, 680, 4768, 4771, 4776) into one summary shape holding
 * the entry, description, user, client workstation and a numeric failure code. Each constructor
 * only copies fields, picking whichever source property plays each role. FailureDescription turns
 * the code into text by choosing the Kerberos or NTLM table from the entry's event id. Equals and
 * GetHashCode treat items as the same when event id, host, user, workstation and code match, with
 * text compared without case, so repeated failures can be grouped in hashed collections.
 */
using System;

using ServerManager.Lib.Logs.EventLogs.Entries.Security;

namespace ServerManager.Lib.Logs.EventLogs.Entries.FailedLogon
{
				public class AccountLogonFailureSummaryItem
				{
								public CBEventLogEntry Entry;
								public string Description;
								public string UserName;
								public string ClientWorkstation;
								/// <summary>
								/// Raw result code as read from the source event; how it is decoded
								/// depends on Entry.EventId, not on which constructor filled it.
								/// </summary>
								public uint Failure;

								public AccountLogonFailureSummaryItem( SecurityEntry672 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.UserName;
												ClientWorkstation = secEntry.ClientAddress;
												Failure = secEntry.ResultCode;
								}

								public AccountLogonFailureSummaryItem( SecurityEntry675 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.UserName;
												ClientWorkstation = secEntry.ClientAddress;
												Failure = secEntry.FailureCode;
								}

								/// <summary>
								/// Events 680 and 4776 name their fields differently (logon
								/// account, source workstation, error code), but land in the same
								/// three slots so they compare like the Kerberos forms.
								/// </summary>
								public AccountLogonFailureSummaryItem( SecurityEntry680 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.LogonAccount;
												ClientWorkstation = secEntry.SourceWorkstation;
												Failure = secEntry.ErrorCode;
								}

								public AccountLogonFailureSummaryItem( SecurityEntry4768 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.AccountName;
												ClientWorkstation = secEntry.ClientAddress;
												Failure = secEntry.ResultCode;
								}

								public AccountLogonFailureSummaryItem( SecurityEntry4771 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.AccountName;
												ClientWorkstation = secEntry.ClientAddress;
												Failure = secEntry.FailureCode;
								}

								public AccountLogonFailureSummaryItem( SecurityEntry4776 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.LogonAccount;
												ClientWorkstation = secEntry.SourceWorkstation;
												Failure = secEntry.ErrorCode;
								}

								public string FailureDescription
								{
												get
												{
																switch ( Entry.EventId )
																{
																				case 672:
																				case 675:
																				case 4768:
																				case 4771:
																								return Logon.KerberosErrorCodeDescription.GetDescription( Failure );
																				case 680:
																				case 4776:
																								return Logon.NtlmErrorCodeDescription.GetDescription( Failure );
																				default:
																								// Only reached for an event id outside the six
																								// above; the all-ones value gives empty text and any
																								// other code gives unpadded lowercase hex, e.g. 255
																								// becomes "0xff".
																								if ( Failure == 0xFFFFFFFF )
																												return string.Empty;
																								return "0x" + Failure.ToString( "x" );
																}
												}
								}

								/// <summary>
								/// Description and entry time are not compared, so two failures of
								/// the same user from the same workstation at different times are
								/// equal; text fields use string.Compare with ignoreCase, under
								/// which two nulls match.
								/// </summary>
								public override bool Equals( object obj )
								{
												AccountLogonFailureSummaryItem other = obj as AccountLogonFailureSummaryItem;
												if ( other == null )
																return false;

												if ( other.Entry.EventId != Entry.EventId )
																return false;

												if ( string.Compare( other.Entry.DisplayHost, Entry.DisplayHost, true ) != 0 )
																return false;

												if ( string.Compare( other.UserName, UserName, true ) != 0 )
																return false;

												if ( string.Compare( other.ClientWorkstation, ClientWorkstation, true ) != 0 )
																return false;

												if ( other.Failure != Failure )
																return false;

												return true;
								}

								/// <summary>
								/// Lowercased parts keep the hash consistent with the
								/// case-insensitive Equals; a null user or workstation is hashed as empty text.
								/// </summary>
								public override int GetHashCode()
								{
												return Entry.DisplayHost.ToLower().GetHashCode()
																^ Entry.EventId.GetHashCode()
																^ ( UserName ?? string.Empty ).ToLower().GetHashCode()
																^ ( ClientWorkstation ?? string.Empty ).ToLower().GetHashCode()
																^ Failure.GetHashCode();
								}
				}
}
