/*
 * Edits one percent threshold, warning or critical, across one or more models at once. Its bound
 * properties are write-only. A non-null value is written to every model, then a single change
 * notification is raised. A null value is ignored, so models keep their differing values.
 * isCritical only picks the style and title. Both constructors call InitializationComplete
 * themselves.
 */
using System;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
	/// <summary>
	/// ThresholdPercentViewModel
	/// </summary>
	public class ThresholdPercentViewModel : BaseViewModel
	{
		#region Read-Write Properties

		/// <summary>
		/// Models
		/// </summary>
		private readonly List<ThresholdPercentModel> models;

		/// <summary>
		/// AvailableOperandTypes
		/// </summary>
		public PolymorphicType<OperandTypes>[] AvailableOperandTypes { get; set; } = OperandHelper.PercentTypes;

		/// <summary>
		/// AvailableUnitTypes
		/// </summary>
		public PolymorphicType<UnitPercentTypes>[] AvailableUnitTypes { get; set; } = UnitPercentTypesHelper.Types;

		/// <summary>
		/// isCritical
		/// </summary>
		private readonly bool isCritical;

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
		/// ThresholdPercentViewModel
		/// </summary>
		/// <param name="models"></param>
		/// <param name="isCritical"></param>
		public ThresholdPercentViewModel(List<ThresholdPercentModel> models, bool isCritical)
		{
			// Keeps the caller's list. An empty list makes each setter a no-op loop that still
			// raises its notification.
			this.models = models;
			this.isCritical = isCritical;

			InitializationComplete();
		}

		/// <summary>
		/// ThresholdPercentViewModel
		/// </summary>
		/// <param name="model"></param>
		/// <param name="isCritical"></param>
		public ThresholdPercentViewModel(ThresholdPercentModel model, bool isCritical)
		{
			this.models = new List<ThresholdPercentModel>() { model };
			this.isCritical = isCritical;

			InitializationComplete();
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
				// Null means no choice was made, so models keep their own values.
				if (!value.HasValue) return;

				foreach (var model in models)
				{
					model.Enabled = value.Value;
				}

				// Raised once, after all models are updated.
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Condition
		/// </summary>
		public int? OperandTypeId
		{
			set
			{
				if (!value.HasValue) return;

				foreach (var model in models)
				{
					// The id is narrowed to byte before the enum cast, so it must be one of the
					// byte ids listed in AvailableOperandTypes.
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
					// Every model gets the same value, which replaces any differing per-model
					// values.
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
			set
			{
				if (!value.HasValue) return;

				foreach (var model in models)
				{
					// Same byte narrowing as the operand; ids come from AvailableUnitTypes.
					model.Units = (UnitPercentTypes)(byte)value.Value;
				}
				OnPropertyChanged();
			}

		}

		#endregion

	}
}
