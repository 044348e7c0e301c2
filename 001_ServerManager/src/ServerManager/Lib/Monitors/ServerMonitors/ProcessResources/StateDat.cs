using System;
using System.IO;
using System.Collections.Generic;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.ProcessResources;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Monitors.ServerMonitors.ProcessResources
{
	/// <summary>
	/// This class contains a StateDat used by a ProcessResources monitor.
	/// </summary>
	public class StateDat : ServerMonitorStateDat
	{
		/// <summary>
		/// Version 1.
		/// </summary>
		private const byte VERSION_1 = 1;

		/// <summary>
		/// Constructs a StateDat instance.
		/// </summary>
		/// <param name="hostCfg">Host configuration.</param>
		/// <param name="templateCfg">Template configuration.</param>
		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg)
			: base(hostCfg, templateCfg)
		{
		}

		/// <summary>
		/// Constructs a StateDat instance.
		/// </summary>
		/// <param name="hostCfg">Host configuration.</param>
		/// <param name="templateCfg">Template configuration.</param>
		/// <param name="version">Data version.</param>
		/// <param name="br">Binary reader containing data.</param>
		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br)
			: base(hostCfg, templateCfg, version, br)
		{
		}

		/// <summary>
		/// This method is called before every Any type accessor method is loaded.
		/// Constructors call this method to give the base class an opportunity to do some 
		/// initialization before the virtual accessor methods are called.  If this 
		/// method weren't present, virtual methods called in the constructor would 
		/// not work correctly since the accessor object hadn't been instantiated.
		/// </summary>
		protected override void Initialize()
		{
			// Creating result in this class's constructor would be too late, because that body
			// runs only after the base constructor has finished.
			result = new ProcessResourcesResult();
		}

		/// <summary>
		/// Gets the current version number.
		/// </summary>
		/// <returns>The current version number.</returns>
		protected override byte Version
		{
			// This version is tied to the layout written by ProcessResourcesResult.SerializeOut.
			// ReadResult reads every stored result with the current field order.
			get { return VERSION_1; }
		}

		/// <summary>
		/// Gets the StateDat type.
		/// </summary>	
		public override DatFileTypes FileType
		{
			get { return DatFileTypes.ProcessResourcesStateDat; }
		}

		/// <summary>
		/// Reads the monitor result.
		/// </summary>
		/// <param name="br">Binary reader from which to read.</param>
		/// <returns>Monitor result.</returns>
		protected override MonitorResult ReadResult(BinaryReader br)
		{
			// The base class reads results through this method, so a stored result always comes
			// back as a ProcessResourcesResult.
			return new ProcessResourcesResult(br);
		}

		/// <summary>
		/// Creates a new clear MonitorResult instance with the 
		/// specified starting time and message.
		/// </summary>
		/// <param name="now">Start time of the monitor.</param>
		/// <param name="message">Result message.</param>
		/// <returns>A clear MonitorResult.</returns>
		protected override MonitorResult CreateClearMonitorResult(DateTime now, string message)
		{
			ProcessResourcesResult processResourcesResult = new ProcessResourcesResult(now);
			// ClearState receives the message, and the four counters stay zero.
			processResourcesResult.ClearState(message);
			return processResourcesResult;
		}

		/// <summary>
		/// This method saves the monitor result and calculates the next time the 
		/// service monitor should run.  It assumes that the state is not critical.
		/// </summary>
		/// <param name="startTime">Time that the monitor began running.</param>
		/// <param name="nextTime">Time of the next ping.</param>
		/// <param name="result">Monitoring attempt result.</param>
		/// <param name="failureRateResults">Failure rate results.</param>
		/// <param name="pendingActions">Indicates whether there are pending actions.</param>
		/// <param name="dropNextRecoveryAction">Indicates whether the next recovery action should be dropped.</param>
		public override void SaveState(DateTime startTime, DateTime nextTime, MonitorResult result, List<MonitorResult> failureRateResults, bool pendingActions, bool dropNextRecoveryAction)
		{
			// Results of other types are wrapped, so the saved state always holds a
			// ProcessResourcesResult. The wrapper copies the base fields and leaves the counters
			// at zero.
			if (!(result is ProcessResourcesResult))
			{
				result = new ProcessResourcesResult(result);
			}

			// Update state to include the latest ping.
			base.SaveState(startTime, nextTime, result, failureRateResults, pendingActions, dropNextRecoveryAction);
		}
	}
}
