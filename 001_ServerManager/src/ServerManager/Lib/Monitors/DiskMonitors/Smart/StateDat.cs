/*
 * Persisted state for the SMART monitor, stored as format version 1 with a SmartResult as its
 * payload. Initialize seeds an empty result and ReadResult restores one from the reader.
 * ClearMonitorState rewrites the stored result so that chosen non-OK drives become Clear, logs
 * each cleared drive to history, and fires completion subscriptions.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Monitors.DiskMonitors.Smart;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Monitors.DiskMonitors.Smart
{
	public class StateDat : BaseCollectionMonitorStateDat
	{
		private const byte VERSION_1 = 1;

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg) : base(hostCfg, templateCfg) {}
		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br) : base(hostCfg, templateCfg, version, br) {}

		#region overrides required by BaseStateDat
		protected override void Initialize()
		{
			this.result = new SmartResult();
		}
		public override void ClearMonitorState(DateTime now, string message, IStatus observer)
		{
			// A null netName means every non-OK drive is cleared.
			ClearMonitorState(now, null, message, observer);
		}
		/// <summary>
		/// Example: the stored items are C: OK, D: Critical and E: Warning, and netName is "D:".
		/// Only D becomes Clear, E stays Warning, and SetMonitorState then recomputes the overall
		/// state from the items. If OpenForWrite fails, nothing changes and the existing result is
		/// returned.
		/// </summary>
		public override MonitorResult ClearMonitorState(DateTime now, string netName, string message, IStatus observer)
		{
			List<SmartResultItem> statesCleared = new List<SmartResultItem>();
			SmartResult clearResult = new SmartResult(now);
			clearResult.EndTime = now;

			// Clear previous state if necessary
			if (OpenForWrite())
			{
				// Records the clear time as ticks and resets the flag that suppresses the next
				// recovery action.
				this.lastTimeStateCleared	= now.Ticks;
				this.dropNextRecoveryAction	= false;

				SmartResult prevResult = (SmartResult) this.result;

				// Make a copy of previous results
				List<SmartResultItem> copy = new List<SmartResultItem>();
				foreach (BaseCollectionMonitorResultItem baseItemResult in prevResult.Items)
				{
					// Each item is rebuilt through the copy constructor before any change, so
					// edits go to the new result rather than the previous one.
					SmartResultItem itemResult = new SmartResultItem((SmartResultItem) baseItemResult);
					copy.Add(itemResult);

					// Determine states to clear
					if (itemResult.MonitorState > MonitorStates.OK)
					{
						// By netName?
						if (!string.IsNullOrEmpty(netName) && itemResult.Key != netName)
						{
							continue;
						}

						itemResult.StartTime	= now;
						itemResult.EndTime		= now;
						itemResult.MonitorState	= MonitorStates.Clear;
						itemResult.Message		= message;
						
						statesCleared.Add(itemResult);
					}
				}

				// Copy back and set new monitor state
				foreach (SmartResultItem itemResult in copy)
				{
					clearResult.Add(itemResult);
				}
				clearResult.SetMonitorState();
				this.result	= clearResult;

				// The dat is closed before history logging and the completion notification run.
				Close();

				ICollectionMonitorHistory history = SmartHistoryFactory.Create(new HostTemplateContainer(hostCfg, templateCfg), observer);

				foreach (SmartResultItem itemResult in statesCleared)
				{
					// One history entry is written per cleared drive, keyed by the drive's key.
					history.Log(itemResult.Key, MonitorStates.Clear, message);
				}

				MonitorCompleteSubscriptions.Fire(this);
			}

			// Returns the new result after a successful clear, or the unchanged stored result
			// otherwise.
			return (SmartResult) this.result;
		}
		protected override byte Version { get { return VERSION_1; } }
		public override DatFileTypes FileType { get { return DatFileTypes.SmartStateDat; } }
		protected override MonitorResult ReadResult(BinaryReader br)
		{
			return new SmartResult(br);
		}
		#endregion
	}
}
