/*
 * Turns numeric logon types into text: a long explanation, a short name taken from the LogonTypes
 * enum, or a whole reference table. The numbers handled are 2 to 5 and 7 to 11; any other number
 * is returned as its decimal text instead of failing. Reference lays out the same nine name and
 * explanation pairs as a two-column text table.
 */
using System;

namespace ServerManager.Lib.Logs.EventLogs.Entries.Logon
{
				public static class LogonTypeDescription
				{
								/// <summary>
								/// The explanations are private and reachable only through
								/// GetDescription and Reference, which must stay in step when a
								/// type is added.
								/// </summary>
								const string Interactive = "A logon at the console of a computer.";
								const string Network = "A network logon to shared folders or printers as well logons to IIS.";
								const string Batch = "A logon when scheduled tasks are run, created or updated.";
								const string Service = "A logon when services are started, created, or updated.";
								const string Unlock = "A logon when a screen saver has locked the computer.";
								const string NetworkClearText = "A network logon where credentials are sent in the clear text. Typically logons to IIS using basic authentication or less often ASP script.";
								const string NewCredentials = "A logon from an application that is run using an account other than the logged in user's account.  Typically used by programs that impersonate to gain access to network resources.";
								const string RemoteInteractive = "A logon from Terminal Services, Remote Desktop or Remote Assistance running XP or higher.";
								const string CachedInteractive = "A logon using cached domain credentials.  Typically when remote users logon to their laptop when disconnected from the domain.";

								public static string GetDescription( int logonType )
								{
												// There is no case for 6, so 6 comes back as "6";
												// likewise 0 gives "0" and -1 gives "-1".
												switch ( logonType )
												{
																case 2: return Interactive;
																case 3: return Network;
																case 4: return Batch;
																case 5: return Service;
																case 7: return Unlock;
																case 8: return NetworkClearText;
																case 9: return NewCredentials;
																case 10: return RemoteInteractive;
																case 11: return CachedInteractive;
																default: return logonType.ToString();
												}
								}

								/// <summary>
								/// Each number is mapped to an enum member by an explicit case
								/// rather than a cast, so the result does not depend on the numeric
								/// values behind LogonTypes; 3 gives the name of LogonTypes.Network
								/// and 6 gives "6".
								/// </summary>
								public static string GetShortDescription( int logonType )
								{
												switch ( logonType )
												{
																case 2: return LogonTypes.Interactive.ToString();
																case 3: return LogonTypes.Network.ToString();
																case 4: return LogonTypes.Batch.ToString();
																case 5: return LogonTypes.Service.ToString();
																case 7: return LogonTypes.Unlock.ToString();
																case 8: return LogonTypes.NetworkClearText.ToString();
																case 9: return LogonTypes.NewCredentials.ToString();
																case 10: return LogonTypes.RemoteInteractive.ToString();
																case 11: return LogonTypes.CachedInteractive.ToString();
																default: return logonType.ToString();
												}
								}


								/// <summary>
								/// Every branch returns ToString of the member it matched, and the
								/// default does the same, so the result always equals
								/// logonType.ToString(); a value with no named member prints as its
								/// number.
								/// </summary>
								public static string GetShortDescription( LogonTypes logonType )
								{
												switch ( logonType )
												{
																case LogonTypes.Interactive: return LogonTypes.Interactive.ToString();
																case LogonTypes.Network: return LogonTypes.Network.ToString();
																case LogonTypes.Batch: return LogonTypes.Batch.ToString();
																case LogonTypes.Service: return LogonTypes.Service.ToString();
																case LogonTypes.Unlock: return LogonTypes.Unlock.ToString();
																case LogonTypes.NetworkClearText: return LogonTypes.NetworkClearText.ToString();
																case LogonTypes.NewCredentials: return LogonTypes.NewCredentials.ToString();
																case LogonTypes.RemoteInteractive: return LogonTypes.RemoteInteractive.ToString();
																case LogonTypes.CachedInteractive: return LogonTypes.CachedInteractive.ToString();
																default: return logonType.ToString();
												}
								}


								/// <summary>
								/// A new table is built and rendered on each read, so repeated use
								/// repeats the work; rows come out in the fixed order below, not
								/// sorted.
								/// </summary>
								public static string Reference
								{
												get
												{
																ServerManager.Lib.Formatting.AsciiTable reference = new ServerManager.Lib.Formatting.AsciiTable();
																reference.ShowBoarders = false;
																reference.ShowHeader = false;

																reference.AddColumn( "Logon Type", Lib.Formatting.Alignment.LEFT );
																reference.AddColumn( "Description", Lib.Formatting.Alignment.LEFT );

																// The first column holds the enum name, the same
																// text GetShortDescription returns for that type,
																// next to the long explanation.
																reference.AddRow( new string[] { LogonTypes.Interactive.ToString(), Interactive } );
																reference.AddRow( new string[] { LogonTypes.Network.ToString(), Network } );
																reference.AddRow( new string[] { LogonTypes.Batch.ToString(), Batch } );
																reference.AddRow( new string[] { LogonTypes.Service.ToString(), Service } );
																reference.AddRow( new string[] { LogonTypes.Unlock.ToString(), Unlock } );
																reference.AddRow( new string[] { LogonTypes.NetworkClearText.ToString(), NetworkClearText } );
																reference.AddRow( new string[] { LogonTypes.NewCredentials.ToString(), NewCredentials } );
																reference.AddRow( new string[] { LogonTypes.RemoteInteractive.ToString(), RemoteInteractive } );
																reference.AddRow( new string[] { LogonTypes.CachedInteractive.ToString(), CachedInteractive } );

																return reference.Generate();
												}
								}
				}
}
