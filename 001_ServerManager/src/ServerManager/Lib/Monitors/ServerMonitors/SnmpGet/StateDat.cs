#region Using Directives

using System;
using System.IO;
using System.Collections.Generic;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;

using ServerManager.Lib.Templates;

#endregion

namespace ServerManager.Lib.Monitors.ServerMonitors.SnmpGet
{
	/// <summary>
	/// Stored state for an SNMP Get monitor. Its result is always a SnmpGetResult.
	/// </summary>
	public class StateDat : ServerMonitorStateDat
	{
		#region Private Member Variables

		/// <summary>
		/// Written with each record. Changing the field layout of SnmpGetResult needs a new
		/// version for files written earlier.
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
			result = new SnmpGetResult();
		}

		#endregion

		#region Public Properties

		protected override byte Version
		{
			get { return VERSION_1; }
		}

		public override DatFileTypes FileType
		{
			get{ return DatFileTypes.SnmpGetStateDat; }
		}

		#endregion

		#region Protected Methods

		protected override MonitorResult ReadResult( BinaryReader br )
		{
			return new SnmpGetResult( br );
		}

		protected override MonitorResult CreateClearMonitorResult( DateTime now, string message )
		{
			SnmpGetResult result = new SnmpGetResult( new MonitorResult( now ) );
			result.ClearState( message );

			return result;
		}

		/// <summary>
		/// A plain MonitorResult is wrapped so readers can cast the stored result to SnmpGetResult.
		/// </summary>
		public override void SaveState( DateTime startTime, DateTime nextTime, MonitorResult result, List<MonitorResult> failureRateResults, bool pendingActions, bool dropNextRecoveryAction )
		{
			if( !( result is SnmpGetResult ) )
			{
				result = new SnmpGetResult( result );
			}

			base.SaveState( startTime, nextTime, result, failureRateResults, pendingActions, dropNextRecoveryAction );
		}

		#endregion
	}
}
