/*
 * Edits one time-span threshold across one or more models at once, in the manner of the percent
 * version. Operand and unit choices go through two SelectPolymorphicTypeViewModel children.
 * Initialize builds each child from fresh copies of the available types plus the id the models
 * share. It then subscribes to the child's SelectedId changes, which are written to every model
 * through OperandTypeId or UnitId. Constructors run Initialize before InitializationComplete. The
 * children are built from AvailableOperandTypes and AvailableUnitTypes at that moment, so
 * replacing those arrays later does not change the selectors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServerManagerLibrary
{
	/// <summary>
	/// TimeSpanThresholdViewModel
	/// </summary>
	public class TimeSpanThresholdViewModel : BaseViewModel
	{
		#region Read-Write Properties

		/// <summary>
		/// Models
		/// </summary>
		private readonly List<TimeSpanThresholdModel> models;

		/// <summary>
		/// AvailableOperandTypes
		/// </summary>
		public PolymorphicType<OperandTypes>[] AvailableOperandTypes { get; set; } = OperandHelper.TimeSpanTypes;

		/// <summary>
		/// AvailableUnitTypes
		/// </summary>
		public PolymorphicType<TimeSpanUnitTypes>[] AvailableUnitTypes { get; set; } = TimeSpanUnitsHelper.Types;

		/// <summary>
		/// isCritical
		/// </summary>
		private readonly bool isCritical;

		/// <summary>
		/// availableOperandVMs
		/// </summary>
		private PolymorphicTypeViewModel[] availableOperandVMs
		{
			// Builds a new array of new view models on each read, copying only id and name from
			// each available type.
			get
			{
				var list = new List<PolymorphicTypeViewModel>();
				foreach (var type in AvailableOperandTypes)
				{
					list.Add(new PolymorphicTypeViewModel(new PolymorphicType<OperandTypes>(
						type.Id,
						type.Name,
						null
						)));
				}
				return list.ToArray();
			}
		}

		/// <summary>
		/// availableUnitVMs
		/// </summary>
		private PolymorphicTypeViewModel[] availableUnitVMs
		{
			// Same as availableOperandVMs, but for the unit types.
			get
			{
				var list = new List<PolymorphicTypeViewModel>();
				foreach (var type in AvailableUnitTypes)
				{
					list.Add(new PolymorphicTypeViewModel(new PolymorphicType<TimeSpanUnitTypes>(
						type.Id,
						type.Name,
						null)));
				}
				return list.ToArray();
			}


		}

		/// <summary>
		/// SelectOperandVM
		/// </summary>
		public SelectPolymorphicTypeViewModel SelectOperandVM { get; private set; }

		/// <summary>
		/// SelectUnitVM
		/// </summary>
		public SelectPolymorphicTypeViewModel SelectUnitVM { get; private set; }

		#endregion

		#region Read-Only Properties

		/// <summary>
		/// ImageStyle
		/// </summary>
		public string ImageStyle => isCritical ? "LevelCriticalStyle" : "LevelNoticeStyle";

		/// <summary>
		/// Title
		/// </summary>
		public string Title => isCritical ? Resources.TEMPLATE_TRIGGER_CRITICAL : Resources.TEMPLATE_TRIGGER_WARNING;

		#endregion

		#region Constructor

		/// <summary>
		/// TimeSpanThresholdViewModel
		/// </summary>
		/// <param name="models"></param>
		/// <param name="isCritical"></param>
		public TimeSpanThresholdViewModel(List<TimeSpanThresholdModel> models, bool isCritical)
		{
			// Keeps the caller's list; the getters below read its current contents.
			this.models = models;
			this.isCritical = isCritical;

			// Must run before InitializationComplete so both selectors exist when completion runs.
			Initialize();
			InitializationComplete();
		}

		/// <summary>
		/// TimeSpanThresholdViewModel
		/// </summary>
		/// <param name="model"></param>
		/// <param name="isCritical"></param>
		public TimeSpanThresholdViewModel(TimeSpanThresholdModel model, bool isCritical)
		{
			this.models = new List<TimeSpanThresholdModel>() { model };
			this.isCritical = isCritical;

			Initialize();
			InitializationComplete();
		}

		/// <summary>
		/// Initialize
		/// </summary>
		private void Initialize()
		{
			// OperandTypeId reads the operand shared by all models, or null when they differ.
			SelectOperandVM = new SelectPolymorphicTypeViewModel(availableOperandVMs, OperandTypeId);
			SelectOperandVM.PropertyChanged += SelectOperandVM_PropertyChanged;

			// Seeds the unit selector the same way. Units [Minutes, Minutes] give that id;
			// [Minutes, Hours] give null.
			SelectUnitVM = new SelectPolymorphicTypeViewModel(availableUnitVMs, UnitId);
			SelectUnitVM.PropertyChanged += SelectUnitVM_PropertyChanged;
		}

		/// <summary>
		/// SelectOperandVM_PropertyChanged
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SelectOperandVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Other selector property changes are ignored.
			if (e.PropertyName == "SelectedId")
			{
				// A null selection writes nothing, so models keep their current values.
				if (SelectOperandVM.SelectedId != null)
				{
					// Goes through the setter, which writes every model and raises OperandTypeId.
					OperandTypeId = SelectOperandVM.SelectedId.Value;
				}
			}
		}

		/// <summary>
		/// SelectUnitVM_PropertyChanged
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SelectUnitVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "SelectedId")
			{
				if (SelectUnitVM.SelectedId != null)
				{
					// Goes through the UnitId setter, which writes every model's Units.
					UnitId = SelectUnitVM.SelectedId.Value;
				}
			}
		}

		#endregion

		#region Delegated, Bound Properties

		/// <summary>
		/// Enabled
		/// </summary>
		public bool? Enabled
		{
			set
			{
				if (!value.HasValue) return;

				foreach (var model in models)
				{
					model.Enabled = value.Value;
				}

				OnPropertyChanged();
				// Explicitly raises Enabled in addition to OnPropertyChanged.
				NotifyPropertyChanged("Enabled");
			}
		}

		/// <summary>
		/// Frequency Value
		/// </summary>
		public uint? FrequencyValue
		{
			set
			{
				if (!value.HasValue) return;

				foreach (var model in models)
				{
					model.FrequencyValue = value.Value;
				}

				OnPropertyChanged();
			}

		}

		/// <summary>
		/// Condition
		/// </summary>
		public int? OperandTypeId
		{
			get
			{
				// Example: operands [A, A, B] give distinct ids {A, B}, count 2, so the result is
				// null; [A, A] give A. An empty model list gives count 0, so the result is null.
				var ids = models.Select(m => (int)m.OperandType).Distinct().ToList();
				return ids.Count == 1 ? ids[0] : (int?)null;
			}
			set
			{
				if (!value.HasValue) return;

				foreach (var model in models)
				{
					// Narrowed to byte before the enum cast, so ids must fit a byte and match the
					// listed operand ids.
					model.OperandType = (OperandTypes)(byte)value.Value;
				}

				OnPropertyChanged();
			}

		}

		/// <summary>
		/// Value
		/// </summary>
		public uint? Value
		{
			set
			{
				if (!value.HasValue) return;

				foreach (var model in models)
				{
					model.Value = value.Value;
				}

				OnPropertyChanged();
			}

		}

		/// <summary>
		/// Unit Type
		/// </summary>
		public int? UnitId
		{
			get
			{
				// Same shared-or-null rule as OperandTypeId, applied to units.
				var ids = models.Select(m => (int)m.Units).Distinct().ToList();
				return ids.Count == 1 ? ids[0] : (int?)null;
			}
			set
			{
				if (!value.HasValue) return;

				foreach (var model in models)
				{
					// Same byte narrowing; ids come from AvailableUnitTypes.
					model.Units = (TimeSpanUnitTypes)(byte)value.Value;
				}
				OnPropertyChanged();
			}
		}

		#endregion      
	}
}
