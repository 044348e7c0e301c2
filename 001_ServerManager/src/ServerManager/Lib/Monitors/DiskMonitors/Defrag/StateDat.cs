/*
 * Holds the stored state of a defrag collection monitor and rebuilds its result from a binary
 * stream through ReadResult. Clearing builds a new DefragResult from the current items and marks
 * matching non-OK items as Clear. It swaps that result in while the dat is open for writing, then
 * closes it. Only after closing does it log each cleared item to defrag history and fire the
 * monitor-complete subscriptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Dat;
using ServerManager.Lib.History;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Ipc.Protocols.Smp;

namespace ServerManager.Lib.Monitors.DiskMonitors.Defrag
{
	public class StateDat : BaseCollectionMonitorStateDat
	{
		/// <summary>
		/// Changes in Version 1
		/// None
		/// </summary>
		private const byte VERSION_1 = 1;

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg)
			: base(hostCfg, templateCfg)
		{
		}

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br)
			: base(hostCfg, templateCfg, version, br)
		{
		}

		protected override void Initialize()
		{
			this.result = new DefragResult();
		}

		public override void ClearMonitorState(DateTime now, string message, IStatus observer)
		{
			// A null netName makes the overload below clear every item whose state is above OK.
			ClearMonitorState(now, null, message, observer);
		}

		public override MonitorResult ClearMonitorState(DateTime now, string netName, string message, IStatus observer)
		{
			List<DefragResultItem> clearedItems = new List<DefragResultItem>();

			DefragResult newResult = new DefragResult(now);
			newResult.EndTime = now;

			// Nothing changes when the dat cannot be opened for writing, and the method then
			// returns the existing result.
			if (OpenForWrite())
			{
				this.lastTimeStateCleared = now.Ticks;
				this.dropNextRecoveryAction = false;

				DefragResult result = (DefragResult) this.result;
				List<DefragResultItem> itemResults = new List<DefragResultItem>();
				foreach (DefragResultItem itemResult in result.Items)
				{
					DefragResultItem newItemResult = new DefragResultItem(itemResult);
					itemResults.Add(newItemResult);

					if (newItemResult.MonitorState > MonitorStates.OK)
					{
						// A null or empty netName matches every item; otherwise only the item
						// whose Key equals netName is cleared, and the other non-OK items keep
						// their state.
						if (String.IsNullOrEmpty(netName) || newItemResult.Key == netName)
						{
							newItemResult.StartTime = now;
							newItemResult.EndTime = now;
							newItemResult.MonitorState = MonitorStates.Clear;
							newItemResult.Message = message;
							clearedItems.Add(newItemResult);
						}
					}

					// Every item goes into the new result, cleared or not, so clearing never drops
					// a directory from the state.
					newResult.Add(newItemResult);
				}

				// The overall state is worked out again from the items, because some of them were
				// just set to Clear.
				newResult.SetMonitorState();
				this.result = newResult;

				Close();

				ICollectionMonitorHistory defragHist = DefragHistoryFactory.Create(new HostTemplateContainer(this.hostCfg, this.templateCfg), observer);
				// Only the items changed in this call are logged; items that were already OK or
				// did not match netName get no history entry.
				foreach (DefragResultItem clearedItem in clearedItems)
					defragHist.Log(clearedItem.Key, MonitorStates.Clear, message);

				MonitorCompleteSubscriptions.Fire(this);
			}

			// This is the new result after a successful clear, or the untouched previous one if
			// the open failed.
			return (DefragResult)this.result;
		}

		protected override byte Version { get { return StateDat.VERSION_1; } }

		public override DatFileTypes FileType { get { return DatFileTypes.DefragStateDat; } }

		protected override MonitorResult ReadResult(BinaryReader br)
		{
			return new DefragResult(br);
		}

	}
}
