/*
 * Summary shape for successful logons from events 528, 540 and 4624, holding the entry,
 * description, user and workstation. Equals and GetHashCode treat two items as the same when event
 * id, host, user and workstation match, with text compared without case, so repeat logons can be
 * grouped into one item.
 */
using System;

using ServerManager.Lib.Logs.EventLogs.Entries.Security;

namespace ServerManager.Lib.Logs.EventLogs.Entries.SuccessLogon
{
				public class LogonSummaryItem
				{
								public CBEventLogEntry Entry;
								public string Description;
								public string UserName;
								public string ClientWorkstation;

								public LogonSummaryItem( SecurityEntry528 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.UserName;
												ClientWorkstation = secEntry.WorkstationName;
								}

								public LogonSummaryItem( SecurityEntry540 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.UserName;
												ClientWorkstation = secEntry.WorkstationName;
								}

								public LogonSummaryItem( SecurityEntry4624 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.AccountName;
												ClientWorkstation = secEntry.WorkstationName;
								}

								public override bool Equals( object obj )
								{
												LogonSummaryItem other = obj as LogonSummaryItem;
												if ( other == null )
																return false;

												// Same-instance shortcut after the type check; the
												// field checks below would give true anyway.
												if ( this == obj )
																return true;

												// There is no failure field here, and time and
												// description are not compared, so one user logging
												// on repeatedly from one workstation to one host
												// compares equal.
												if ( other.Entry.EventId != Entry.EventId )
																return false;

												if ( string.Compare( other.Entry.DisplayHost, Entry.DisplayHost, true ) != 0 )
																return false;

												if ( string.Compare( other.UserName, UserName, true ) != 0 )
																return false;

												if ( string.Compare( other.ClientWorkstation, ClientWorkstation, true ) != 0 )
																return false;

												return true;
								}

								/// <summary>
								/// Lowercasing each part keeps the hash consistent with the
								/// case-insensitive Equals; a null user or workstation is hashed as
								/// empty text.
								/// </summary>
								public override int GetHashCode()
								{
												// The host is lowercased without a null check, so
												// Entry.DisplayHost must be set before hashing.
												return Entry.DisplayHost.ToLower().GetHashCode()
																^ Entry.EventId.GetHashCode()
																^ ( UserName ?? string.Empty ).ToLower().GetHashCode()
																^ ( ClientWorkstation ?? string.Empty ).ToLower().GetHashCode();
								}
				}
}
