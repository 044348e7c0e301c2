using System;
using System.IO;
using System.Collections.Generic;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.History;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors.LogMonitors.FileConsolidation
{
	/// <summary>
	/// Saved state of a file consolidation monitor: the last run's output-directory totals
	/// (Target) and one item per source directory. Alerts are cleared per source directory.
	/// </summary>
	public class StateDat : BaseCollectionMonitorStateDat
	{
		private const byte VERSION_1 = 1;

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg) : base(hostCfg, templateCfg) { }

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br) : base(hostCfg, templateCfg, version, br) { }

		protected override void Initialize()
		{
			result = new FileConsolidationResult();
		}

		public override void ClearMonitorState(DateTime now, String message, IStatus observer)
		{
			ClearMonitorState(now, null, message, observer);
		}

		/// <summary>
		/// Only when the state file opens for writing: items above OK are set to Clear (all of
		/// them without a path, else the one of the path); the Target totals carry over. The clear
		/// is logged to history and the clients are told.
		/// </summary>
		public override MonitorResult ClearMonitorState(DateTime now, string path, String message, IStatus observer)
		{
			if (OpenForWrite())
			{
				lastTimeStateCleared = now.Ticks;
				dropNextRecoveryAction = false;

				FileConsolidationResult resultOrig = (FileConsolidationResult)result;
				FileConsolidationResult resultNew = new FileConsolidationResult(now);
				resultNew.EndTime = now;
				resultNew.Target = new FileConsolidationResultItem(resultOrig.Target);

				List<FileConsolidationResultItem> cleared = new List<FileConsolidationResultItem>();
				foreach (BaseCollectionMonitorResultItem origItem in resultOrig.Items)
				{
					FileConsolidationResultItem copyItem = new FileConsolidationResultItem((FileConsolidationResultItem)origItem);
					if (copyItem.MonitorState > MonitorStates.OK && (String.IsNullOrEmpty(path) || copyItem.Key == path))
					{
						copyItem.StartTime = now;
						copyItem.EndTime = now;
						copyItem.MonitorState = MonitorStates.Clear;
						copyItem.Message = message;
						cleared.Add(copyItem);
					}
					resultNew.Add(copyItem);
				}

				resultNew.SetMonitorState();
				result = resultNew;
				Close();

				ICollectionMonitorHistory history = HistoryFactory.CreateCollectionHistory(hostCfg, templateCfg, observer);
				foreach (FileConsolidationResultItem item in cleared)
				{
					history.Log(item.Key, MonitorStates.Clear, message);
				}

				MonitorCompleteSubscriptions.Fire(this);
			}
			return result;
		}

		protected override Byte Version { get { return VERSION_1; } }

		public override DatFileTypes FileType { get { return DatFileTypes.FileConsolidationStateDat; } }

		protected override MonitorResult ReadResult(BinaryReader br)
		{
			return new FileConsolidationResult(br);
		}
	}
}
