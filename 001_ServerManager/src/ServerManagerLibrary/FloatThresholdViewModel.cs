/*
 * Exposes one warning-or-critical threshold editor over a list of float threshold models, so a
 * single edit can be applied to several selected items at once. Each write-only setter ignores
 * null, which a multi-selection control can send for a mixed or indeterminate state. Otherwise it
 * pushes the new value into every model that differs and then raises change notification. The
 * isCritical flag is fixed at construction and only picks the style key and the title text.
 */
using System.Collections.Generic;
using XPlatformShared;
using XPlatformShared.Models;

namespace ServerManagerLibrary
{
    public class FloatThresholdViewModel : BaseViewModel
    {
        readonly bool isCritical;
        readonly List<FloatThresholdModel> models;

        /// <summary>
        /// Keeps the caller's list reference without copying it, so the setters write to whatever
        /// models that list holds at the time of the edit.
        /// </summary>
        public FloatThresholdViewModel(List<FloatThresholdModel> models, bool isCritical)
        {
            this.models = models;
            this.isCritical = isCritical;
            InitializationComplete();
        }

        /// <summary>
        /// Wraps a single model in a one-element list so that single and multiple selection share
        /// the same setter code.
        /// </summary>
        public FloatThresholdViewModel(FloatThresholdModel model, bool isCritical)
        {
            this.models = new List<FloatThresholdModel>() { model };
            this.isCritical = isCritical;
            InitializationComplete();
        }

        public string ImageStyle => isCritical == false ? "LevelNoticeStyle" : "LevelCriticalStyle";

        public string Title => isCritical == false ? Resources.TEMPLATE_TRIGGER_WARNING : Resources.TEMPLATE_TRIGGER_CRITICAL;

        public bool? Enabled
        {
            set
            {
                if (value == null)
                    return;

                foreach (var model in models)
                {
                    if (model.Enabled != value)
                        model.Enabled = value.Value;
                }

                // Enabled raises both OnPropertyChanged and NotifyPropertyChanged; the other
                // setters here raise only OnPropertyChanged.
                OnPropertyChanged(nameof(Enabled));
                NotifyPropertyChanged(nameof(Enabled));
            }
        }

        public float? Value
        {
            set
            {
                if (value == null)
                    return;

                foreach (var model in models)
                {
                    if (model.Value != value)
                        model.Value = value.Value;
                }

                OnPropertyChanged(nameof(Value));
            }
        }

        public int? OperandTypeId
        {
            set
            {
                if (value == null)
                    return;

                foreach (var model in models)
                {
                    // Compares and converts through byte, so in an unchecked context an id such as
                    // 258 is truncated to 2 before being cast to OperandTypes.
                    if ((byte)value.Value != (byte)model.OperandType)
                        model.OperandType = (OperandTypes)(byte)value.Value;
                }

                OnPropertyChanged(nameof(OperandTypeId));
            }
        }
        /// <summary>
        /// Defaults to the integer operand set from OperandHelper, and the public setter lets a
        /// caller replace it.
        /// </summary>
        public PolymorphicType<OperandTypes>[] AvailableOperandTypes { get; set; } = OperandHelper.IntegerTypes;
    }
}
