/*
 * Edits one or several error-rate models at once: the constructors take a single model or a list,
 * and the write-only properties below copy an assigned value into every model in Models and then
 * raise a change notification under the property's own name. AvailableErrorRateUnits supplies the
 * unit choices whose integer ids come back through ErrorRateUnitsId.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class ErrorRateViewModel : BaseViewModelCollection<ErrorRateModel>
    {
        public ErrorRateViewModel(ErrorRateModel model)
            : base(model)
        {
        }

        public ErrorRateViewModel(List<ErrorRateModel> models)
            : base(models)
        {
        }

        public bool DisplayFailureRate { get; set; }

        /// <summary>
        /// Builds a new four-entry array on every read, ordered seconds, minutes, hours, days; each
        /// entry pairs the enum's integer value with its localized label, so a selected entry's id
        /// can be assigned straight to ErrorRateUnitsId.
        /// </summary>
        public static PolymorphicType<ThrottlePeriodTypes>[] AvailableErrorRateUnits
        {
            get
            {
                PolymorphicType<ThrottlePeriodTypes>[] types = new PolymorphicType<ThrottlePeriodTypes>[4];
                types[0] = new PolymorphicType<ThrottlePeriodTypes>((int)ThrottlePeriodTypes.Seconds, Resources.SECONDS);
                types[1] = new PolymorphicType<ThrottlePeriodTypes>((int)ThrottlePeriodTypes.Minutes, Resources.MINUTES);
                types[2] = new PolymorphicType<ThrottlePeriodTypes>((int)ThrottlePeriodTypes.Hours, Resources.HOURS);
                types[3] = new PolymorphicType<ThrottlePeriodTypes>((int)ThrottlePeriodTypes.Days, Resources.DAYS);
                return types;
            }
        }

        #region Layer Line Properties

        /// <summary>
        /// Set-only, like every property in this region; a null assignment is ignored entirely, so
        /// no model changes and no notification is raised.
        /// </summary>
        public bool? Enabled
        {
            set
            {
                if (value != null)
                {
                    foreach (ErrorRateModel model in Models)
                    {
                        model.Enabled = value.Value;
                    }
                    OnPropertyChanged("Enabled");
                }
            }
        }

        public ushort? ThresholdValue
        {
            set
            {
                if (value != null)
                {
                    foreach (ErrorRateModel model in Models)
                    {
                        model.ThresholdValue = value.Value;
                    }
                    OnPropertyChanged("ThresholdValue");
                }
            }
        }

        public ushort? PeriodValue
        {
            set
            {
                if (value != null)
                {
                    foreach (ErrorRateModel model in Models)
                    {
                        model.PeriodValue = value.Value;
                    }
                    OnPropertyChanged("PeriodValue");
                }
            }
        }

        public int? ErrorRateUnitsId
        {
            set
            {
                if (value != null)
                {
                    foreach (ErrorRateModel model in Models)
                    {
                        // The id is cast straight back to the enum, so the id taken from the Hours
                        // entry of AvailableErrorRateUnits sets every model's Units to Hours; the
                        // cast does not check that the number is a defined member.
                        model.Units = (ThrottlePeriodTypes)value.Value;
                    }
                    OnPropertyChanged("ErrorRateUnitsId");
                }
            }
        }

        #endregion
    }
}
