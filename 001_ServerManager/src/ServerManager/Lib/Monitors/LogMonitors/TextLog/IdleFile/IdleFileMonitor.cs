/*
 * Checks whether each file matched by a configured mask has stayed unchanged for longer than that
 * mask's threshold. It turns the outcome into monitor states, actions and notifications. The
 * public Execute wraps the private Execute, which opens an SFTP client or an impersonation session
 * for the host, walks every mask and matching file, and builds one result item per file through
 * GetResultItem. Each item is compared with the item StateDat saved for the same mask key and file
 * name, so idle time builds up across runs. The fields maskCfg and fileName hold the file being
 * scanned; GetResultItem and the Status prefix read them, so they are set only inside that loop.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ServerManager.Lib.Data;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors;
using ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.IdleFile
{
	/// <summary>
	/// Summary description for IdleFileMonitor.
	/// </summary>
	public class IdleFileMonitor : BaseMonitor
	{
		/// <summary>
		/// Template settings and persisted state, both loaded in Initialize; StateDat keeps the
		/// previous run's items, which idle times are measured against.
		/// </summary>
		IdleFileTemplateCfg typeCfg;
		StateDat state;
        string fileName;
        MaskCfg maskCfg;
        /// <summary>
        /// sftpClient and imp last for one run of the private Execute, which creates one of them
        /// depending on SftpClientCfg.Enabled and disconnects and nulls it in its finally block.
        /// </summary>
        Renci.SshNet.SftpClient sftpClient;

        Security.Impersonation imp;
        
        public IdleFileMonitor( HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer )
            : base( hostCfg, templateCfg, startDateTime, observer ) 
		{
			Initialize( false );
		}

        protected override void Initialize( bool controlThread )
        {
			// The cast requires the template's base configuration to be an IdleFileTemplateCfg;
			// any other type throws InvalidCastException here.
			typeCfg = (IdleFileTemplateCfg)templateCfg.BaseCfg;
			state = (StateDat)TemplateFactory.GetState( hostCfg, templateCfg );
			
			SetIntervalTicks( controlThread );
		}

        protected override MonitorStates GetMonitorState()
        {
            return state.MonitorState;
        }

        protected override long GetNextTimeToExecute()
        {
            return state.NextTimeExecute;
        }

		public override void ClearMonitorState( DateTime now )
		{
			// Clearing uses the action rules that match the current state: Warning shares the
			// critical rules with Critical, Error uses the error rules, and any other state leaves
			// nothing to clear.
			switch( state.MonitorState )
			{
				case MonitorStates.Warning:
				case MonitorStates.Critical:
                    ClearMonitorState( typeCfg.CriticalActionsCfg.ActionRulesCfg, state, now );
					break;
				case MonitorStates.Error:
                    ClearMonitorState( typeCfg.ErrorActionsCfg.ActionRulesCfg, state, now );
					break;
			}
		}

		/// <summary>
		/// Runs one check and, when saveStateAndFireActions is set, saves state, fires recovery or
		/// alert actions and notifies listeners. A non-Boolean e counts as a synchronous call, and
		/// the observer is told of completion only for synchronous calls. An exception escaping the
		/// inner handling is logged, and the result built so far is returned.
		/// </summary>
		public override MonitorResult Execute( object e, bool saveStateAndFireActions, bool updateNextTime )
		{
			IdleFileResult result = new IdleFileResult();

			try
			{
				if( saveStateAndFireActions )
				{
                    // Subscribers hear the state from before the run with the flag true; after the
                    // run they get the new state with false.
                    MonitorStateSubscriptions.Fire( hostCfg, templateCfg, state.MonitorState, true );
				}

                bool synchrounousCall = true;
                if( e is Boolean )
                    synchrounousCall = (Boolean)e;

                try
				{
                    Status( Priority.Debug, "Executing..." );

                    // Per-file problems are kept in the items; if the collected result carries an
                    // exception, it is rethrown so the failure branch below handles states and
                    // actions.
                    result = Execute();
					if( result.Exception != null )
					{
						throw result.Exception;
					}

                    // Reaching here means nothing was thrown, so the whole result is reported as
                    // OK.
                    result.MonitorState = MonitorStates.OK;
					result.EndTime = DateTime.Now;

					if( saveStateAndFireActions )
					{
                        MonitorStateSubscriptions.Fire( hostCfg, templateCfg, result.MonitorState, false );

                        Boolean saveState = false;
                        Boolean notifyObservers = false;

						// The previous state decides what recovery means: after Warning, Critical
						// or Error the state is saved as recovered and recovery actions may fire;
						// after Disabled, Initialized or Clear listeners are only notified; after
						// OK neither happens.
						switch( state.MonitorState )
						{
							case MonitorStates.Disabled:
							case MonitorStates.Initialized:
							case MonitorStates.Clear:
								notifyObservers = true;
								break;
							case MonitorStates.Warning:
							case MonitorStates.Critical:
							case MonitorStates.Error:
								saveState = true;
								break;
						}

						// Read before SaveState, so the suppression choice uses the flag left by
						// the run that raised the alert.
						Boolean dropNextRecoveryAction = state.DropNextRecoveryAction;
						SaveState( state, result, saveState, updateNextTime );

						if( saveState || notifyObservers )
						{
                            // Are we recovering from an action?
                            IdleFileActionData tempRecoveryActionData = CreateRecoveryActionData( result );

							if( saveState )
							{
                                // Drop the recovery actions if the trigger that caused the alert
                                // also supressed the next action.
								if( dropNextRecoveryAction )
								{
									Status( Priority.Notice, Resources.STR_SUPPRESSING_RECOVERY_ACTIONS );
								}
								else
								{
									// Notify observers that this monitor has recovered.
									FireRecoveryActions( tempRecoveryActionData );
								}

								// Update the hierarchy's state.
								HierarchyHelper.MonitorRecovered( this );
							}

							// Notify observers of status
                            NotifyListeners( tempRecoveryActionData );
						}
					}

                    if( synchrounousCall )
                    {
                        observer.Complete( this );
                    }
				}
				catch( Exception ex )
				{
					// A stop in progress or a target going down ends the run here with the result
					// as it stands; both helpers get the synchronous flag so they can complete the
					// observer.
					if( CheckIsShuttingDown( result, synchrounousCall ) == true )
						return result;
                    if( CheckIsTargetShuttingDown( ex, result, synchrounousCall ) == true )
                        return result;

                    CheckManagementScope( ex ); 

					// An exception while the result has none came from outside the per-file
					// checks, for example cancellation or a FileNotFoundException from a mask
					// lookup, so the whole result becomes Error. Otherwise the states set from the
					// items stand, and only the end time is stamped.
					if( result.Exception == null )
					{
						Status( Priority.Error, ex.Message );
						result.Exception = ex;
						result.MonitorState = MonitorStates.Error;
					}
					else
					{
						result.EndTime = DateTime.Now;
					}

                    MonitorStateSubscriptions.Fire( hostCfg, templateCfg, result.MonitorState, false );

					if( signalStop == true )
					{
						// We are exiting, just return the result.
                        if( synchrounousCall )
                        {
                            observer.Complete( this );
                        }

						return result;
					}

					// Trigger alerts when this monitor switches to an error state?
					Boolean isLastError = false;
					Boolean notifyObservers = false;

					// Save the state and fire triggers
					if( saveStateAndFireActions )
					{
						Boolean suppressActions = false;

						// Each state reads its own suppression flag: Warning uses the critical
						// settings, and Disabled, Initialized and OK never suppress.
						switch( result.MonitorState )
						{
							case MonitorStates.Disabled:
							case MonitorStates.Initialized:
							case MonitorStates.OK:
								break;
							case MonitorStates.Warning:
							case MonitorStates.Critical:
                                suppressActions = typeCfg.CriticalActionsCfg.ActionRulesCfg.SuppressActions;
                                break;
							case MonitorStates.Error:
                                suppressActions = typeCfg.ErrorActionsCfg.ActionRulesCfg.SuppressActions;
                                break;
						}

						// Should this be the alerted state?
						if( suppressActions == false || state.ShouldTrigger( result ) == true )
						{
							// Notify listeners if the states do not match
							Status( Priority.Notice, "Firing actions..." );
							isLastError = true;
							notifyObservers = true;
						}
						else
						{
							// Suppressing actions
							Status( Priority.Notice, "Suppressing actions." );
							if( state.Message != result.Message )
							{
								notifyObservers = true;
							}
						}
					}

					if( saveStateAndFireActions )
					{
						// SaveTriggerState persists the outcome and reports whether a triggered
						// host or group already covers this alert; in that case firing becomes a
						// logged notice.
						ActionSuppressionReaons suppressionReason = SaveTriggerState( state, result, isLastError, updateNextTime );

						if( isLastError || notifyObservers )
						{
							IdleFileActionData tempActionData = new IdleFileActionData( this, result );

							// Alert observers if they changed
							if( isLastError == true )
							{
                                if( suppressionReason == ActionSuppressionReaons.HostIsTriggered )
                                {
                                    Status( Priority.Notice, "Suppressing actions.  Host state is higher or equal to monitor state." );
                                }
                                else if( suppressionReason == ActionSuppressionReaons.GroupIsTriggered )
                                {
                                    Status( Priority.Notice, "Suppressing actions.  Group state is higher or equal to monitor state." );
                                }
                                else
                                {
								    // Only the Error case also marks the hierarchy as triggered;
								    // Warning and Critical just fire the critical actions.
								    switch( result.MonitorState )
								    {
									    case MonitorStates.Warning:
									    case MonitorStates.Critical:
										    FireCriticalActions( tempActionData );
										    break;
									    case MonitorStates.Error:
										    FireErrorActions( tempActionData );

										    // Update the hierarchy's state.
										    HierarchyHelper.MonitorTriggered( this );
										    break;
								    }
                                }
							}

							// Notify observers of status
							NotifyListeners( tempActionData );
						}
					}

                    // In the failure path the observer is completed for every synchronous call.
                    if( synchrounousCall )
                    {
                        observer.Complete( this );
                    }
				}

				// Report status to all the listeners that the state has changed
				if( saveStateAndFireActions )
				{
					// Sent after both the success and failure paths, so listeners get the saved
					// state after every run that saves.
					NotifyListeners( state );
				}
			}
			catch( Exception ex )
			{
				Logger.LogUnhandledException( ex );
			}

			return result;
		}

        /// <summary>
        /// Builds the combined result: files are found per mask by SFTP or through the host's UNC
        /// path, and items are added in mask order, then file order. The finally block closes the
        /// session even when a mask lookup or a cancellation throws.
        /// </summary>
        IdleFileResult Execute()
        {
            try
            {
                IdleFileResult result = new IdleFileResult();

                if( hostCfg.SftpClientCfg.Enabled == true )
                {
                    sftpClient = hostCfg.CreateSftpClient();
                }
                else
                {
                    imp = new Security.Impersonation( hostCfg );
                }

                foreach( MaskCfg maskCfg in typeCfg.MaskCfgs )
                {
                    try
                    {
                        this.maskCfg = maskCfg;

                        // With IgnoreFileNotFoundErrors off, the UNC lookup throws
                        // FileNotFoundException when the mask's folder is missing; the SFTP lookup
                        // returns the key itself when nothing matches, so GetResultItem reports
                        // that missing file.
                        List<String> matchingFiles = hostCfg.SftpClientCfg.Enabled ?
                            maskCfg.GetMatchingFiles( sftpClient, typeCfg.IgnoreFileNotFoundErrors ) :
                            maskCfg.GetMatchingFiles( hostCfg, typeCfg.IgnoreFileNotFoundErrors );

                        foreach( String matchingFile in matchingFiles )
                        {
                            // check if this monitor is being shutdown
                            if( signalStop == true )
                            {
                                // Cancellation is checked before each file; the exception leaves
                                // both loops and reaches the caller's failure branch.
                                throw new Exception( CANCELED_MSG );
                            }

                            try
                            {
                                // fileName is set for GetResultItem and Status and reset
                                // afterwards, so later Status calls fall back to the mask prefix.
                                this.fileName = matchingFile;
                                result.Add( GetResultItem() );
                            }
                            finally
                            {
                                this.fileName = null;
                            }
                        }
                    }
                    finally
                    {
                        this.maskCfg = null;
                    }
                }
                
                // The overall state is derived from the items by the base collection result.
                result.SetMonitorState();
                return result;
            }
            finally
            {
                // cleanup session.
                if( imp != null )
                {
                    imp.Disconnect();
                    imp = null;
                }

                if( sftpClient != null )
                {
                    sftpClient.Disconnect();
                    sftpClient = null;
                }

            }
        }

        /// <summary>
        /// Measures one file: it reads the size and last write time and compares them with the
        /// saved item for the same mask and file. The idle span is the time since the file was
        /// first seen with its current size and time. A threshold breach gives Critical and any
        /// other failure gives Error; both are recorded on the item, not thrown.
        /// </summary>
        IdleFileResultItem GetResultItem()
        {
            if(Logger.LogDebug == true)
            {
                Status( Priority.Debug, "Scanning..." );
            }

            IdleFileResultItem result;

            result = new IdleFileResultItem( maskCfg.Key, fileName );
            try
            {
                if( hostCfg.SftpClientCfg.Enabled == true )
                {
                    Renci.SshNet.Sftp.SftpFile ftpFile = null;

                    // A failed SFTP lookup is rethrown unless not-found errors are ignored; when
                    // ignored, size and times keep their defaults.
                    try
                    {
                        ftpFile = sftpClient.Get( fileName );
                    }
                    catch( Exception )
                    {
                        if( typeCfg.IgnoreFileNotFoundErrors == false )
                        {
                            throw;
                        }
                    }

                    if( ftpFile != null )
                    {
                        result.Size = ftpFile.Length;
                        result.LastModifiedDT = ftpFile.LastWriteTime;
                    }
                }
                else
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo( fileName );

                    // Locally, a missing file is an error unless ignored; an ignored missing file
                    // keeps Size 0 and default times.
                    if( typeCfg.IgnoreFileNotFoundErrors == false && fileInfo.Exists == false )
                    {
                        throw new System.IO.FileNotFoundException();
                    }
           
                    if( fileInfo.Exists == true )
                    {
                        result.Size = fileInfo.Length;
                        result.LastModifiedDT = fileInfo.LastWriteTime;
                    }
                }

                DateTime now = DateTime.Now;

                // Get the last contents.
                IdleFileResultItem lastResult = (IdleFileResultItem)state.GetLastItemResult( maskCfg.Key, fileName );
                // A change in size or write time restarts the idle clock and leaves IdleTS at
                // zero; an unchanged file keeps the saved first-seen time. Example: saved
                // FirstModifiedDT 10:00 and the same size and time at 10:20 gives IdleTS of 20
                // minutes. With no saved item, the file counts as just seen.
                if( lastResult != null )
                {
                    // Check if the file changed.
                    if( lastResult.Size != result.Size || lastResult.LastModifiedDT != result.LastModifiedDT )
                    {
                        result.FirstModifiedDT = DateTime.Now;
                    }
                    else
                    {
                        result.FirstModifiedDT = lastResult.FirstModifiedDT;
                        result.IdleTS = new TimeSpan( now.Ticks - lastResult.FirstModifiedDT.Ticks );
                    }
                }
                else
                {
                    result.FirstModifiedDT = DateTime.Now;
                }

                // Check if the time expired
                if( result.IdleTS.Ticks > maskCfg.ThresholdTicks )
                {
                    throw new MonitorException( "Idle threshold triggered.  Idle Time Span: " + result.IdleTS.ToDetailString() );
                }

                result.MonitorState = MonitorStates.OK;
                result.EndTime = DateTime.Now;

                if( Logger.LogDebug == true )
                {
                    Status( Priority.Debug, result.Message );
                }
            }
            catch( MonitorException ex )
            {
                // A threshold breach arrives as MonitorException and maps to Critical at Alert
                // priority; other exceptions, such as a missing file, fall to the next handler as
                // Error.
                result.MonitorState = MonitorStates.Critical;
                result.Exception = ex;

                Status( Priority.Alert, result.Message );
            }
            catch( Exception ex )
            {
                result.MonitorState = MonitorStates.Error;
                result.Exception = ex;

                Status( Priority.Error, result.Message );
            }

            return result;
        }
		
		/// <summary>
		/// History is written only when RetainHistory is set; a failed write is reported as status
		/// and doesn't stop the monitor.
		/// </summary>
		protected override void SaveToHistory( MonitorResult result )
		{
			try
			{
				if( typeCfg.RetainHistory == true )
				{
					History.IdleFileHistoryFactory.Create( this, this ).Append( result );
				}
			}
			catch( Exception ex )
			{
                Status( Priority.Error, String.Format( Resources.STR_UNABLE_TO_SAVE_HISTORY, ex.Message ) );
			}
		}

        /// <summary>
        /// Recovery data carries the full result plus a short message that names the monitor.
        /// </summary>
        IdleFileActionData CreateRecoveryActionData( IdleFileResult result )
        {
            return new IdleFileActionData( this, result ) { ShortMessage = $"The {ToString()} monitor has recovered." };
        }

        void FireCriticalActions( IdleFileActionData actionData )
		{
            // Warning and Critical both fire these actions with the idle-file HTML alert template.
            typeCfg.CriticalActionsCfg.FireActions( actionData, Dats.CommonHtmlTemplatesDat.IdleFileAlert, this );
		}

        /// <summary>
        /// Prefixes messages with the current file, or with the mask key while no file is being
        /// scanned, so log lines name their source; outside a run neither is set and the message
        /// passes through unchanged.
        /// </summary>
        public override void Status( Priority pri, String msg )
        {
            if( String.IsNullOrEmpty( fileName ) == false )
            {
                msg = $"{fileName} - {msg}";
            }
            else if( maskCfg != null )
            {
                msg = $"{maskCfg} - {msg}";
            }

            base.Status( pri, msg );
        }
	}
}
