/*
 * Edits one or more transfer-rate threshold models together through write-only properties. In the
 * setters below, a non-null value is written to each model whose field differs, and a notification
 * is raised; null is ignored without notification. The isCritical flag picks the style name and
 * title. Operand and unit choices default to OperandHelper.IntegerTypes and
 * TransferRateUnitsHelper.Types.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class TransferRateThresholdViewModel : BaseViewModel
    {
        readonly bool  isCritical;
        readonly List<TransferRateThresholdModel> models;

        public TransferRateThresholdViewModel(List<TransferRateThresholdModel> models, bool isCritical)
        {
            this.models = models;
            this.isCritical = isCritical;
            // Constructors run InitializationComplete themselves, so callers get an initialized
            // instance.
            InitializationComplete();
        }

        public TransferRateThresholdViewModel(TransferRateThresholdModel model, bool isCritical)
        {
            this.models = new List<TransferRateThresholdModel>() { model };
            this.isCritical = isCritical;
            InitializationComplete();
        }

        public string ImageStyle
        {
            get { return !isCritical ? "LevelNoticeStyle" : "LevelCriticalStyle"; }
        }

        public string Title
        {
            get { return !isCritical ? Resources.TEMPLATE_TRIGGER_WARNING : Resources.TEMPLATE_TRIGGER_CRITICAL; }
        }

        /// <summary>
        /// This setter raises both OnPropertyChanged and NotifyPropertyChanged for the same name.
        /// </summary>
        public bool? Enabled
        {
            set
            {
                if (value != null)
                {
                    foreach (var model in models)
                    {
                        if (model.Enabled != value.Value)
                        {
                            model.Enabled = value.Value;
                        }
                    }

                    this.OnPropertyChanged("Enabled");
                    NotifyPropertyChanged("Enabled");
                }
            }
        }

        /// <summary>
        /// Defaults to the integer operand set but is settable, so a caller can offer a different
        /// list.
        /// </summary>
        public PolymorphicType<OperandTypes>[] AvailableOperandTypes { get; set; } = OperandHelper.IntegerTypes;

        /// <summary>
        /// The id is cast to byte before comparing, so only its low byte selects the operand: in an
        /// unchecked context, 258 acts as 2.
        /// </summary>
        public int? OperandTypeId
        {
            set
            {
                if (value != null)
                {
                    foreach (var model in models)
                    {
                        if ((byte)value.Value != (byte)model.OperandType)
                        {
                            model.OperandType = (OperandTypes)(byte)value.Value;
                        }
                    }

                    OnPropertyChanged("OperandTypeId");
                }
            }
        }

        /// <summary>
        /// The comparison is lifted over ulong?, and only models whose Value differs are written.
        /// </summary>
        public ulong? Value
        {
            set
            {
                if (value != null)
                {
                    foreach (var model in models)
                    {
                        if (model.Value != value)
                        {
                            model.Value = value.Value;
                        }
                    }

                    OnPropertyChanged("Value");
                }
            }
        }

        public PolymorphicType<TransferRateUnitTypes>[] AvailableUnitTypes { get; set; } = TransferRateUnitsHelper.Types;
        
        /// <summary>
        /// Uses the same byte cast as OperandTypeId: a non-null id is truncated to a byte and
        /// stored as the model's Units.
        /// </summary>
        public int? UnitId
        {
            set
            {
                if (value != null)

                {
                    foreach (var model in models)
                    {
                        if ((byte)value.Value != (byte)model.Units)
                        {
                            model.Units = (TransferRateUnitTypes)(byte)value.Value;
                        }
                    }

                    OnPropertyChanged("UnitId");
                }
            }
        }
    }
}
