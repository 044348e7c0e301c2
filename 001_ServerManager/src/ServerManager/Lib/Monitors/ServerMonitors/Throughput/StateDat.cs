/*
 * Persists the throughput monitor's state by specializing ServerMonitorStateDat, so the stored
 * result always has the ThroughputResult layout. Initialize supplies an empty result, ReadResult
 * deserializes one from a stream, and CreateClearMonitorResult builds a cleared one for a given
 * time. SaveState converts any other result type before the base class saves it. The record is
 * tagged as version 1 and with the throughput state file type.
 */
#region Using Directives

using System;
using System.IO;
using System.Collections.Generic;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;

using ServerManager.Lib.Templates;

#endregion

namespace ServerManager.Lib.Monitors.ServerMonitors.Throughput
{
	public class StateDat : ServerMonitorStateDat
	{
		#region Private Member Variables

		/// <summary>
		/// Version tag written with this state; a change to what ThroughputResult serializes would
		/// need a new value.
		/// </summary>
		private const byte VERSION_1 = 1;

		#endregion

		#region Construction

		public StateDat( HostCfg hostCfg, TemplateCfg templateCfg ) : base( hostCfg, templateCfg )
		{
		}

		public StateDat( HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br ) : base( hostCfg, templateCfg, version, br )
		{
		}

		protected override void Initialize()
		{
			result = new ThroughputResult();
		}

		#endregion

		#region Public Properties

		protected override byte Version
		{
			get { return VERSION_1; }
		}

		public override DatFileTypes FileType
		{
			get{ return DatFileTypes.ThroughputStateDat; }
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Must read exactly what ThroughputResult.SerializeOut wrote: the base fields, then the
		/// two bit rates.
		/// </summary>
		protected override MonitorResult ReadResult( BinaryReader br )
		{
			return new ThroughputResult( br );
		}

		protected override MonitorResult CreateClearMonitorResult( DateTime now, string message )
		{
			ThroughputResult result = new ThroughputResult( now );
			result.ClearState( message );

			return result;
		}

		/// <summary>
		/// A result of another type is rebuilt through the ThroughputResult copy constructor, whose
		/// rates stay at zero, so ReadResult can always read the saved record back.
		/// </summary>
		public override void SaveState( DateTime startTime, DateTime nextTime, MonitorResult result, List<MonitorResult> failureRateResults, bool pendingActions, bool dropNextRecoveryAction )
		{
			if( !( result is ThroughputResult ) )
			{
				result = new ThroughputResult( result );
			}

			base.SaveState( startTime, nextTime, result, failureRateResults, pendingActions, dropNextRecoveryAction );
		}

		#endregion
	}
}
