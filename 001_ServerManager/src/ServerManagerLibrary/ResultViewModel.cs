/*
 * Wraps a ResultModel as a tree-view node and exposes its state, times and messages for binding.
 * An optional first-triggered result (ft) and last-triggered result (lt) feed the trigger
 * properties. These properties return null when the matching result is missing. Replacing
 * ResultModel raises change notifications for the properties that depend on it.
 */
using System;
using System.Linq;
using XPlatformShared.Data;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
	/// <summary>
	/// this is its own class because it has a corresponding VM and will be displayed as a node in the tree view
	/// </summary>
	public class ResultViewModel : BaseLevelRowViewMModel
	{
		ResultModel resultModel = null;
		ResultModel ft { get; }
		ResultModel lt { get; }
		/// <summary>
		/// The shared counter is incremented once per construction, so the first instance gets id 1
		/// and later ones get 2, 3 and so on.
		/// </summary>
		static uint globalId = 0;
		uint id = ++globalId;

		bool isTriggerRateEnabled;

		public ResultViewModel(ResultModel resultModel, bool isTriggerRateEnabled = false)
		{
			this.ResultModel = resultModel;
			// Level is read from the result's state, so ResultModel must be assigned before this
			// line.
			this.ImageStyle = Level.ImageStyle();
			this.isTriggerRateEnabled = isTriggerRateEnabled;
		}

		public ResultViewModel(ResultModel resultModel, ResultModel ft, ResultModel lt, bool isTriggerRateEnabled = false)
		{
			this.ResultModel = resultModel;
			this.ft = ft;
			this.lt = lt;
			this.ImageStyle = Level.ImageStyle();
			this.isTriggerRateEnabled = isTriggerRateEnabled;
		}

		public ResultViewModel(MonitorStatusModel model, bool isTriggerRateEnabled = false)
		{
			// SResultModel must be non-null, while either trigger result may be absent and then
			// leaves ft or lt null.
			this.ResultModel = model.SResultModel.ResultModel;
			this.ft = model.FirstTriggeredResultModel?.ResultModel;
			this.lt = model.LastTriggeredResultModel?.ResultModel;
			this.ImageStyle = Level.ImageStyle();
			this.isTriggerRateEnabled = isTriggerRateEnabled;
		}

		/// <summary>
		/// This constructor leaves isTriggerRateEnabled false and both trigger results null.
		/// </summary>
		public ResultViewModel(ResultState state, string message)
		{
			this.ResultModel = new ResultModel(state, message);
			this.ImageStyle = Level.ImageStyle();
		}

		public override uint Id { get { return id; } }

		public ResultModel ResultModel
		{
			get { return resultModel; }
			set
			{
				resultModel = value;
				NotifyPropertyChanged(nameof(State));
				NotifyPropertyChanged(nameof(ImageStyle));
				NotifyPropertyChanged(nameof(Caption));
				NotifyPropertyChanged(nameof(Message));
				NotifyPropertyChanged(nameof(DisplayMessage));
				NotifyPropertyChanged(nameof(DisplayDuration));
			}
		}

		public ResultState State { get { return resultModel.State; } }

		public int SortedState { get { return resultModel.SortedState; } }

		public DateTime Time { get { return resultModel.Time; } }

		public string DisplayTime { get { return resultModel.DisplayTime; } }

		public string Caption { get { return resultModel.Caption; } }

		public string Message { get { return resultModel.Message; } }

		public string DisplayMessage { get { return resultModel.DisplayMessage; } }

		public string DisplayDuration { get { return this.ResultModel.DisplayDuration; } }

		public TimeSpan Duration { get { return this.ResultModel.Duration; } }
		 
		/// <summary>
		/// Trigger time, text and message come from the last-triggered result and are null without
		/// one.
		/// </summary>
		public DateTime? TriggerTime { get { return this.lt?.EndTime; } }

		public string DisplayTriggerTime { get { return this.lt?.EndTimeString; } }

		public string TriggerMessage { get { return this.lt?.TriggerMessage; } }

		public DateTime? FirstTriggerTime { get { return this.ft?.EndTime; } }
		 
		public string DisplayFirstTriggerTime { get { return this.ft?.EndTimeString; } }

		public string FirstTriggerMessage
		{
			get
			{
				// Without a first-triggered result, no first trigger message is shown.
				if(this.ft == null) { return null; }
				// if duplicates is up then the trigger starts at the same time as the associated monitor begin time
				if ( DisplayMessage?.Contains(this.ft.TriggerMessage) == true) { return null; }
				return this.ft.TriggerMessage;
			}
		}

		public override string ToString()
		{
			return $"{State}, {Time}, {Duration}, {Caption}, {DisplayMessage}";
		}

		/// <summary>
		/// Level follows the current result's state.
		/// </summary>
		public override Level Level { get { return resultModel.State.ToLevel(); } }
	}
}
