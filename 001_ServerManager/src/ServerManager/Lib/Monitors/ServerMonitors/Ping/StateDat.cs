/*
 * Stores and reloads ping monitor state through the base state-file class, fixing the result type
 * to PingResult along with a version and a file type. Results are converted to PingResult before
 * saving, so ReadResult can always rebuild one from the reader.
 */
using System;
using System.IO;
using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors.ServerMonitors.Ping
{
	#region StateDat
	public class StateDat : ServerMonitorStateDat
	{
		private const Byte VERSION_1  = 1;
		private const string FILE_TYPE = "F6C71492EC8F43F1B6167B78F4B0AB03";

		#region Constructor
		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg) : base(hostCfg, templateCfg) { }
		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, Byte version, BinaryReader br) : base (hostCfg, templateCfg, version, br) { }
		#endregion

		#region BaseStateDat Overrides
		protected override void Initialize() { result = new PingResult();}
		protected override Byte Version { get { return VERSION_1;} }
		public override DatFileTypes FileType { get { return DatFileTypes.PingStateDat;} }
		protected override MonitorResult ReadResult(BinaryReader br) { return new PingResult(br);}
		/// <summary>
		/// Cleared state is still a PingResult, stamped with the given time.
		/// </summary>
		protected override MonitorResult CreateClearMonitorResult(DateTime now, string message)
		{
			PingResult pingResult = new PingResult(now);
			pingResult.ClearState(message);
			return pingResult;
		}
		public override void SaveState(DateTime startTime, DateTime nextTime, MonitorResult result, System.Collections.Generic.List<MonitorResult> failureRateResults, bool pendingActions, bool dropNextRecoveryAction)
		{
			// Wraps any other result type as a PingResult, so every saved result has the type that
			// ReadResult reads back.
			if (!(result is PingResult))
				result = new PingResult(result);
			base.SaveState(startTime, nextTime, result, failureRateResults, pendingActions, dropNextRecoveryAction);
		}
		#endregion
	}
	#endregion
}
