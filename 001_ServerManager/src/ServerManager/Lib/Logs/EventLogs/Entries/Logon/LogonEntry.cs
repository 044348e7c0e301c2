/*
 * Gathers the fields common to several logon and logoff security events into one record: the
 * entry, description, user, an optional workstation and an optional logon type. Each constructor
 * copies what its source event carries and leaves the rest at its default.
 */
using ServerManager.Lib.Logs.EventLogs.Entries.Security;

namespace ServerManager.Lib.Logs.EventLogs.Entries.Logon
{
				public class LogonEntry
				{
								public CBEventLogEntry Entry;
								public string Description;
								public string UserName;
								/// <summary>
								/// True only when built from events 528, 538, 540, 4624 or 4634;
								/// the other constructors leave it false and LogonType at 0, so
								/// check this flag before reading LogonType.
								/// </summary>
								public bool LogonTypeIsValid;
								public int LogonType;
								/// <summary>
								/// Stays null for events 538, 551, 4634 and 4647, whose
								/// constructors set no workstation; 672 and 4768 fill it from the
								/// client address instead of a workstation name.
								/// </summary>
								public string ClientWorkstation;

								public LogonEntry( SecurityEntry672 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.UserName;
												ClientWorkstation = secEntry.ClientAddress;
								}

								/// <summary>
								/// Event 4768 names the user AccountName where 672 uses UserName;
								/// both land in UserName.
								/// </summary>
								public LogonEntry( SecurityEntry4768 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.AccountName;
												ClientWorkstation = secEntry.ClientAddress;
								}

								public LogonEntry( SecurityEntry528 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.UserName;
												ClientWorkstation = secEntry.WorkstationName;
												LogonTypeIsValid = true;
												LogonType = secEntry.LogonType;
								}

								public LogonEntry( SecurityEntry538 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.UserName;
												LogonTypeIsValid = true;
												LogonType = secEntry.LogonType;
								}

								public LogonEntry( SecurityEntry540 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.UserName;
												ClientWorkstation = secEntry.WorkstationName;
												LogonTypeIsValid = true;
												LogonType = secEntry.LogonType;
								}

								/// <summary>
								/// Events 551 and 4647 supply only entry, description and user.
								/// </summary>
								public LogonEntry( SecurityEntry551 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.UserName;
								}

								public LogonEntry( SecurityEntry4624 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.AccountName;
												ClientWorkstation = secEntry.WorkstationName;
												LogonTypeIsValid = true;
												LogonType = secEntry.LogonType;
								}

								public LogonEntry( SecurityEntry4634 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.AccountName;
												LogonTypeIsValid = true;
												LogonType = secEntry.LogonType;
								}

								public LogonEntry( SecurityEntry4647 secEntry )
								{
												Entry = secEntry.Entry;
												Description = secEntry.Description;
												UserName = secEntry.AccountName;
								}

				}
}
