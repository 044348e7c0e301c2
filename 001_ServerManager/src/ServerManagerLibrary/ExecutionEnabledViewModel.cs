/*
 * Applies execution-enabled settings to one or more ExecutionEnabledModel instances at once. Each
 * nullable setter does nothing on null. Otherwise it writes the same value into every model and
 * then raises a change notification. AvailableAutoReEnableUnits builds a new array on each read,
 * pairing the minute, hour, day and week units with their resource labels.
 */
using System.Collections.Generic;
using System.ComponentModel;
using XPlatformShared;

namespace ServerManagerLibrary
{
	public class ExecutionEnabledViewModel : BaseViewModelCollection<ExecutionEnabledModel>, IExecutionEnabledViewModel, INotifyPropertyChanged
	{
		public static PolymorphicType<ClearFrequencyUnits>[] AvailableAutoReEnableUnits
		{
			get
			{
				return new PolymorphicType<ClearFrequencyUnits>[]
				{
					new PolymorphicType<ClearFrequencyUnits>(ClearFrequencyUnits.Minutes,	Resources.MINUTES),
					new PolymorphicType<ClearFrequencyUnits>(ClearFrequencyUnits.Hours,    Resources.HOURS),
					new PolymorphicType<ClearFrequencyUnits>(ClearFrequencyUnits.Days,     Resources.DAYS),
					new PolymorphicType<ClearFrequencyUnits>(ClearFrequencyUnits.Weeks,    Resources.WEEKS)
				};
			}
		}

		public ExecutionEnabledViewModel(ExecutionEnabledModel model)
			: base(model)
		{
			InitializationComplete();
		}

		public ExecutionEnabledViewModel(List<ExecutionEnabledModel> models)
			: base(models)
		{
			InitializationComplete();
		}

		/// <summary>
		/// Besides its own notification, setting Enabled also raises one for Disabled, so bindings
		/// on that name refresh together with it.
		/// </summary>
		public bool? Enabled { set { if (value == null) return; foreach (ExecutionEnabledModel model in Models) model.Enabled = (bool)value; OnPropertyChanged("Enabled"); NotifyPropertyChanged("Disabled"); } }
		public bool? AutoReEnable { set { if (value == null) return;  foreach (ExecutionEnabledModel model in Models) model.AutoReEnable = (bool)value;  OnPropertyChanged(); } }
		public ushort? AutoReEnableValue { set { if (value == null) return;  foreach (ExecutionEnabledModel model in Models) model.AutoReEnableFrequency = (ushort)value;  OnPropertyChanged(); } }
		/// <summary>
		/// The int is narrowed to byte before it becomes a ClearFrequencyUnits value, so an id of 2
		/// is stored as (ClearFrequencyUnits)2.
		/// </summary>
		public int? AutoReEnableUnitId { set { if (value == null) return;  foreach (ExecutionEnabledModel model in Models) model.AutoReEnableUnits = (ClearFrequencyUnits) ((byte)value);  OnPropertyChanged(); } }
		public bool? Restart { set { if (value == null) return;  foreach (ExecutionEnabledModel model in Models) model.Restart = (bool)value;  OnPropertyChanged(); } }
	}
}
