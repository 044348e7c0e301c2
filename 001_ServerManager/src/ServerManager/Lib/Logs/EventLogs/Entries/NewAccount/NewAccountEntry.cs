/*
 * Holds a record of one account creation, built from event 624 or 4720 or read back from a binary
 * stream, and writes itself back in the same layout. Caller and new-account names and domains come
 * first in the stream, followed by the wrapped event entry. CompareTo sorts records by new account
 * name, and ToString prints them as labelled lines.
 */
using System;
using System.IO;

using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;

namespace ServerManager.Lib.Logs.EventLogs.Entries.NewAccount
{
				public class NewAccountEntry : IEventLogEntry, IComparable
				{
								private CBEventLogEntry entry;
								//Version 1...
								public string CallerAccountName;
								public string CallerAccountDomain;
								public string NewAccountName;
								public string NewAccountDomain;

								/// <summary>
								/// The reading constructor accepts only this value; 0 or anything
								/// above it throws.
								/// </summary>
								public const byte VERSION_1 = 1;

								public NewAccountEntry( SecurityEntry624 secEntry )
								{
												//Save event variables...
												entry = secEntry.Entry;
												CallerAccountName = secEntry.CallerUserName;
												CallerAccountDomain = secEntry.CallerDomain;
												NewAccountName = secEntry.TargetAccountName;
												NewAccountDomain = secEntry.TargetDomain;
								}

								public NewAccountEntry( SecurityEntry4720 secEntry )
								{
												//Save event variables...
												entry = secEntry.Entry;
												CallerAccountName = secEntry.SubjectAccountName;
												CallerAccountDomain = secEntry.SubjectAccountDomain;
												NewAccountName = secEntry.AccountName;
												NewAccountDomain = secEntry.AccountDomain;
								}

								/// <summary>
								/// The version byte is passed in and SerializeOut writes none, so
								/// the code that stores these records has to write and read it
								/// around these calls; the four strings are then read in the same
								/// order SerializeOut writes them.
								/// </summary>
								public NewAccountEntry( byte version, ELFVersion elfVersion, BinaryReader br )
								{
												//Check version...
												if ( version > VERSION_1 || version == 0 )
																throw new Exception( "NewAccountEntry: Invalid version" );

												//Read variables...
												CallerAccountName = br.ReadString();
												CallerAccountDomain = br.ReadString();
												NewAccountName = br.ReadString();
												NewAccountDomain = br.ReadString();

												// The entry comes last, after the four strings,
												// matching SerializeOut, and is always rebuilt under
												// the "Security" log name.
												entry = new CBEventLogEntry( "Security", elfVersion, br );
								}

								//IEventLogEntry Members...
								public CBEventLogEntry Entry
								{
												get { return entry; }
								}

								public int CompareTo( object obj )
								{
												// A direct cast, so comparing with another type
												// throws InvalidCastException, and a null argument
												// fails when its name is read; names compare
												// case-sensitively under the current culture.
												NewAccountEntry newAccountEntry = ( NewAccountEntry )obj;
												int comp = 0;

												//New account
												comp = string.Compare( NewAccountName, newAccountEntry.NewAccountName );
												if ( comp != 0 ) return comp;

												return 0;
								}

								public void SerializeOut( BinaryWriter bw )
								{
												bw.WriteString( CallerAccountName );
												bw.WriteString( CallerAccountDomain );
												bw.WriteString( NewAccountName );
												bw.WriteString( NewAccountDomain );

												this.entry.SerializeOut( bw );
								}

								//Other
								public override string ToString()
								{
												return string.Format(
																"Time: {0}\r\nComputer: {1}\r\nNew Account Name: {2}\r\nNew Account Domain: {3}\r\nCaller Account Name: {4}\r\nCaller Account Domain: {5}\r\n",
																Entry.DateTime, Entry.DisplayHost, NewAccountName, NewAccountDomain, CallerAccountName, CallerAccountDomain );
								}
				}
}
