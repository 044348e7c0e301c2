/*
 * Summary shape for logon failures whose reason is already text, built from the XP logon-failure
 * record or from event 4625. Equals and GetHashCode key on event id, host, user, workstation and
 * reason, all text compared without case, so duplicates collapse into one item.
 */
using System;

using ServerManager.Lib.Logs.EventLogs.Entries.Security;

namespace ServerManager.Lib.Logs.EventLogs.Entries.FailedLogon
{
				public class LogonFailureSummaryItem
				{
								public CBEventLogEntry Entry;
								public string Description;
								public string UserName;
								public string ClientWorkstation;
								/// <summary>
								/// Holds the reason exactly as the source event gives it, with no
								/// decoding; unlike the numeric code in
								/// AccountLogonFailureSummaryItem, it is compared as text.
								/// </summary>
								public string Failure;

								public LogonFailureSummaryItem( SecurityEntryXPLogonFailure secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.UserName;
												// The XP record supplies a source network address
												// here, while the 4625 constructor uses the
												// workstation name, so this one field can hold
												// either kind of value.
												ClientWorkstation = secEntry.SourceNetworkAddress;
												Failure = secEntry.Reason;
								}

								public LogonFailureSummaryItem( SecurityEntry4625 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.AccountName;
												ClientWorkstation = secEntry.WorkstationName;
												Failure = secEntry.FailureReason;
								}

								public override bool Equals( object obj )
								{
												LogonFailureSummaryItem other = obj as LogonFailureSummaryItem;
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

												// Reason text that differs only in case counts as
												// the same failure.
												if ( string.Compare( other.Failure, Failure, true ) != 0 )
																return false;

												return true;
								}

								/// <summary>
								/// A null reason, user or workstation is hashed as empty text, since
								/// Equals accepts nulls.
								/// </summary>
								public override int GetHashCode()
								{
												return Entry.DisplayHost.ToLower().GetHashCode()
																^ Entry.EventId.GetHashCode()
																^ ( UserName ?? string.Empty ).ToLower().GetHashCode()
																^ ( ClientWorkstation ?? string.Empty ).ToLower().GetHashCode()
																^ ( Failure ?? string.Empty ).ToLower().GetHashCode();
								}
				}
}
