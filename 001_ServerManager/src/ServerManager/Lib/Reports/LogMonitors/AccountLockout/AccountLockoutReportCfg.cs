/*
 * Builds and runs an account lockout report from security event logs held in a log repository, and
 * stores a single option (show every account or only locked-out ones) after the base
 * configuration, under its own version byte. GetEntries queries each repository log for event ids
 * 644, 671, 4740 and 4767 in the date range. It skips entries that dayTimeXCfg matches, filters
 * accounts with IncludeUser, and groups events per repository host and account into
 * AccountLockoutEntry objects sorted by display host and account. Execute wraps those entries in
 * action data and fires each configured completion action with the lockout HTML template. A dialog
 * path lists users by having a thread-pool worker ask the IPC client and report back to the form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Data;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.AccountLockout;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Reports.LogMonitors.EventLogs;
using SM.LogManager.Lib.Reports.EventLogs;

namespace ServerManager.Lib.Reports.LogMonitors.AccountLockout
{
	[Serializable]
	public class AccountLockoutReportCfg : BaseSecurityEventLogReportCfg, IGetSecurityEventLogUsersBackgroundStatus
	{
		/// <summary>
		/// When true GetEntries returns every grouped account; when false only those whose
		/// LockedOut is true. Defaults to true and is persisted by SerializeOut.
		/// </summary>
		private bool showAll;

		/// <summary>
		/// Version byte written after the base data; the reading constructor accepts only this
		/// value, rejecting 0 and anything higher.
		/// </summary>
		private const byte VERSION_1 = 1;

		public AccountLockoutReportCfg( ReportCfg reportCfg )
			: base( reportCfg )
		{
			SetDefaultValues();
			// A new configuration is flagged both new and dirty so it counts as unsaved until
			// SerializeOut runs.
			isNew = true;
			isDirty = true;
		}

		public AccountLockoutReportCfg( ReportCfg reportCfg, AccountLockoutReportCfg cfg )
			: base( reportCfg, cfg )
		{
			// Copies only this class's option; the new and dirty flags are left to the base
			// constructor.
			showAll = cfg.showAll;
		}

		public AccountLockoutReportCfg( ReportCfg reportCfg, BinaryReader br )
			: base( reportCfg, br )
		{
			// The base constructor has already consumed its part of the stream, so the order here
			// must match SerializeOut: base data, version byte, then showAll.
			byte version = br.ReadByte();

			// For example, a stream whose version byte is 2 throws here instead of being misread.
			if( version > VERSION_1 ||
			    version == 0 )
			{
				throw new Exception( "AccountLockoutReportCfg: Invalid version" );
			}

			showAll = br.ReadBoolean();
		}

		public AccountLockoutReportCfg( ReportCfg reportCfg,
									    SM.LogManager.Lib.Reports.EventLogs.AccountLockoutReportCfg cfg,
									    HostsDat hostsDat,
									    HostGroupsDat hostGroupsDat,
									    HostGroupReportLinksDat hostGroupReportLinksDat,
									    HostReportLinksDat hostReportLinksDat,
									    Dictionary<uint, DataProviderCfg> dataProviderMappings )
			: base( reportCfg, cfg, hostsDat, hostGroupsDat, hostGroupReportLinksDat, hostReportLinksDat, dataProviderMappings )
		{
			// Host, group, link and data provider mappings go to the base; only ShowAll is taken
			// from the SM.LogManager configuration.
			this.showAll = cfg.ShowAll;
		}

		public override ReportTypes Type
		{
			get
			{
				return ReportTypes.AccountLockout;
			}
		}

		public override IReportDefinition Definition
		{
			get
			{
				return new AccountLockoutDefinition();
			}
		}

		public bool ShowAll
		{
			get
			{
				return showAll;
			}

			set
			{
				// Only a real change marks the configuration dirty; assigning the current value
				// leaves isDirty as it was.
				if( showAll != value )
				{
					showAll = value;
					isDirty = true;
				}
			}
		}

		public override void SerializeOut( BinaryWriter bw )
		{
			// Base data goes first so the BinaryReader constructor meets the fields in the same
			// order.
			base.SerializeOut( bw );
			bw.Write( VERSION_1 );
			bw.Write( showAll );
			// Once written the configuration counts as saved, so both flags are cleared.
			isNew = false;
			isDirty = false;
		}

		public override void SetDefaultValues()
		{
			base.SetDefaultValues();
			// Set through the property, so isDirty is raised if the base defaults left showAll
			// false.
			ShowAll = true;
		}

		public override string[] GetUsers()
		{
			Dictionary<string, string> users = new Dictionary<string, string>();
			// The date window is recomputed from the current time on every call, before any query
			// uses After and Before.
			dateCriteriaCfg.UpdateTimes( DateTime.Now );
			Status( Priority.Info, string.Format( "Querying available users...  Date Range: {0}", dateCriteriaCfg ) );
			List<int> eventIds = new List<int>();
			eventIds.AddRange( new int[] { 644, 671, 4740, 4767 } );

			foreach( RepositoryEventLogId repLogId in GetRepLogIds() )
			{
				// This check sits outside the try, so cancellation escapes the per-log handler and
				// ends the whole call.
				if( signalStop )
				{
					throw new Exception( CANCELED_MSG );
				}

				try
				{
					Status( Priority.Info, string.Format( "Querying the log repository for account logon events...  Computer: {0}", repLogId.Host ) );
					IRepositoryEventLog repositoryLog = EventLogRepositoryFactory.Create( repLogId.Host, repLogId.Log, repLogId.DataProviderCfg );
					List<CBEventLogEntry> entries = repositoryLog.GetEntries( eventIds, dateCriteriaCfg.After, dateCriteriaCfg.Before );
					Status( Priority.Info, string.Format( "Query complete.  Parsing messages...  Computer: {0}  Entries: {1}", repositoryLog.Host, entries.Count ) );

					foreach( CBEventLogEntry entry in entries )
					{
						string userName = null;

						// Events 644 and 671 name the account in TargetAccountName, 4740 and 4767
						// in AccountName; any other id leaves userName null and the entry is
						// ignored.
						switch( entry.EventId )
						{
							case 644:
							{
								SecurityEntry644 item = new SecurityEntry644( entry );
								userName = item.TargetAccountName;
								break;
							}
							case 671:
							{
								SecurityEntry671 item = new SecurityEntry671( entry );
								userName = item.TargetAccountName;
								break;
							}
							case 4740:
							{
								SecurityEntry4740 item = new SecurityEntry4740( entry );
								userName = item.AccountName;
								break;
							}
							case 4767:
							{
								SecurityEntry4767 item = new SecurityEntry4767( entry );
								userName = item.AccountName;
								break;
							}
						}

						if( userName != null )
						{
							// Duplicates are found case-insensitively and the first spelling wins:
							// seeing "Bob" then "BOB" keeps "Bob".
							string key = userName.ToLower();

							if( !users.ContainsKey( key ) )
							{
								users.Add( key, userName );
							}
						}
					}
				}
				catch( Exception e )
				{
					// A failure on one log is reported and the loop moves on, so the list can come
					// from only some of the logs.
					Status( Priority.Error, e.Message );
				}
			}

			// Names are sorted by default string order using their stored spelling.
			return users.Values.OrderBy( ( i ) => { return i; } ).ToArray();
		}

		public override string[] GetUsers( IWin32Window owner )
		{
			GetSecurityEventLogUsersBackgroundStatusForm form = new GetSecurityEventLogUsersBackgroundStatusForm( this );

			// Any dialog result other than OK, such as a cancel, yields null rather than an empty
			// array.
			if( DialogResult.OK != form.ShowDialog( owner ) )
			{
				return null;
			}

			return form.Value;
		}

		public AccountLockoutEntry[] GetEntries()
		{
			dateCriteriaCfg.UpdateTimes( DateTime.Now );
			Status( Priority.Info, string.Format( "Starting account lockout report...  Date Range: {0}", dateCriteriaCfg ) );
			// Shared by every IncludeUser call in this run, across all logs.
			Dictionary<string, bool> includeUser = new Dictionary<string, bool>();
			// Keyed by repository host, then by account name with the default case-sensitive
			// comparer, unlike the lowercased keys in GetUsers.
			Dictionary<string, Dictionary<string, AccountLockoutEntry>> entrieSets = new Dictionary<string, Dictionary<string, AccountLockoutEntry>>();
			List<int> eventIds = new List<int>();
			eventIds.AddRange( new int[] { 644, 671, 4740, 4767 } );

			foreach( RepositoryEventLogId repLogId in GetRepLogIds() )
			{
				if( signalStop )
				{
					throw new Exception( CANCELED_MSG );
				}

				try
				{
					Status( Priority.Info, string.Format( "Querying the log repository for account lockout events...  Computer: {0}", repLogId.Host ) );
					IRepositoryEventLog repositoryLog = EventLogRepositoryFactory.Create( repLogId.Host, repLogId.Log, repLogId.DataProviderCfg );
					List<CBEventLogEntry> entries = repositoryLog.GetEntries( eventIds, dateCriteriaCfg.After, dateCriteriaCfg.Before );
					Status( Priority.Info, string.Format( "Query complete.  Parsing messages...  Computer: {0}  Entries: {1}", repLogId.Host, entries.Count ) );

					if( entries.Count > 0 )
					{
						Dictionary<string, AccountLockoutEntry> entrySetsEntry = null;

						// Logs that resolve to the same RepositoryHost share one set, so an
						// account's events from them merge into a single AccountLockoutEntry.
						if( !entrieSets.ContainsKey( repositoryLog.RepositoryHost ) )
						{
							entrySetsEntry = new Dictionary<string, AccountLockoutEntry>();
							entrieSets.Add( repositoryLog.RepositoryHost, entrySetsEntry );
						}
						else
						{
							entrySetsEntry = entrieSets[repositoryLog.RepositoryHost];
						}

						foreach( CBEventLogEntry entry in entries )
						{
							// Thrown inside the try, this ends parsing of the current log via the
							// handler below; the check at the top of the loop then ends the run.
							if( signalStop )
							{
								throw new Exception( CANCELED_MSG );
							}

							// Only entries that dayTimeXCfg does not match are processed.
							if( !dayTimeXCfg.IsMatch( entry.DateTime ) )
							{
								switch( entry.EventId )
								{
									case 644:
									{
										SecurityEntry644 item = new SecurityEntry644( entry );

										if( !IncludeUser( includeUser, item.TargetAccountName ) )
										{
											// Inside the switch, continue moves the foreach to the
											// next entry.
											continue;
										}

										// The first event for an account creates its entry; later
										// events for the same account are appended to it.
										if( !entrySetsEntry.ContainsKey( item.TargetAccountName ) )
										{
											entrySetsEntry.Add( item.TargetAccountName, new AccountLockoutEntry( item ) );
										}
										else
										{
											entrySetsEntry[item.TargetAccountName].Append( item );
										}

										break;
									}
									case 671:
									{
										SecurityEntry671 item = new SecurityEntry671( entry );

										if( !IncludeUser( includeUser, item.TargetAccountName ) )
										{
											continue;
										}

										if( !entrySetsEntry.ContainsKey( item.TargetAccountName ) )
										{
											entrySetsEntry.Add( item.TargetAccountName, new AccountLockoutEntry( item ) );
										}
										else
										{
											entrySetsEntry[item.TargetAccountName].Append( item );
										}

										break;
									}
									case 4740:
									{
										SecurityEntry4740 item = new SecurityEntry4740( entry );

										if( !IncludeUser( includeUser, item.AccountName ) )
										{
											continue;
										}

										if( !entrySetsEntry.ContainsKey( item.AccountName ) )
										{
											entrySetsEntry.Add( item.AccountName, new AccountLockoutEntry( item ) );
										}
										else
										{
											entrySetsEntry[item.AccountName].Append( item );
										}

										break;
									}
									case 4767:
									{
										SecurityEntry4767 item = new SecurityEntry4767( entry );

										if( !IncludeUser( includeUser, item.AccountName ) )
										{
											continue;
										}

										if( !entrySetsEntry.ContainsKey( item.AccountName ) )
										{
											entrySetsEntry.Add( item.AccountName, new AccountLockoutEntry( item ) );
										}
										else
										{
											entrySetsEntry[item.AccountName].Append( item );
										}

										break;
									}
								}
							}
						}
					}
				}
				catch( Exception e )
				{
					Status( Priority.Error, e.Message );
				}
			}

			if( showAll )
			{
				// Flattens every host's accounts and orders by DisplayHost then Account; the
				// anonymous pair only carries the entry through to select.
				return ( from a in entrieSets.Values.SelectMany( ( i ) => { return i.Values; },
																 ( i, n ) => new
																			 {
																				 i,
																				 n
																			 } )
						 orderby a.n.Entry.DisplayHost,
							 a.n.Account
						 select a.n ).ToArray();
			}

			// Same ordering, keeping only accounts whose LockedOut is true.
			return ( from a in entrieSets.Values.SelectMany( ( i ) => { return i.Values; },
															 ( i, n ) => new
																		 {
																			 i,
																			 n
																		 } )
					 where a.n.LockedOut
					 orderby a.n.Entry.DisplayHost,
						 a.n.Account
					 select a.n ).ToArray();
		}

		public override ReportResult Execute()
		{
			// Clears any earlier stop request so a previous cancel does not abort this run.
			signalStop = false;
			ReportResult result = new ReportResult();

			try
			{
				AccountLockoutReportActionData data = new AccountLockoutReportActionData( this );
				data.Entries = GetEntries();

				if( reportCfg.DropEmptyReports )
				{
					if( data.Entries == null ||
						data.Entries.Length == 0 )
					{
						Status( Priority.Notice, Resources.STR_DROPPED_EMPTY_REPORT );
						// An empty report returns a result with no exception, and no action fires.
						return result;
					}
				}

				foreach( uint actionId in reportCfg.CompleteActionIdsCfg.Ids )
				{
					if( signalStop )
					{
						throw new Exception( CANCELED_MSG );
					}

					try
					{
						// The same data object is reused, with ActionId set before each action
						// runs.
						data.ActionId = actionId;
						ActionCfg actionCfg = reportCfg.Dats.ActionsDat.GetItem( actionId );

						// Ids with no matching action are skipped without a message.
						if( actionCfg != null )
						{
							actionCfg.Execute( data, reportCfg.Dats.CommonHtmlTemplatesDat.AccountLockoutReport.FullPath, this );
						}
					}
					catch( Exception e )
					{
						// A failing action is reported and the remaining actions still run.
						Status( Priority.Error, string.Format( "Unable to fire action.  {0}", e.Message ) );
					}
				}
			}
			catch( Exception e )
			{
				// Any other failure, cancellation included, is returned in the result instead of
				// thrown.
				result.Exception = e;
			}

			return result;
		}

		void IGetSecurityEventLogUsersBackgroundStatus.RunAsync( GetSecurityEventLogUsersBackgroundStatusForm owner, IFunctionObserver observer )
		{
			// Returns at once; the form and observer travel to the worker in an object array.
			ThreadPool.QueueUserWorkItem( new WaitCallback( GetUsersThread ), new object[] { owner, observer } );
		}

		private void GetUsersThread( object userData )
		{
			try
			{
				object[] args = ( object[] )userData;
				GetSecurityEventLogUsersBackgroundStatusForm owner = ( GetSecurityEventLogUsersBackgroundStatusForm )args[0];
				IFunctionObserver observer = ( IFunctionObserver )args[1];

				try
				{
					// The user list comes from the IPC client, not from the local GetUsers, and is
					// handed to the form through OnComplete.
					owner.OnComplete( reportCfg.Dats.IpcClient.GetSecurityEventLogUsers( reportCfg, observer ) );
				}
				catch( Exception e )
				{
					// Errors from the query go back to the form through OnError.
					owner.OnError( e );
				}
			}
			catch( Exception e )
			{
				// Catches failures in the casts or in OnComplete and OnError themselves, since an
				// unhandled exception on a thread-pool thread would end the process.
				Logger.LogUnhandledException( e );
			}
		}
	}
}
