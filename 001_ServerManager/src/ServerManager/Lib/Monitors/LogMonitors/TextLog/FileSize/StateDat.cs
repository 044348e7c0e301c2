using System;
using System.IO;
using System.Collections.Generic;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.History;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors.LogMonitors.TextLog.FileSize
{
	/// <summary>
	/// State of a file size monitor: the last result holds one item per mask and file. Alerts
	/// are cleared per mask, or per mask and file.
	/// </summary>
	public class StateDat : BaseCollectionMonitorStateDat, IFileResultItem
	{
		private const Byte VERSION_1 = 1;

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg)
			: base(hostCfg, templateCfg)
		{
		}

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, Byte version, BinaryReader br)
			: base(hostCfg, templateCfg, version, br)
		{
		}

		protected override void Initialize()
		{
			result = new FileSizeResult();
		}

		public override void ClearMonitorState(DateTime now, String message, IStatus observer)
		{
			ClearMonitorState(now, null, message, observer);
		}

		public override MonitorResult ClearMonitorState(DateTime now, String key, String message, IStatus observer)
		{
			return Clear(now, key, null, message, observer);
		}

		public MonitorResult ClearMonitorState(DateTime now, String key, String fileName, String message, IStatus observer)
		{
			return Clear(now, key, fileName, message, observer);
		}

		/// <summary>
		/// Only when the state file opens for writing: items above OK are set to Clear (all of
		/// them without a key, else those of the key and, when given, the file), the clear is
		/// logged to history and the clients are told. Otherwise the result stays as it is.
		/// </summary>
		private MonitorResult Clear(DateTime now, String key, String fileName, String message, IStatus observer)
		{
			if (OpenForWrite() == true)
			{
				this.lastTimeStateCleared = now.Ticks;
				this.dropNextRecoveryAction = false;

				List<FileSizeResultItem> cleared = new List<FileSizeResultItem>();
				FileSizeResult newResult = new FileSizeResult(now);
				newResult.EndTime = now;

				foreach (BaseCollectionMonitorResultItem tempItem in ((FileSizeResult)result).Items)
				{
					FileSizeResultItem newItem = new FileSizeResultItem((FileSizeResultItem)tempItem);
					if (newItem.MonitorState > MonitorStates.OK &&
						(String.IsNullOrEmpty(key) || (newItem.Key == key && (fileName == null || newItem.FileName == fileName))))
					{
						newItem.StartTime = now;
						newItem.EndTime = now;
						newItem.MonitorState = MonitorStates.Clear;
						newItem.Message = message;
						cleared.Add(newItem);
					}
					newResult.Add(newItem);
				}

				newResult.SetMonitorState();
				this.result = newResult;
				Close();

				ICollectionMonitorHistory monitorHistory = HistoryFactory.CreateCollectionHistory(this.hostCfg, this.templateCfg, observer);
				foreach (FileSizeResultItem newItem in cleared)
				{
					monitorHistory.Log(newItem.Key, MonitorStates.Clear, message);
				}

				MonitorCompleteSubscriptions.Fire(this);
			}

			return result;
		}

		/// <summary>
		/// The item of the last result with this mask and file; null when there is none.
		/// </summary>
		public MonitorResult GetLastItemResult(String key, String fileName)
		{
			FileSizeResult lastResult = result as FileSizeResult;
			if (lastResult != null)
			{
				foreach (FileSizeResultItem temp in lastResult.GetResults(key))
				{
					if (temp.FileName == fileName)
						return temp;
				}
			}
			return null;
		}

		protected override Byte Version
		{
			get { return VERSION_1; }
		}

		public override DatFileTypes FileType
		{
			get { return DatFileTypes.FileSizeStateDat; }
		}

		protected override MonitorResult ReadResult(BinaryReader br)
		{
			return new FileSizeResult(br);
		}
	}
}
