/*
 * Relays log-repository, event-log, syslog, text-log, SNMP-trap, monitor and alert operations from
 * the view model to remote objects by calling InvokeMethodAsync with an object id taken from cd, a
 * method name and an argument array whose first element is always this. UI-facing methods open a
 * document view, first scanning DocumentVMs for an existing view of the same kind and target and
 * re-showing it instead of adding a duplicate. Real-time watchers follow a fixed order: subscribe
 * to an event to obtain a subscription id, pass that id to the server-side subscribe or tail call,
 * change filters or pages with the same id, and unsubscribe when done. The incoming state and
 * child-node callbacks update the host, template, report and auto-config collections and then
 * raise the public events.
 */
#region

using MonitorLibrary.DataProvider.Data;
using ServerManagerLibrary.ConfigModels.LogFilterModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using XPlatformShared;
using XPlatformShared.DataMonitors;
using XPlatformShared.LogDisplayFilter;
using XPlatformShared.Node;
using XPlatformShared.Protocols;

#endregion
namespace ServerManagerLibrary
{
	public partial class MainViewModel : BaseViewModel
	{
		// *******************************************************
		#region *** Repository ***
		public Task ReseedAsync( LogRepositoryLogModel model, OnProgressDelegate progressCallback, CancellationTokenSource cts )
		{
			// The task from InvokeMethodAsync is returned without awaiting, so the caller sees
			// completion, faults and cancellation through cts directly; cd?. passes a null object
			// id instead of throwing when cd is null.
			return InvokeMethodAsync( cd?.LogRepositoryOid, "Reseed", new object[] { this, model }, progressCallback, cts );
		}

		#region EventReader Interface
		public async Task<TableMetaDataModel> GetTableSummaryAsync( LogRepositoryLogModel model )
		{
			// The awaited object is cast to the expected type, so a result of another type throws
			// InvalidCastException here; every typed getter below works the same way.
			return ( TableMetaDataModel )await InvokeMethodAsync( cd?.LogRepositoryOid, "GetTableMetaData", new object[] { this, model }, null, null );
		}
		#endregion

		#region Event Log Management
		public async Task<string[]> GetEventLogs( uint hostId, bool applicationLogs )
		{
			// This query goes to HostsOid rather than LogRepositoryOid; applicationLogs is
			// forwarded unchanged to select which set of log names comes back.
			return ( string[] )await InvokeMethodAsync( cd?.HostsOid, nameof( GetEventLogs ), new object[] { this, hostId, applicationLogs }, null, null );
		}

		public async Task<EventLogLevelSummary> GetEventLogLevelSummary( LogRepositoryLogModel model )
		{
			return ( EventLogLevelSummary )await InvokeMethodAsync( cd?.LogRepositoryOid, nameof( GetEventLogLevelSummary ), new object[] { this, model }, null, null );
		}

		public async Task<TopEventsSummary> GetEventLogTopEventsSummary( LogRepositoryLogModel model, DateRangeTypes dateRange, CancellationTokenSource cts = null )
		{
			// The enum is cast to int before it is put in the argument array, so the remote side
			// receives a plain number rather than a DateRangeTypes value.
			return ( TopEventsSummary )await InvokeMethodAsync( cd?.LogRepositoryOid, nameof( GetEventLogTopEventsSummary ), new object[] { this, model, ( int )dateRange }, null, cts );
		}

		public async Task<XPlatformShared.Data.DataTableEx> GetDetailedSummary( LogRepositoryLogModel model, CancellationTokenSource cts = null )
		{
			return ( XPlatformShared.Data.DataTableEx )await InvokeMethodAsync( cd?.LogRepositoryOid, nameof( GetDetailedSummary ), new object[] { this, model }, null, cts );
		}

		public async Task<TableReadResponse> GetEventLogTable( DataProviderModel dataProvider, HostModel host, string log, EventLogReaderParams readerParams, OnProgressDelegate progressCallback )
		{
			// dataProvider and host are dereferenced here, so a null for either throws before any
			// remote call; only the id and host name are sent, followed by a trailing true.
			return ( TableReadResponse )await InvokeMethodAsync( cd?.LogRepositoryOid, nameof( GetEventLogTable ), new object[] { this, dataProvider.Id, host.Name, log, readerParams, true }, progressCallback, null );
		}
		#endregion

		#region Imported EVT Files
		public void ImportEvtFiles()
		{
			// A null or empty selection means the user picked nothing, and the method returns
			// without opening an import document.
			var fnames = Commands.GetEvtFilenames( this );
			if( fnames == null || fnames.Length == 0 )
			{
				return;
			}

			var vm = new ImportEvtDocViewModel
			{
				Title = Resources.EVT_IMPORT_TITLE
			};
			vm.AddFileNames( fnames );

			// The import document only collects the files; the actual import is started later
			// through the overload below, using this view model.
			AddDocView( vm, true );
		}

		public async Task ImportEvtFiles( ImportEvtDocViewModel vm, OnProgressDelegate onProgressDelegate )
		{
			// The file list is copied to an array, and a null FilterId is sent as 0, e.g. FilterId
			// null becomes (uint)0 and FilterId 5 becomes 5u.
			await InvokeMethodAsync( cd?.LogRepositoryOid,
				"ImportEvtFile",
				new object[]
				{
					this,
					vm.FileNames.ToArray(),
					vm.Clear,
					vm.OverrideHost,
					vm.Host,
					vm.LogType,
					( uint )(vm.FilterId ?? 0)
				},
				onProgressDelegate,
				null );
		}

