/*
 * Persists the idle-file monitor's last result between runs and clears alert states on request.
 * IdleFileMonitor reads saved items through GetLastItemResult to measure idle time. The clear
 * methods rewrite the saved result, log each cleared item to history and fire completion
 * subscriptions. The base class handles the file and its version, and ReadResult supplies the
 * result type.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.History;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.TextLog.IdleFile;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.IdleFile
{
	/// <summary>
	/// Summary description for IdleFileMonitorStateDat.
	/// </summary>
	public class StateDat : BaseCollectionMonitorStateDat, IFileResultItem
	{
        private const Byte VERSION_1 = 1;

        public StateDat( HostCfg hostCfg, TemplateCfg templateCfg )
            : base( hostCfg, templateCfg )
        {
        }

        public StateDat( HostCfg hostCfg, TemplateCfg templateCfg, Byte version, BinaryReader br )
            : base( hostCfg, templateCfg, version, br )
        {
        }

		protected override void Initialize()
		{
			// A new state starts with an empty result, so the first run finds no saved items and
			// starts every idle clock fresh.
			result = new IdleFileResult();
		}

        public override void ClearMonitorState( DateTime now, String message, IStatus observer )
        {
            ClearMonitorState( now, null, message, observer );
        }

		/// <summary>
		/// Clears every item above OK, or only those with the given key. Items are copied into a
		/// new result, so the old result object isn't changed; matching items become Clear, with
		/// the message and both times set to now. If OpenForWrite fails, nothing is changed, logged
		/// or fired, and the current result is returned.
		/// </summary>
		public override MonitorResult ClearMonitorState( DateTime now, String key, String message, IStatus observer )
		{
            List<IdleFileResultItem> items = new List<IdleFileResultItem>();
			IdleFileResult newResult = new IdleFileResult( now );
			newResult.EndTime = now;
			
			if( OpenForWrite() == true )
			{
				this.lastTimeStateCleared = now.Ticks;
				this.dropNextRecoveryAction = false;

				IdleFileResult oldResult = (IdleFileResult)result;
				List<IdleFileResultItem> oldContents = new List<IdleFileResultItem>();

                foreach( BaseCollectionMonitorResultItem tempItem in oldResult.Items )
				{
					IdleFileResultItem newItem = new IdleFileResultItem( (IdleFileResultItem)tempItem );
					oldContents.Add( newItem );

					if( (Byte)newItem.MonitorState > (Byte)MonitorStates.OK )
					{
						if( ( String.IsNullOrEmpty( key ) ==  true ) || newItem.Key == key )
						{
							newItem.StartTime = now;
							newItem.EndTime = now;
							newItem.MonitorState = MonitorStates.Clear;
							newItem.Message = message;
                            items.Add( newItem );
						}
					}

					newResult.Add( newItem );
				}

				newResult.SetMonitorState();

				this.result = newResult;

				Close();

                ICollectionMonitorHistory monitorHistory = HistoryFactory.CreateCollectionHistory( this.hostCfg, this.templateCfg, observer );

                foreach( IdleFileResultItem newItem in items )
                {
                    // History gets one Clear entry per cleared item, keyed by mask only, so the
                    // entries for two files under one mask look the same.
                    monitorHistory.Log( newItem.Key, MonitorStates.Clear, message );
                }

				// Notify observers that this state was cleared.  Reset UI elements.
				MonitorCompleteSubscriptions.Fire( this );
			}

			return (IdleFileResult)result;
		}

		/// <summary>
		/// Works like the key overload, but a non-empty key clears only the item matching both key
		/// and file name; a null or empty key still clears every item above OK, whatever fileName
		/// is.
		/// </summary>
		public MonitorResult ClearMonitorState( DateTime now, String key, String fileName, String message, IStatus observer )
		{
            List<IdleFileResultItem> items = new List<IdleFileResultItem>();
			IdleFileResult newResult = new IdleFileResult( now );
			newResult.EndTime = now;
			
			if( OpenForWrite() == true )
			{
				this.lastTimeStateCleared = now.Ticks;
				this.dropNextRecoveryAction = false;

				IdleFileResult oldResult = (IdleFileResult)result;
				List<IdleFileResultItem> oldContents = new List<IdleFileResultItem>();

                foreach( BaseCollectionMonitorResultItem tempItem in oldResult.Items )
				{
					IdleFileResultItem newItem = new IdleFileResultItem( (IdleFileResultItem)tempItem );
					oldContents.Add( newItem );

					if( (Byte)newItem.MonitorState > (Byte)MonitorStates.OK )
					{
						if( ( String.IsNullOrEmpty( key ) ==  true ) || (newItem.Key == key && newItem.FileName == fileName) )
						{
							newItem.StartTime = now;
							newItem.EndTime = now;
							newItem.MonitorState = MonitorStates.Clear;
							newItem.Message = message;
                            items.Add( newItem );
						}
					}

					newResult.Add( newItem );
				}

				newResult.SetMonitorState();

				this.result = newResult;

				Close();

                ICollectionMonitorHistory monitorHistory = HistoryFactory.CreateCollectionHistory( this.hostCfg, this.templateCfg, observer );

                foreach( IdleFileResultItem newItem in items )
                {
                    monitorHistory.Log( newItem.Key, MonitorStates.Clear, message );
                }

				// Notify observers that this state was cleared.  Reset UI elements.
				MonitorCompleteSubscriptions.Fire( this );
			}

			return (IdleFileResult)result;
		}
        
        /// <summary>
        /// Finds the saved item for one file under a mask key. It returns null when there is none,
        /// which GetResultItem treats as a newly seen file.
        /// </summary>
        public MonitorResult GetLastItemResult( String key, String fileName )
        {
            IdleFileResult lastResult = result as IdleFileResult;

            if( lastResult != null )
            {
                foreach( IdleFileResultItem temp in lastResult.GetResults( key ) )
                {
                    if( temp.FileName == fileName )
                        return temp;
                }
            }

            return null;
        }

        public override List<BaseCollectionMonitorResultItem> GetLastItemResults(String key)
        {
            IdleFileResult lastResult = result as IdleFileResult;

            if (lastResult != null)
            {
                return lastResult.GetResults(key);
            }

            return null;
        }

		/// <summary>
		/// Version 1 is the version this state reports to the base class.
		/// </summary>
		protected override Byte Version
		{
			get
			{
				return VERSION_1;
			}
		}

		public override DatFileTypes FileType
		{
			get
			{
				return DatFileTypes.IdleFileStateDat;
			}
		}

		protected override MonitorResult ReadResult( BinaryReader br )
		{
			return new IdleFileResult( br );
		}
	}
}
