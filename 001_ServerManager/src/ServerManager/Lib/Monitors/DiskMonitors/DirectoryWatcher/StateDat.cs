/*
 * Persistent monitor state for a directory watcher, whose result is a DirectoryWatcherResult
 * written in format version 1. ClearMonitorState marks every non-OK item as Clear, or only the
 * item matching one path, and stores a rebuilt result. After closing the file it logs a Clear
 * history entry for each cleared item and fires one completion notification per item. When nothing
 * was cleared it fires a single notification instead.
 */
using System;
using System.IO;
using System.Collections.Generic;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.History;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Formatting;

namespace ServerManager.Lib.Monitors.DiskMonitors.DirectoryWatcher
{
	public class StateDat : BaseCollectionMonitorStateDat
	{
		/// <summary>
		/// Format version byte reported for this dat type.
		/// </summary>
		private const byte VERSION_1 = 1; // Initial release.

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg) : 
			base(hostCfg, templateCfg)
		{
		}
		
		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br) : 
			base(hostCfg, templateCfg, version, br)
		{
		}

		protected override void Initialize()
		{
			// Starts with an empty result until one is read or set.
			this.result = new DirectoryWatcherResult();
		}

		public override void ClearMonitorState(DateTime now, string message, IStatus observer)
		{
			// A null path clears every non-OK item.
			this.ClearMonitorState(now, null, message, observer);
		}

		public override MonitorResult ClearMonitorState(DateTime now, string path, string message, IStatus observer)
		{
			// Collects the cleared items so history and notifications can be handled after the
			// file is closed.
			List<DirectoryWatcherResultItem> items = new List<DirectoryWatcherResultItem>();
			DirectoryWatcherResult result = new DirectoryWatcherResult(now);
			result.EndTime = now;

			if (this.OpenForWrite())
			{
				this.lastTimeStateCleared = now.Ticks;
				this.dropNextRecoveryAction = false;

				// Items are changed in place and also added to the new result, so the cleared
				// objects are the same ones that get stored.
				foreach (DirectoryWatcherResultItem item in ((DirectoryWatcherResult)this.Result).Items)
				{
					// Only items ranked above OK are cleared; the others are carried over
					// unchanged.
					if (item.MonitorState > MonitorStates.OK)
					{
						if (string.IsNullOrEmpty(path) || item.Key == path)
						{
							item.StartTime = now;
							item.EndTime = now;
							item.MonitorState = MonitorStates.Clear;
							item.Message = message;
							items.Add(item);
						}
					}

					result.Add(item);
				}

				// Recomputes the overall state from the updated items before storing the result.
				result.SetMonitorState();
				this.Result = result;
				this.Close();

				// Now batch up our history inserts.
				ICollectionMonitorHistory history = 
					DirectoryWatcherHistoryFactory.Create(new HostTemplateContainer(this.hostCfg, this.templateCfg), observer);

				foreach (DirectoryWatcherResultItem item in items)
				{
					history.Log(item.Key, MonitorStates.Clear, message);

					// A one-item result per cleared directory, so subscribers receive each clear
					// on its own.
					DirectoryWatcherResult tmp = new DirectoryWatcherResult();
					tmp.Add(item);
					tmp.EndTime = item.EndTime;
					tmp.SetMonitorState();

					MonitorCompleteSubscriptions.Fire(this, tmp);
				}

				this.LastHistoryResult = new MonitorResult(this.Result);

				// We need to do this regardless so we will get an email.
				if (items.Count == 0)
				{
					// Fires even when nothing was cleared, so subscribers are still notified.
					MonitorCompleteSubscriptions.Fire(this);
				}
			}

			// If OpenForWrite fails, the stored result is returned unchanged and the locally built
			// result is discarded.
			return (DirectoryWatcherResult)this.Result;
		}

		public override string Message
		{
			get
			{
				// Uses the base summary text rather than the per-item trigger text.
				return ((DirectoryWatcherResult)this.result).SummaryMessage;
			}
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
				return DatFileTypes.DirectoryWatcherStateDat;
			}
		}

		protected override MonitorResult ReadResult(BinaryReader br)
		{
			return new DirectoryWatcherResult(br);	
		}
	}
}
