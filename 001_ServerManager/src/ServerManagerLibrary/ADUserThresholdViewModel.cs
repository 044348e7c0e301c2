/*
 * Backs the editor for one threshold level (critical or warning) of one or more AD user monitor
 * models. The constructor picks the critical or normal trigger filter from the first model and
 * wraps it in a complex-filter view model only when its nested type is a generic complex filter.
 * The title, image style and enable switch follow the same critical flag, and the enable switch
 * writes to every model.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;

namespace ServerManagerLibrary
{
	public class ADUserThresholdViewModel :
		BaseViewModel
	{
		private readonly List<ADUserMonitorModel> models;
		private readonly bool isCritical;
		private readonly FilterModel filterModel;

		/// <summary>
		/// First model of the list, or null for a null or empty list. The list constructor reads
		/// its filter settings from this model, so that constructor needs at least one model.
		/// </summary>
		private ADUserMonitorModel Model
		{
			get
			{
				if (models == null || models.Count <= 0)
				{
					return null;
				}
				return models[0];
			}
		}

		public GenericComplexFilterViewModel FilterVM { get; private set; }

		public ADUserThresholdViewModel(ADUserMonitorModel model, bool isCritical)
		{
			models = new List<ADUserMonitorModel> { model };
			this.isCritical = isCritical;
			if (isCritical)
			{
				filterModel = model.CriticalTriggerFilterModel;
			}
			else
			{
				filterModel = model.TriggerFilterModel;
			}
			{
				// FilterVM stays null unless the filter is a GenericFilterModel holding a
				// GenericComplexFilterModel, which is why Dispose and InitializationComplete use
				// null-conditional calls.
				if (filterModel.TypeModel is GenericFilterModel genericFilterModel)
				{
					if (genericFilterModel.TypeModel is GenericComplexFilterModel genericComplexFilterModel)
					{
						FilterVM = new GenericComplexFilterViewModel(genericComplexFilterModel, null);
					}
				}
			}
		}

		public ADUserThresholdViewModel(List<ADUserMonitorModel> models, bool isCritical)
		{
			this.models = models;
			this.isCritical = isCritical;
			if (isCritical)
			{
				filterModel = Model.CriticalTriggerFilterModel;
			}
			else
			{
				filterModel = Model.TriggerFilterModel;
			}
			{
				if (filterModel.TypeModel is GenericFilterModel genericFilterModel)
				{
					if (genericFilterModel.TypeModel is GenericComplexFilterModel genericComplexFilterModel)
					{
						FilterVM = new GenericComplexFilterViewModel(genericComplexFilterModel, null);
					}
				}
			}
		}

		public override void Dispose()
		{
			FilterVM?.Dispose();
			base.Dispose();
		}

		public override void InitializationComplete()
		{
			base.InitializationComplete();
			FilterVM?.InitializationComplete();
		}

		public string ImageStyle
		{
			get
			{
				if (isCritical)
				{
					return "LevelCriticalStyle";
				}
				return "LevelNoticeStyle";
			}
		}

		public string Title
		{
			get
			{
				if (isCritical)
				{
					return Resources.TEMPLATE_TRIGGER_CRITICAL;
				}
				return Resources.TEMPLATE_TRIGGER_WARNING;
			}
		}

		public bool? IsEnabled
		{
			// Write-only so that one value can be applied across all models. A null value changes
			// no model but still raises the change notification.
			set
			{
				if (isCritical)
				{
					foreach (var model in models)
					{
						if (value != null)
						{
							if (value.Value != model.IsCriticalTriggerEnabled)
							{
								model.IsCriticalTriggerEnabled = value.Value;
							}
						}
					}
				}
				else
				{
					foreach (var model in models)
					{
						if (value != null)
						{
							if (value.Value != model.IsTriggerEnabled)
							{
								model.IsTriggerEnabled = value.Value;
							}
						}
					}
				}
				OnPropertyChanged(nameof(IsEnabled));
			}
		}
	}
}
