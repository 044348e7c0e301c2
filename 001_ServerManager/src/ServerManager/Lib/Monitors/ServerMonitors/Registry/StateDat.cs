/*
 * Registry-specific state file that plugs RegistryResult into the ServerMonitorStateDat base. It
 * reports version 1 and its file type, and it creates, reads and clears RegistryResult instances
 * for the base class. SaveState also makes sure the result handed to the base is a RegistryResult.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors.ServerMonitors.Registry
{
	/// <summary>
	/// Summary description for StateDat.
	/// </summary>
	public class StateDat : ServerMonitorStateDat
	{
		private const byte VERSION_1 = 1;
		private const String FILE_TYPE = "8A26BFA87DFB439D9BC5710D5C9CBD25";

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg) : base(hostCfg, templateCfg) 
		{
		}

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, Byte version, BinaryReader br) : base(hostCfg, templateCfg, version, br) 
		{
		}

		protected override void Initialize()
		{
			this.result = new RegistryResult();
		}

		protected override byte Version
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
				return DatFileTypes.RegistryStateDat;
			}
		}

		protected override MonitorResult ReadResult(BinaryReader br)
		{
			// Must match RegistryResult's binary layout, i.e. base fields followed by Value.
			return new RegistryResult(br);
		}

		protected override MonitorResult CreateClearMonitorResult(DateTime now, String message)
		{
			RegistryResult r = new RegistryResult(now);

			// The cleared result is timestamped with the given time and carries the given message.
			r.ClearState(message);

			return r;
		}

		public override void SaveState(DateTime startTime, DateTime nextTime, MonitorResult result, List<MonitorResult> failureRateResults, bool pendingActions, bool dropNextRecoveryAction)
		{
			// Other result types are converted through the copy constructor, which keeps the base
			// fields and leaves Value empty.
			if (result is RegistryResult == false)
				result = new RegistryResult(result);

			base.SaveState(startTime, nextTime, result, failureRateResults, pendingActions, dropNextRecoveryAction);
		}
	}
}