		public async Task CancelEvtFileImport( ImportEvtDocViewModel vm, OnProgressDelegate onProgressDelegate )
		{
			// Only vm.CommandId identifies the import to stop, so it must be the id of the running
			// import; no progress callback is passed.
			await InvokeMethodAsync( cd?.LogRepositoryOid,
				nameof( CancelEvtFileImport ),
				new object[]
				{
					this,
					vm.CommandId
				},
				null,
				null );
		}
		#endregion

		#region LogType specific views
		public void ViewDetail( LogRepositoryLogViewModel vm )
		{
			// LogTypes not listed here fall to the default and open nothing; TextLog, CSV and W3C
			// share one text view, and Monitor, DirectoryService and Audit share the monitor view.
			switch( vm.LogType )
			{
			case LogTypes.EventLog:
				ViewEventLogDetail( vm );
				break;
			case LogTypes.Syslog:
				ViewSyslogDetail( vm );
				break;
			case LogTypes.TextLog:
			case LogTypes.CSV:
			case LogTypes.W3C:
				ViewTextLogDetail( vm );
				break;
			case LogTypes.GraphAuditLog:
				ViewGraphAuditLogDetail( vm );
				break;
			case LogTypes.SnmpTrap:
				ViewSnmpTrapDetail( vm );
				break;
			case LogTypes.Monitor:
			case LogTypes.DirectoryService:
			case LogTypes.Audit:
				ViewMonitorDetail( vm );
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// If a View for the specified LogRepositoryLogModel
		/// is already open switch to it, otherwise create the View
		/// and open it
		/// </summary>
		/// <param name="vm"></param>
		private void ViewEventLogDetail( LogRepositoryLogViewModel vm )
		{
			// Only documents of the event-log type are compared, and the match uses vm.Equals, so
			// two view models count as the same log only as far as their Equals says so.
			foreach( var doc in DocumentVMs )
			{
				var evt = doc as EventLogRepositoryLogDocViewModel;
				if( evt != null )
				{
					if( evt.VM.Equals( vm ) )
					{
						OpenDocumentView( doc, true );
						return;
					}
				}
			}
			// Reached only when no open event-log document matched; the new view gets focus
			// because true is passed.
			AddDocView( new EventLogRepositoryLogDocViewModel( vm ), true );
		}

		private void ViewSyslogDetail( LogRepositoryLogViewModel vm )
		{
			// Same find-or-create pattern as the event-log case, restricted to syslog documents.
			foreach( var doc in DocumentVMs )
			{
				var syslog = doc as SyslogRepositoryLogDocViewModel;
				if( syslog != null )
				{
					if( syslog.VM.Equals( vm ) )
					{
						OpenDocumentView( doc, true );
						return;
					}
				}
			}
			AddDocView( new SyslogRepositoryLogDocViewModel( vm ), true );
		}

		private void ViewTextLogDetail( LogRepositoryLogViewModel vm )
		{
			// Same find-or-create pattern, restricted to text-log documents.
			foreach( var doc in DocumentVMs )
			{
				var text = doc as TextLogRepositoryLogDocViewModel;
				if( text != null )
				{
					if( text.VM.Equals( vm ) )
					{
						OpenDocumentView( doc, true );
						return;
					}
				}
			}
			AddDocView( new TextLogRepositoryLogDocViewModel( vm ), true );
		}

		private void ViewGraphAuditLogDetail( LogRepositoryLogViewModel vm )
		{
			// Same find-or-create pattern, restricted to graph audit log documents.
			foreach( var doc in DocumentVMs )
			{
				var textLog = doc as GraphAuditLogRepositoryLogDocViewModel;
				if( textLog != null )
				{
					if( textLog.VM.Equals( vm ) )
					{
						OpenDocumentView( doc, true );
						return;
					}
				}
			}
			AddDocView( new GraphAuditLogRepositoryLogDocViewModel( vm ), true );
		}

		private void ViewSnmpTrapDetail( LogRepositoryLogViewModel vm )
		{
			// Same find-or-create pattern, restricted to SNMP trap documents.
			foreach( var doc in DocumentVMs )
			{
				var snmptrap = doc as SnmpTrapRepositoryLogDocViewModel;
				if( snmptrap != null )
				{
					if( snmptrap.VM.Equals( vm ) )
					{
						OpenDocumentView( doc, true );
						return;
					}
				}
			}
			AddDocView( new SnmpTrapRepositoryLogDocViewModel( vm ), true );
		}

		private void ViewMonitorDetail( LogRepositoryLogViewModel vm )
		{
			// Same find-or-create pattern, restricted to monitor log documents.
			foreach( var doc in DocumentVMs )
			{
				var monitorLog = doc as MonitorRepositoryLogDocViewModel;
				if( monitorLog != null )
				{
					if( monitorLog.VM.Equals( vm ) )
					{
						OpenDocumentView( doc, true );
						return;
					}
				}
			}
			AddDocView( new MonitorRepositoryLogDocViewModel( vm ), true );
		}
		#endregion

		#region EventViewer - Local or Consolidated
		private void ViewConsolidatedEventLogDataTable( LogRepositoryLogViewModel logVM )
		{
			// A null options result ends the method without opening a table view; the same
			// options-then-open pattern is used by the other consolidated viewers below.
			var options = Commands.GetEventLogViewerOptionsViewModel( true );
			if( options == null )
			{
				return;
			}

			var docVM = new EventLogTableDocViewModel( logVM, options );
			AddDocView( docVM, true );
		}
		#endregion

		#region EventViewer - Local or Remote
		public void WatchEventLog( LogRepositoryLogViewModel vm )
		{
			// Unlike the detail views, an existing real-time view is matched by host and log name,
			// so one watcher per host and log pair is shown.
			foreach( var doc in DocumentVMs )
			{
				var watchEVentLog = doc as RealTimeEventLogDocViewModel;
				if( watchEVentLog != null )
				{
					if( watchEVentLog.VM.Model.Host == vm.Model.Host
					 && watchEVentLog.VM.Model.Log == vm.Model.Log )
					{
						OpenDocumentView( doc, true );
						return;
					}
				}
			}
			// create the view
			AddDocView( new RealTimeEventLogDocViewModel( vm ), true );
		}

		public async Task<uint> SubscribeToEventLogWatcherOid( string host, string log, OnEventTriggeredDelegate callback )
		{
			// The event subscription comes first because the subscription id it returns is the key
			// the server-side subscribe call needs.
			var subscriptionId = await SubscribeAsync( cd?.EventLogWatcherOid, $"{nameof( EventLogWatcher.EntriesReceivedEvent )}", callback );
			// The watcher is then told which host and log to feed to that subscription id; the
			// same id is later used for filters and unsubscribing.
			await InvokeMethodAsync( cd?.EventLogWatcherOid, nameof( EventLogWatcher.SubscribeToEventLog ), new object[] { this, subscriptionId, host, log }, null, null );
			return subscriptionId;
		}

		public async Task UnsubscribeFromEventLogWatcherOid( uint subscriptionId )
		{
			// A subscription id of 0 is treated as no subscription, and nothing is sent while
			// disconnected; the local event is removed before the server-side unsubscribe.
			if( IsConnected && subscriptionId > 0 )
			{
				await UnSubscribeFromEventAsync( cd?.EventLogWatcherOid, subscriptionId );
				await InvokeMethodAsync( cd?.EventLogWatcherOid, nameof( EventLogWatcher.UnSubscribeFromEventLog ), new object[] { this, subscriptionId }, null, null );
			}
		}

		public async Task SetEventLogFilter( uint subscriptionId, bool info, bool warn, bool crit, bool successAudit, bool failureAudit, FilterModel filterModel )
		{
			// A null filter is replaced by an empty FilterModel so the remote call always receives
			// a filter object.
			if( filterModel == null )
			{
				filterModel = new FilterModel();
			}

			await InvokeMethodAsync( cd?.EventLogWatcherOid,
				nameof( EventLogReader.ReadSetFilter ),
				new object[]
				{
					this,
					subscriptionId,
					info,
					warn,
					crit,
					successAudit,
					failureAudit,
					filterModel
				},
				null,
				null );
		}
		#endregion

		#region EventViewer - Locally
		public void ViewLocalEventLogFile( LocalEventLogEntryDayCollectionDetailViewModel vm )
		{
			// The given view model is added directly as the document; no search for an already
			// open one is made.
			AddDocView( vm, true );
		}
		#endregion

		#region Syslog Server Management
		public async Task<SyslogPrioritySummary> GetSyslogPrioritySummary( LogRepositoryLogModel model )
		{
			return ( SyslogPrioritySummary )await InvokeMethodAsync( cd?.LogRepositoryOid, nameof( GetSyslogPrioritySummary ), new object[] { this, model }, null, null );
		}

		public async Task<SyslogFacilitySummary> GetSyslogFacilitySummary( LogRepositoryLogModel model )
		{
			return ( SyslogFacilitySummary )await InvokeMethodAsync( cd?.LogRepositoryOid, nameof( GetSyslogFacilitySummary ), new object[] { this, model }, null, null );
		}

		public async Task<SyslogRepositoryReadResponse> GetSyslogEntries( DataProviderModel dataProvider, HostModel host, ReaderParams readerParams, OnProgressDelegate progressCallback )
		{
			// host is dereferenced for its name, so a null host throws before the call.
			return ( SyslogRepositoryReadResponse )await InvokeMethodAsync( cd?.LogRepositoryOid, nameof( GetSyslogEntries ), new object[] { this, dataProvider.Id, host.Name, readerParams, true }, progressCallback, null );
		}

		public async Task<TableReadResponse> GetSyslogTable( DataProviderModel dataProvider, HostModel host, ReaderParams readerParams, OnProgressDelegate progressCallback )
		{
			return ( TableReadResponse )await InvokeMethodAsync( cd?.LogRepositoryOid, nameof( GetSyslogTable ), new object[] { this, dataProvider.Id, host.Name, readerParams, true }, progressCallback, null );
		}
		#endregion

		#region SyslogViewer - Local or Consolidated
		private void ViewConsolidatedSyslogDataTable( LogRepositoryLogViewModel logVM )
		{
			var options = Commands.GetSyslogViewerOptionsViewModel( true );
			if( options == null )
			{
				return;
			}

			var docVM = new SyslogTableDocViewModel( logVM, options );
			AddDocView( docVM, true );
		}
		#endregion

		#region SyslogViewer - Local or Remote
		public void WatchSyslog( LogRepositoryLogViewModel vm, bool focus = true )
		{
			// Real-time syslog views are matched by comparing the open view's model name with
			// vm.Model.Host, so there is one syslog watcher per host regardless of log.
			foreach( var doc in DocumentVMs )
			{
				var watchSyslog = doc as RealTimeSyslogDocViewModel;
				if( watchSyslog != null )
				{
					if( watchSyslog.VM.Model.Name == vm.Model.Host )
					{
						OpenDocumentView( doc, focus );
						return;
					}
				}
			}
			// create the view
			AddDocView( new RealTimeSyslogDocViewModel( vm.HostModel ), focus );
		}

		/// <summary>
		/// Wraps the real-time view model in a syslog log view model named "Syslog" so that it goes
		/// through the same duplicate check as the overload above.
		/// </summary>
		public void WatchSyslog( RealTimeSyslogViewModel vm, bool focus = true )
		{
			var logVM = new LogRepositoryLogViewModel( vm.Parent, LogTypes.Syslog, vm.HostModel, "Syslog" );
			WatchSyslog( logVM, focus );
		}

		public async Task<uint> SubscribeToSyslogServerOid( string host, OnEventTriggeredDelegate callback )
		{
			// Same order as the event-log watcher: subscribe to the event, then register the host
			// with the syslog server under the returned id.
			var subscriptionId = await SubscribeAsync( cd?.SyslogServerOid, $"{nameof( SyslogServer.EntriesReceivedEvent )}", callback );
			await InvokeMethodAsync( cd?.SyslogServerOid, nameof( SyslogServer.SubscribeToSyslog ), new object[] { this, subscriptionId, host }, null, null );
			return subscriptionId;
		}

		public async Task UnsubscribeFromSyslogServerOid( uint subscriptionId )
		{
			// Guarded like the event-log unsubscribe: id 0 or no connection sends nothing.
			if( IsConnected && subscriptionId > 0 )
			{
				await UnSubscribeFromEventAsync( cd?.SyslogServerOid, subscriptionId );
				await InvokeMethodAsync( cd?.SyslogServerOid, nameof( SyslogServer.UnSubscribeFromSyslog ), new object[] { this, subscriptionId }, null, null );
			}
		}

		public async Task SetSyslogFilter( uint subscriptionId, bool info, bool warn, bool crit, FilterModel filterModel )
		{
			// The three severity flags and the filter are sent together, so a caller changing one
			// must pass the current values of the others.
			if( filterModel == null )
			{
				filterModel = new FilterModel();
			}

			await InvokeMethodAsync( cd?.SyslogServerOid,
				nameof( SyslogReader.ReadSetFilter ),
				new object[]
				{
					this,
					subscriptionId,
					info,
					warn,
					crit,
					filterModel
				},
				null,
				null );
		}
		#endregion

		#region TextLog Management
		public async Task<TableReadResponse> GetTextLogTable( DataProviderModel dataProvider, HostModel host, string mask, string log, TextLogReaderParams readerParams, OnProgressDelegate progressCallback )
		{
			// Here a null dataProvider is tolerated and sent as id 0, but host is still
			// dereferenced and must not be null.
			return ( TableReadResponse )await InvokeMethodAsync( cd?.LogRepositoryOid, nameof( GetTextLogTable ), new object[] { this, dataProvider?.Id ?? 0, host.Name, mask, log, readerParams, true }, progressCallback, null );
		}
		#endregion

		#region TextLogViewer
		private void ViewConsolidatedTextLog( LogRepositoryLogViewModel logVM )
		{
			var options = Commands.GetTextLogViewerOptionsViewModel( true );
			if( options == null )
			{
				return;
			}

			var docVM = new TextLogTableDocViewModel( logVM, options );
			AddDocView( docVM, true );
		}
		#endregion

		#region RealTimeTextLog - Local or Remote
		public void WatchTextLog( LogRepositoryLogViewModel vm, EntryPatternModel entryPatternModel, bool focus = true, bool tail = true )
		{
			// Real-time text views are matched only by log path, so the same path on another host
			// reuses the open view.
			foreach( var doc in DocumentVMs )
			{
				var watchTail = doc as RealTimeTextLogDocViewModel;
				if( watchTail != null )
				{
					if( watchTail.VM.Model.Log == vm.Model.Log )
					{
						OpenDocumentView( doc, focus );
						return;
					}
				}
			}
			// create the view
			AddDocView( new RealTimeTextLogDocViewModel( vm, entryPatternModel, tail ), focus );
		}

		public void WatchTextLog( FileInfo fi, EntryPatternModel entryPatternModel, bool tail = true )
		{
			// The host is taken from the file's full path through Share; the log model gets id 0
			// and the full path as its log, and no existing view is looked up.
			var share = new Share( fi.FullName );
			var logVM = new LogRepositoryLogViewModel( new LogRepositoryLogModel( 0, LogTypes.TextLog, share.Server, fi.FullName ) );
			AddDocView( new RealTimeTextLogDocViewModel( logVM, entryPatternModel, tail ), true );
		}

		public async Task<uint> SubscribeToRealTimeTextLog( OnEventTriggeredDelegate callback )
		{
			// Only the event subscription is made here; the file system starts sending entries
			// when Tail is called with the returned id.
			return await SubscribeAsync( cd?.FileSystemOid, $"{nameof( FileSystem.EntryReceivedEvent )}", callback );
		}

		/// <summary>
		/// Must be called after SubscribeToRealTimeTextLog, passing its id; a null filter is
		/// replaced by an empty one before sending.
		/// </summary>
		public async Task Tail( uint subscriptionId, string host, string log, EntryPatternModel entryPatternModel, FilterModel filterModel, int pageSize, bool tail )
		{
			if( filterModel == null )
			{
				filterModel = new FilterModel();
			}

			await InvokeMethodAsync( cd?.FileSystemOid,
				nameof( RealTimeTextLogReader.ReadTail ),
				new object[]
				{
					this,
					subscriptionId,
					host,
					log,
					entryPatternModel,
					filterModel,
					pageSize,
					tail
				},
				null,
				null );
		}

		public async Task CancelTail( uint subscriptionId )
		{
			// Removes the local event subscription and then cancels the tail on the file system;
			// id 0 or no connection does nothing.
			if( IsConnected && subscriptionId > 0 )
			{
				await UnSubscribeFromEventAsync( cd?.FileSystemOid, subscriptionId );
				await InvokeMethodAsync( cd?.FileSystemOid, nameof( RealTimeTextLogReader.ReadCancelTail ), new object[] { this, subscriptionId }, null, null );
			}
		}

		public async Task SetTextLogFilter( uint subscriptionId, FilterModel filterModel )
		{
			if( filterModel == null )
			{
				filterModel = new FilterModel();
			}

			await InvokeMethodAsync( cd?.FileSystemOid,
				nameof( TextLogReader.ReadSetFilter ),
				new object[]
				{
					this,
					subscriptionId,
					filterModel
				},
				null,
				null );
		}

		public async Task RePopulate( uint subscriptionId, int pageSize )
		{
			// The page methods below all use the tail subscription id and page size, so they only
			// make sense while a tail started by Tail is active.
			await InvokeMethodAsync( cd?.FileSystemOid, nameof( RealTimeTextLogReader.GetPage ), new object[] { this, subscriptionId, pageSize }, null, null );
		}

		public async Task ViewFirstPage( uint subscriptionId, int pageSize )
		{
			await InvokeMethodAsync( cd?.FileSystemOid, nameof( RealTimeTextLogReader.GetFirstPage ), new object[] { this, subscriptionId, pageSize }, null, null );
		}

		public async Task ViewNextPage( uint subscriptionId, int pageSize )
		{
			await InvokeMethodAsync( cd?.FileSystemOid, nameof( RealTimeTextLogReader.GetNextPage ), new object[] { this, subscriptionId, pageSize }, null, null );
		}

		public async Task ViewPreviousPage( uint subscriptionId, int pageSize )
		{
			await InvokeMethodAsync( cd?.FileSystemOid, nameof( RealTimeTextLogReader.GetPreviousPage ), new object[] { this, subscriptionId, pageSize }, null, null );
		}

		public async Task ViewLastPage( uint subscriptionId, int pageSize )
		{
			await InvokeMethodAsync( cd?.FileSystemOid, nameof( RealTimeTextLogReader.GetLastPage ), new object[] { this, subscriptionId, pageSize }, null, null );
		}
		#endregion

		#region GraphAuditLog Management
		private void ViewConsolidatedGraphAuditLog( LogRepositoryLogViewModel logVM )
		{
			// Same options-then-open pattern as the other consolidated viewers.
			var options = Commands.GetGraphAuditLogViewerOptionsViewModel( true );
			if( options == null )
			{
				return;
			}

			var docVM = new GraphAuditLogTableDocViewModel( logVM, options );
			AddDocView( docVM, true );
		}

		public async Task<TableReadResponse> GetGraphAuditLogTable( DataProviderModel dataProvider, HostModel host, string log, GraphAuditLogReaderParams readerParams, OnProgressDelegate onProgressDelegate )
		{
			// dataProvider and host are both dereferenced, so neither may be null.
			return ( TableReadResponse )await InvokeMethodAsync( cd?.LogRepositoryOid, nameof( GetGraphAuditLogTable ), new object[] { this, dataProvider.Id, host.Name, log, readerParams, true }, onProgressDelegate, null );
		}
		#endregion

		#region SnmpTrap Management
		private void ViewConsolidatedSnmpTraps( LogRepositoryLogViewModel logVM )
		{
			// Same options-then-open pattern as the other consolidated viewers.
			var options = Commands.GetSnmpTrapViewerOptionsViewModel( true );
			if( options == null )
			{
				return;
			}

			var docVM = new SnmpTrapTableDocViewModel( logVM, options );
			AddDocView( docVM, true );
		}

		public async Task<TableReadResponse> GetSnmpTrapTable( DataProviderModel dataProvider, HostModel host, SnmpTrapReaderParams readerParams, OnProgressDelegate progressCallback )
		{
			return ( TableReadResponse )await InvokeMethodAsync( cd?.LogRepositoryOid, nameof( GetSnmpTrapTable ), new object[] { this, dataProvider.Id, host.Name, readerParams, true }, progressCallback, null );
		}
		#endregion

		#region SnmpTrapViewer
		private void ViewConsolidatedSnmpTrap( LogRepositoryLogViewModel logVM )
		{
			var options = Commands.GetSnmpTrapViewerOptionsViewModel( true );
			if( options == null )
			{
				return;
			}

			var docVM = new SnmpTrapTableDocViewModel( logVM, options );
			AddDocView( docVM, true );
		}
		#endregion

		#region SnmpTrapViewer - Local or Remote
		public void WatchSnmpTrap( LogRepositoryLogViewModel vm, bool focus = true )
		{
			// SNMP trap watchers are matched by host, like the syslog watcher, so one view per
			// host is shown.
			foreach( var doc in DocumentVMs )
			{
				var watchSnmpTrap = doc as RealTimeSnmpTrapServerDocViewModel;
				if( watchSnmpTrap != null )
				{
					if( watchSnmpTrap.VM.Model.Name == vm.Model.Host )
					{
						OpenDocumentView( doc, focus );
						return;
					}
				}
			}
			// create the view
			AddDocView( new RealTimeSnmpTrapServerDocViewModel( vm.HostModel ), focus );
		}

		public async Task<uint> SubscribeToSnmpTrapServerOid( string host, OnEventTriggeredDelegate callback )
		{
			// Subscribe to the trap event first, then register the host with the trap server under
			// the returned id.
			var subscriptionId = await SubscribeAsync( cd?.SnmpTrapServerOid, $"{nameof( SnmpTrapServer.TrapReceivedEvent )}", callback );
			await InvokeMethodAsync( cd?.SnmpTrapServerOid, nameof( SnmpTrapServer.SubscribeToSnmpTraps ), new object[] { this, subscriptionId, host }, null, null );
			return subscriptionId;
		}

		public async Task UnsubscribeFromSnmpTrapServerOid( uint subscriptionId )
		{
			// Same guard as the other unsubscribe methods: no connection or id 0 sends nothing.
			if( IsConnected && subscriptionId > 0 )
			{
				await UnSubscribeFromEventAsync( cd?.SnmpTrapServerOid, subscriptionId );
				await InvokeMethodAsync( cd?.SnmpTrapServerOid, nameof( SnmpTrapServer.UnSubscribeFromSnmpTraps ), new object[] { this, subscriptionId }, null, null );
			}
		}

		public async Task SetSnmpTrapFilter( uint subscriptionId, FilterModel filterModel )
		{
			if( filterModel == null )
			{
				filterModel = new FilterModel();
			}

			await InvokeMethodAsync( cd?.SnmpTrapServerOid,
				nameof( SnmpTrapReader.ReadSetFilter ),
				new object[]
				{
					this,
					subscriptionId,
					filterModel
				},
				null,
				null );
		}
		#endregion

		#region MonitorStates & Logs
		public async Task<TableMetaDataModel> GetMonitorMetaData( LogRepositoryLogModel model, TemplateModel template )
		{
			// Only template.Id is sent, so template must not be null.
			return ( TableMetaDataModel )await InvokeMethodAsync( cd?.LogRepositoryOid, nameof( GetMonitorMetaData ), new object[] { this, model, template.Id }, null, null );
		}

		public async Task<TableReadResponse> GetMonitorTable( DataProviderModel dataProvider, HostModel host, TemplateModel template, ReaderParams readerParams, OnProgressDelegate progressCallback )
		{
			// dataProvider, host and template are all dereferenced before the call.
			return ( TableReadResponse )await InvokeMethodAsync( cd?.LogRepositoryOid, nameof( GetMonitorTable ), new object[] { this, dataProvider.Id, host.Name, template.Id, readerParams, true }, progressCallback, null );
		}
		#endregion

		#region MonitorReader - Local or Remote
		private void ViewConsolidatedMonitorDataTable( LogRepositoryLogViewModel logVM )
		{
			var options = Commands.GetMonitorViewerOptionsViewModel( true );
			if( options == null )
			{
				return;
			}

			var docVM = new MonitorTableDocViewModel( logVM, options );
			AddDocView( docVM, true );
		}
		#endregion

		public void AssignRetentionsToConsolidation( TemplateModel consolidation, List<TemplateViewModel> templateVMs )
		{
			// These casts throw InvalidCastException if the template's TypeModel is not a log
			// consolidation, or if a syslog consolidation's TypeModel is not a
			// SyslogConsolidationModel.
			var data = ( LogConsolidationModel )consolidation.TypeModel;
			// Only syslog consolidations are changed; any other log type leaves the consolidation
			// as it was.
			if( data.LogType == LogTypes.Syslog )
			{
				var logSYslog = ( SyslogConsolidationModel )data.TypeModel;
				foreach( var vm in templateVMs )
				{
					// Each template's id is added through AddId; an empty list adds nothing.
					logSYslog.RetentionIds.AddId( vm.Id );
				}
			}
		}
		#endregion

		// *******************************************************
		#region Chart History ***
		public void ViewHistory( IMonitorViewModel vm )
		{
			// Only monitor view models get a history view; anything else is ignored.
			if( vm.IsMonitor )
			{
				foreach( var doc in DocumentVMs )
				{
					var monitorDoc = doc as MonitorDocViewModel;
					if( monitorDoc != null )
					{
						// An open monitor history document is matched through
						// MonitorModel.HashCode, so two monitors with the same hash code share one
						// view.
						if( monitorDoc.VM.MonitorModel.HashCode == vm.MonitorModel.HashCode )
						{
							OpenDocumentView( monitorDoc, true );
							return;
						}
					}
				}

				AddDocView( new MonitorDocViewModel( vm ), true );
			}
		}

		public void ViewDoc( MonitorModel m )
		{
			foreach( var doc in DocumentVMs )
			{
				var monitorDoc = doc as MonitorDocViewModel;
				if( monitorDoc != null )
				{
					if( monitorDoc.VM.MonitorModel.HashCode == m.HashCode )
					{
						OpenDocumentView( monitorDoc, true );
						return;
					}
				}
			}

			// No parent is passed to the wrapping TemplateViewModel, which only carries the
			// monitor model for the document.
			AddDocView( new MonitorDocViewModel( new TemplateViewModel( null, m ) ), true );
		}

		public void CloseHistory( uint hostId, TemplateModel template )
		{
			// If the host id is not found, nothing is closed.
			var host = HostVMs.GetObjectModel( hostId );
			if( host != null )
			{
				CloseHistory( new MonitorModel( host, template ) );
			}
		}

		public void CloseHistory( HostModel host, uint templateId )
		{
			// If the template id is not found, nothing is closed.
			var template = TemplateVMs.GetObjectModel( templateId );
			if( template != null )
			{
				CloseHistory( new MonitorModel( host, template ) );
			}
		}

		private void CloseHistory( MonitorModel monitorModel )
		{
			foreach( var doc in DocumentVMs )
			{
				var monitorDoc = doc as MonitorDocViewModel;
				if( monitorDoc != null )
				{
					// The monitor model built by the public overloads is compared by HashCode with
					// each open history document, and only the first match is closed.
					if( monitorDoc.VM.MonitorModel.HashCode == monitorModel.HashCode )
					{
						CloseDocumentView( monitorDoc );
						return;
					}
				}
			}
		}
		#endregion

		// *******************************************************
		#region Stats, Alerts, Migration, StateReset & Test ***

		#region Update Stats
		public event OnStateUpdatedEventDelegate MonitorStateUpdatedEvent;
		public event OnStateUpdatedEventDelegate ReportStateUpdatedEvent;
		public event OnStateUpdatedEventDelegate AutoConfigStateUpdatedEvent;

		private void OnStateUpdatedEvent( uint[] keyIds, MonitorStatusModel status )
		{
			// keyIds must hold at least two elements, the host id first and the monitor id second,
			// or the indexing throws.
			var hostId = keyIds[0];
			var monitorId = keyIds[1];

			// The host and template collections are updated before the public event is raised, so
			// subscribers see collections that already reflect the new status.
			HostVMs.OnMonitorRunningStateUpdated( hostId, monitorId, status );
			TemplateVMs.OnMonitorRunningStateUpdated( hostId, monitorId, status );

			MonitorStateUpdatedEvent?.Invoke( keyIds, status );
		}

		private void OnReportStateUpdatedEvent( uint[] keyIds, MonitorStatusModel status )
		{
			// Only the first key is used as the report id; the whole keyIds array is still passed
			// on to subscribers.
			var reportId = keyIds[0];
			ReportVMs.OnRunningStateUpdated( reportId, status );

			ReportStateUpdatedEvent?.Invoke( keyIds, status );
		}

		private void OnAutoConfigStateUpdatedEvent( uint[] keyIds, MonitorStatusModel status )
		{
			// Same as the report case: keyIds[0] is the auto-config id.
			var autoConfigId = keyIds[0];
			AutoConfigVMs.OnRunningStateUpdated( autoConfigId, status );

			AutoConfigStateUpdatedEvent?.Invoke( keyIds, status );
		}
		#endregion

		#region Reset
		public async Task ResetState( object sender )
		{
			// The sender's type decides which remote object and which reset method are used; the
			// checks run in this order, and a sender of none of these types does nothing.
			var monitorTab = sender as MonitorStatusTabViewModel;
			if( monitorTab != null ) // reset monitor state
			{
				// A monitor tab resets one monitor, sent as a two-element array of host id then
				// template id.
				await InvokeMethodAsync( cd?.MonitorsOid, nameof( ResetState ), new object[]
				{
					this,
					new uint[]
					{
						monitorTab.VM.Host.Id, monitorTab.VM.Template.Id
					}
				}, null, null );
			}
			else
			{
				var templateVM = sender as TemplateViewModel;
				if( templateVM != null ) // reset template state
				{
					var host = templateVM.Host;
					// A template view model with a host resets that single monitor; without a host
					// it resets the template on every host through ResetTemplateState.
					if( host != null ) // reset specific template
					{
						await InvokeMethodAsync( cd?.MonitorsOid, nameof( ResetState ), new object[]
						{
							this,
							new uint[]
							{
								host.Id, templateVM.Id
							}
						}, null, null );
					}
					else // reset all templates
					{
						await InvokeMethodAsync( cd?.MonitorsOid, "ResetTemplateState", new object[] { this, templateVM.Id }, null, null );
					}
				}
				else
				{
					var hostVM = sender as HostViewModel;
					if( hostVM != null ) // reset host state
					{
						var template = hostVM.Template;
						// A host view model with a template resets that single monitor; without a
						// template it resets every monitor of the host through ResetHostState.
						if( template != null ) // reset specific monitor
						{
							await InvokeMethodAsync( cd?.MonitorsOid, nameof( ResetState ), new object[]
							{
								this,
								new uint[]
								{
									hostVM.Id, template.Id
								}
							}, null, null );
						}
						else // reset all monitors
						{
							await InvokeMethodAsync( cd?.MonitorsOid, "ResetHostState", new object[] { this, hostVM.Id }, null, null );
						}
					}
					else
					{
						var reportVM = sender as ReportViewModel;
						if( reportVM != null ) // reset reports
						{
							// Reports and auto configs are reset on their own remote objects, each
							// sent as a one-element id array.
							await InvokeMethodAsync( cd?.ReportsOid, nameof( ResetState ), new object[]
							{
								this,
								new uint[]
								{
									reportVM.Id
								}
							}, null, null );
						}
						else
						{
							var configVM = sender as AutoConfigViewModel;
							if( configVM != null ) // reset auto configs
							{
								await InvokeMethodAsync( cd?.AutoConfigsOid, nameof( ResetState ), new object[]
								{
									this,
									new uint[]
									{
										configVM.Id
									}
								}, null, null );
							}
						}
					}
				}
			}
		}
		#endregion

		#region Test
		public async Task<bool> Test( HostModel hostModel, TemplateModel templateModel, OnProgressDelegate progressCallback = null )
		{
			// The boolean progressCallback != null tells the remote side whether to report
			// progress; the result is unboxed to bool, so a null result throws.
			return ( bool )await InvokeMethodAsync( cd?.MonitorsOid,
				nameof( Test ),
				new object[]
				{
					this,
					hostModel.Id,
					templateModel,
					progressCallback != null
				},
				progressCallback,
				null );
		}
		#endregion

		#region ExecuteMonitor
		public async Task<SResultModel> ExecuteMonitorAndWait( HostModel hostModel, TemplateModel templateModel, OnProgressDelegate progressCallback = null )
		{
			// Sent to ManagersOid rather than MonitorsOid, with the same progress flag convention
			// as Test.
			return ( SResultModel )await InvokeMethodAsync( cd?.ManagersOid,
				nameof( ExecuteMonitorAndWait ),
				new object[]
				{
					this,
					hostModel.Id,
					templateModel,
					progressCallback != null
				},
				progressCallback,
				null );
		}

		public async Task<SResultModel> ExecuteTempMonitor( HostModel hostModel, TemplateModel templateModel )
		{
			// Same arguments as ExecuteMonitorAndWait minus the progress flag, and no callback is
			// given.
			return ( SResultModel )await InvokeMethodAsync( cd?.ManagersOid,
				nameof( ExecuteTempMonitor ),
				new object[]
				{
					this,
					hostModel.Id,
					templateModel
				},
				null,
				null );
		}
		#endregion

		#region Cancel
		public async Task Cancel( IMonitorViewModel monitorVM )
		{
			// The monitor to cancel is identified by host id and template id, so both Host and
			// Template must be set.
			await InvokeMethodAsync( cd?.MonitorsOid,
				nameof( Cancel ),
				new object[]
				{
					this,
					monitorVM.Host.Id,
					monitorVM.Template.Id
				},
				null,
				null );
		}
		#endregion

		#region Clear Alert
		public async Task ClearItemAlert( IMonitorViewModel vm, string key, string fileName = null )
		{
			// fileName defaults to null and is sent as is along with the key.
			await InvokeMethodAsync( cd?.MonitorsOid,
				nameof( ClearItemAlert ),
				new object[]
				{
					this,
					vm.Host.Id,
					vm.Template.Id,
					key,
					fileName
				},
				null,
				null );
		}

		public async Task ClearAlert( HostViewModel vm )
		{
			// A monitor clears the alert of one host and template pair on MonitorsOid; otherwise
			// the host's own alert is cleared on HostsOid using just the host id.
			if( vm.IsMonitor )
			{
				await InvokeMethodAsync( cd?.MonitorsOid,
					nameof( ClearAlert ),
					new object[]
					{
						this,
						new uint[]
						{
							vm.Model.Id, vm.Template.Id
						}
					},
					null,
					null );
			}
			else
			{
				await InvokeMethodAsync( cd?.HostsOid,
					nameof( ClearAlert ),
					new object[]
					{
						this,
						vm.Model.Id
					},
					null,
					null );
			}
		}

		public async Task ClearAlert( AutoConfigViewModel vm )
		{
			// The auto-config id is wrapped in a one-element array, matching the shape used by
			// ResetState for auto configs.
			await InvokeMethodAsync( cd?.AutoConfigsOid,
				nameof( ClearAlert ),
				new object[]
				{
					this,
					new uint[]
					{
						vm.Model.Id
					}
				},
				null,
				null );
		}
		#endregion
		#endregion

		// *******************************************************
		#region Download Log
		public Task DownloadLog( LogRepositoryLogViewModel logVM, OnProgressDelegate progressCallback = null )
		{
			// Returned without awaiting; only logVM.Model is sent, plus a flag telling the remote
			// side whether progress is wanted.
			return InvokeMethodAsync( cd?.LogRepositoryOid, nameof( DownloadLog ), new object[] { this, logVM.Model, progressCallback != null }, progressCallback, null );
		}
		#endregion

		// *******************************************************
		#region About
		/// <summary>
		/// Info from the collector that a child node was added
		/// to a host monitor.
		/// </summary>
		/// <param name="hostId"></param>
		/// <param name="nodeModel"></param>
		private void OnChildCreatedEvent( uint hostId, NodeModel nodeModel )
		{
			// A null node is ignored, so neither collection is updated.
			if( nodeModel == null )
			{
				return;
			}

			// The host collection must see the node before its Id is overwritten below.
			HostVMs.OnMonitorChildCreated( hostId, nodeModel );

			// The node's own id is saved and the node then carries the host id, e.g. hostId 7 and
			// node Id 42 gives TemplateVMs (42, node with Id 7); the Id is not restored
			// afterwards.
			var updatedShareOid = nodeModel.Id;
			nodeModel.Id = hostId;
			TemplateVMs.OnMonitorChildCreated( updatedShareOid, nodeModel );
		}

		private void OnChildDeletedEvent( uint hostId, NodeModel nodeModel )
		{
			if( nodeModel == null )
			{
				return;
			}

			// Same order as the created case: host collection first with the node unchanged, then
			// the id swap for the template collection.
			HostVMs.OnMonitorChildDeleted( hostId, nodeModel );

			var restoreShareOid = nodeModel.Id;
			nodeModel.Id = hostId;
			TemplateVMs.OnMonitorChildDeleted( restoreShareOid, nodeModel );
		}
		#endregion
	}
}
