/*
 * Backs the General tab for one executable model or several edited together.
 * InitializationComplete builds the child view models once and announces each one. The binding
 * setters write their value into every model. Validate and the IDataErrorInfo indexer both use
 * IsScheduleValid, which checks that each enabled model has a schedule its capabilities support.
 * RefreshAvailableUsersAsync loads the user list, skipping calls while a load is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using XPlatformShared;

namespace ServerManagerLibrary
{
	public partial class GeneralTabViewModel : TabItemViewModel, IScheduleViewModel, IErrorScheduleViewModel, IDataErrorInfo
	{
		/// <summary>
		/// A count of one means single-item editing, which decides NameEnabled and the kind of
		/// AutoGenerateNameVM that is built. Models[0] is read for flags meant to apply to all
		/// models.
		/// </summary>
		public List<BaseExecutableModel> Models { get; private set; }
		public AutoGenerateNameViewModel AutoGenerateNameVM { get; set; }
		public SelectScheduleViewModel SelectScheduleVM { get; set; }
		public SelectErrorScheduleViewModel SelectErrorScheduleVM { get; set; }
		public ExecutionEnabledViewModel ExecutionEnabledVM { get; protected set; }
		public ErrorRateViewModel ErrorRateVM { get; set; }

		public GeneralTabViewModel(BaseExecutableModel model) : base(Resources.TAB_GENERAL, null)
		{
			Models = new List<BaseExecutableModel> { model };
		}

		public GeneralTabViewModel(List<BaseExecutableModel> models) : base(Resources.TAB_GENERAL, null)
		{
			Models = models;
		}

		public override void Dispose()
		{
			AutoGenerateNameVM?.Dispose();
			SelectScheduleVM?.Dispose();
			SelectErrorScheduleVM?.Dispose();
			ExecutionEnabledVM?.Dispose();
			ErrorRateVM?.Dispose();

			base.Dispose();
		}

		public override void InitializationComplete()
		{
			// The Initialized guard makes a repeat call do nothing, so the children are not
			// rebuilt and the PropertyChanged handler is not attached twice.
			if (!Initialized)
			{
				base.InitializationComplete();

				if (Models.Count == 1)
				{
					AutoGenerateNameVM = new AutoGenerateNameViewModel((BasePkNameModel)Models[0]);
				}
				else
				{
					AutoGenerateNameVM = new AutoGenerateNameViewModel();
				}
				NotifyPropertyChanged("AutoGenerateNameVM");

				List<ExecutionEnabledModel> executionEnabledModels = Models.Select(i => i.ExecutionEnabledModel).ToList();
				ExecutionEnabledVM = new ExecutionEnabledViewModel(executionEnabledModels);
				// Toggling Enabled refreshes the schedule selection, because schedule errors are
				// reported only for enabled models.
				ExecutionEnabledVM.PropertyChanged += ExecutionEnabledVM_PropertyChanged;
				ExecutionEnabledVM.InitializationComplete();
				NotifyPropertyChanged("ExecutionEnabledVM");

				SelectScheduleVM = new SelectScheduleViewModel(this);
				NotifyPropertyChanged("SelectScheduleVM");

				SelectErrorScheduleVM = new SelectErrorScheduleViewModel(this);
				NotifyPropertyChanged("SelectErrorScheduleVM");

				List<ErrorRateModel> errorRateModels = Models.Select(i => i.ErrorRateModel).ToList();
				ErrorRateVM = new ErrorRateViewModel(errorRateModels) { DisplayFailureRate = Models[0].SupportsErrorRate };
				ErrorRateVM.InitializationComplete();
				NotifyPropertyChanged("ErrorRateVM");
			}
		}

		private void ExecutionEnabledVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Enabled") NotifyPropertyChanged("SelectScheduleVM");
		}

		#region Bindings

		public bool NameEnabled
		{
			get { return Models.Count == 1; }
		}

		public uint? ScheduleId
		{
			set
			{
				// A null value becomes 0 and is written to every model. IsScheduleValid treats a
				// ScheduleId of 0 on an enabled model as invalid.
				uint? id = value.GetValueOrDefault();

				foreach (BaseExecutableModel model in Models) model.SchedulesModel.ScheduleId = (uint)id;
				OnPropertyChanged(nameof(ScheduleId));
				NotifyPropertyChanged(nameof(SelectScheduleVM));
			}
		}

		public uint? ErrorScheduleId
		{
			set
			{
				uint? id = value.GetValueOrDefault();

				foreach (BaseExecutableModel model in Models) model.SchedulesModel.ErrorScheduleId = (uint)id;
				OnPropertyChanged(nameof(ErrorScheduleId));
				NotifyPropertyChanged(nameof(SelectErrorScheduleVM));
			}
		}

		public bool? ErrorScheduleEnabled
		{
			get
			{
				// Only the first model's support is checked. Without error-schedule support the
				// result is false, whatever ScheduleEnabled is.
				if (Models[0].SupportsErrorSchedule)
					return ScheduleEnabled;

				return false;
			}
		}

		public bool? IsAudit { set { if (value == null) return; foreach (BaseExecutableModel model in Models) model.IsAudit = (bool)value; OnPropertyChanged(); } }
		public bool? IsDueDaysEnabled { set { if (value == null) return; foreach (BaseExecutableModel model in Models) model.IsDueDaysEnabled = (bool)value; OnPropertyChanged(); } }
		public ushort? DueDays { set { if (value == null) return; foreach (BaseExecutableModel model in Models) model.DueDays = (ushort)value; OnPropertyChanged(); } }
		public ushort? RetainHistoryDays { set { if (value == null) return; foreach (BaseExecutableModel model in Models) model.RetainHistoryDays = (ushort)value; OnPropertyChanged(); } }

		#endregion

		#region Validation

		public override bool Validate()
		{
			// Returns false at the first model whose name or schedule fails. The schedule check is
			// skipped while SelectScheduleVM is still null, before InitializationComplete has run.
			foreach (BaseExecutableModel model in Models)
			{
				if (!model.IsNameValid())
					return false;

				if (AutoGenerateNameVM != null && !AutoGenerateNameVM.Validate())
					return false;

				if (SelectScheduleVM != null && !IsScheduleValid(model))
					return false;
			}
			
			return true;
		}
		/// <summary>
		/// Errors are keyed by child view model name rather than by model property. The first error
		/// found across the models is returned, and any other column name yields null.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				if (columnName == nameof(AutoGenerateNameVM))
				{
					foreach (BaseExecutableModel model in Models)
					{
						string error = model.ValidateName();
						if (error != null)
							return error;
					}
				}
				else if (columnName == nameof(SelectScheduleVM))
				{
					foreach (BaseExecutableModel model in Models)
					{
						if (!model.ExecutionEnabledModel.Enabled) continue;

						string error = model.ValidateSchedule();
						if (error != null)
							return error;

						if (!IsScheduleValid(model))
							return GetScheduleError(model);
					}
				}

				return null;
			}
		}

		public override IEnumerable GetErrors(string propertyName)
		{
			List<string> errors = new List<string>();
			// Always returns a one-element list, so a property with no error produces a list
			// holding null.
			errors.Add(this[propertyName]);
			return errors;
		}

		/// <summary>
		/// Disabled models pass. An enabled model needs a ScheduleId above 0 whose schedule
		/// resolves and fits its capabilities. The error schedule is checked only when error
		/// frequency is on and its id is above 0.
		/// </summary>
		private bool IsScheduleValid(BaseExecutableModel model)
		{
			if (model.ExecutionEnabledModel.Enabled)
			{
				if (model.SchedulesModel.ScheduleId > 0)
				{
					ScheduleModel schedule = MainViewModel.Instance.ScheduleVMs.GetObjectModel(model.SchedulesModel.ScheduleId);
					if (!IsScheduleValidEx(model, schedule))
						return false;
				}
				else
				{
					return false;
				}

				if (model.SchedulesModel.ErrorFrequencyEnabled && model.SchedulesModel.ErrorScheduleId > 0)
				{
					ScheduleModel schedule = MainViewModel.Instance.ScheduleVMs.GetObjectModel(model.SchedulesModel.ErrorScheduleId);
					if (!IsScheduleValidEx(model, schedule))
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// A null schedule fails. FixedRange and MultiRange need scan support, RealTime needs
		/// real-time support, and any other type passes.
		/// </summary>
		private bool IsScheduleValidEx(BaseExecutableModel model, ScheduleModel scheduleModel)
		{
			if (scheduleModel != null)
			{
				switch (scheduleModel.Type)
				{
					case ScheduleTypes.FixedRange:
					case ScheduleTypes.MultiRange:
						if (!model.SupportsScan)
							return false;
						break;
					case ScheduleTypes.RealTime:
						if (!model.SupportsRealTime)
							return false;
						break;
				}
				return true;
			}
			return false;
		}

		private string GetScheduleError(BaseExecutableModel model)
		{
			if (model.Enabled)
			{
				if (!model.SchedulesModel.IsScheduleValid)
					return model["ScheduleId"];
				
				// The message depends on capability. Without scan support it is the real-time
				// error, and without real-time support it is the fixed-range error. Otherwise the
				// model's own ScheduleId error text is returned.
				if (!model.SupportsScan)
					return Resources.VALIDATION_ERROR_REAL_TIME;

				if (!model.SupportsRealTime)
					return Resources.VALIDATION_ERROR_FIXED_RANGE;

				return model["ScheduleId"];
			}

			return null;
		}

		#endregion

		#region Assigned To

		/// <summary>
		/// Null leaves the assignment unchanged. Any other string, including an empty one, is
		/// assigned to every model.
		/// </summary>
		public string User { set { if (value == null) return; foreach (BaseExecutableModel model in Models) model.AssignedTo = value; OnPropertyChanged(); } }

		public string[] AvailableUsers { get; private set; }

		public async Task RefreshAvailableUsersAsync()
		{
			// Returns early while a load is running or once a non-empty list is held. A null or
			// empty list is fetched again on the next call.
			if (IsWaitingForResult) return;
			if (AvailableUsers?.Length > 0) return;

			IsWaitingForResult = true;
			try
			{
				AvailableUsers = await MainViewModel.Instance.GetActiveDirectoryUsers();
				NotifyPropertyChanged(nameof(AvailableUsers));
			}
			finally
			{
				// Cleared in finally, so a failed fetch does not block later refreshes.
				IsWaitingForResult = false;
			}
		}

		#endregion
	}
}
