/*
 * Edits the fixed-frequency part of a schedule. Nearly every property reads and writes
 * vm.Model.FixedModel on the owning SchedulePropertiesDocViewModel, so the document's model is the
 * store and this class keeps no copies, apart from two child view models created lazily in
 * InitializationComplete. The weekday checkboxes work differently: they read and edit day
 * exclusions in vm.Model.DayTimeXModel, not the FixedModel.DayTimeXModel that ExclusionsVM edits.
 * InitializationComplete must run before ExclusionsVM or SelectTimeOfDayVM are used.
 */
using System;

namespace ServerManagerLibrary
{
    public class ScheduleFixedViewModel : BaseViewModel
    {
        readonly SchedulePropertiesDocViewModel vm;

        public PolymorphicType<FrequencyTypes>[] AvailableTypes
        {
            get
            {
                // Built fresh on each read; each entry pairs a FrequencyTypes value with its
                // localized label, from seconds at position 0 to months at position 5.
                return new PolymorphicType<FrequencyTypes>[]
                {
                    new PolymorphicType<FrequencyTypes>((int)FrequencyTypes.Seconds, Resources.SCHEDULE_SECONDS),
                    new PolymorphicType<FrequencyTypes>((int)FrequencyTypes.Minutes, Resources.SCHEDULE_MINUTES),
                    new PolymorphicType<FrequencyTypes>((int)FrequencyTypes.Hours, Resources.SCHEDULE_HOURLY),
                    new PolymorphicType<FrequencyTypes>((int)FrequencyTypes.Days, Resources.SCHEDULE_DAILY),
                    new PolymorphicType<FrequencyTypes>((int)FrequencyTypes.Weeks, Resources.SCHEDULE_WEEKLY),
                    new PolymorphicType<FrequencyTypes>((int)FrequencyTypes.Months, Resources.SCHEDULE_MONTHLY)
                };
            }
        }

        public int[] AvailableMinutes
        {
            get
            {
                return new[] { 1, 3, 5, 10, 15, 20, 30 };
            }
        }

        public string[] AvailableDaysOfMonth
        {
            get
            {
                return DayOfMonthValues.Values;
            }
        }

        public string[] DaysOfTheWeek
        {
            get
            {
                return MyDayOfWeek.Values;
            }
        }

        public Boolean DisplayMinutesAfterTheHour
        {
            get
            {
                // Constant true; the range editor's counterpart returns false.
                return true;
            }
        }


        public DayTimeExclusionsViewModel ExclusionsVM { get; private set; }

        public SelectTimeOfDayViewModel SelectTimeOfDayVM { get; private set; }

        public ScheduleFixedViewModel(SchedulePropertiesDocViewModel vm)
        {
            this.vm = vm;
        }

        public override void InitializationComplete()
        {
            // The null checks make repeated calls harmless. Each child is built once, from the
            // FixedModel values at that moment, and its change event is raised so bindings that
            // first read null pick it up.
            base.InitializationComplete();

            if (ExclusionsVM == null)
            {
                ExclusionsVM = new DayTimeExclusionsViewModel(vm.Model.FixedModel.DayTimeXModel);
                NotifyPropertyChanged(nameof(ExclusionsVM));
            }

            if (SelectTimeOfDayVM == null)
            {
                SelectTimeOfDayVM = new SelectTimeOfDayViewModel(vm.Model.FixedModel.TimeOfDay);
                NotifyPropertyChanged(nameof(SelectTimeOfDayVM));
            }
        }


        public int TypeId
        {
            get { return vm.Model.FixedModel.TypeId; }
            set
            {
                // Only DisplayExclusions is re-raised, so bindings re-read it after a type change;
                // TypeId and DisplayType themselves raise no event.
                vm.Model.FixedModel.TypeId = value;
                NotifyPropertyChanged(nameof(DisplayExclusions));
            }
        }

        public String DisplayType
        {
            // TypeId is used directly as the array position; for example, TypeId 3 gives the daily
            // label. A TypeId outside 0..5 throws IndexOutOfRangeException.
            get { return AvailableTypes[TypeId].Name; }
        }

        public int Seconds
        {
            get { return vm.Model.FixedModel.EveryXSeconds; }
            set
            {
                // Values outside 0..255 are dropped without notice and the model keeps its old
                // value; for example, 300 leaves EveryXSeconds unchanged.
                if (value >= byte.MinValue && value <= byte.MaxValue)
                {
                    vm.Model.FixedModel.EveryXSeconds = (byte)value;
                }
            }
        }
        public int EveryXMinutes
        {
            get { return vm.Model.FixedModel.EveryXMinutes; }
            set { vm.Model.FixedModel.EveryXMinutes = (byte)value; }
        }

        public int EveryXHours
        {
            get { return vm.Model.FixedModel.EveryXHours; }
            set { vm.Model.FixedModel.EveryXHours = (byte)value; }
        }

        public int MinutesAfterTheHour
        {
            get { return vm.Model.FixedModel.MinutesAfterTheHour; }
            set { vm.Model.FixedModel.MinutesAfterTheHour = (byte)value; }
        }

        public Boolean DisplayExclusions
        {
            get
            {
                // Seconds, minutes and hours give true; days, weeks and months give false.
                FrequencyTypes freqType = vm.Model.FixedModel.FrequencyType;
                if (freqType == FrequencyTypes.Seconds
                    || freqType == FrequencyTypes.Minutes
                    || freqType == FrequencyTypes.Hours
                    )
                {
                    return true;
                }
                return false;
            }
        }

        #region Day of the week

        public String SundayLabel
        {
            get { return DayOfWeekHelper.GetLocalizedLongDayOfWeek(DayOfWeek.Sunday); }
        }
        public String MondayLabel
        {
            get { return DayOfWeekHelper.GetLocalizedLongDayOfWeek(DayOfWeek.Monday); }
        }
        public String TuesdayLabel
        {
            get { return DayOfWeekHelper.GetLocalizedLongDayOfWeek(DayOfWeek.Tuesday); }
        }
        public String WednesdayLabel
        {
            get { return DayOfWeekHelper.GetLocalizedLongDayOfWeek(DayOfWeek.Wednesday); }
        }
        public String ThursdayLabel
        {
            get { return DayOfWeekHelper.GetLocalizedLongDayOfWeek(DayOfWeek.Thursday); }
        }
        public String FridayLabel
        {
            get { return DayOfWeekHelper.GetLocalizedLongDayOfWeek(DayOfWeek.Friday); }
        }
        public String SaturdayLabel
        {
            get { return DayOfWeekHelper.GetLocalizedLongDayOfWeek(DayOfWeek.Saturday); }
        }

        public Boolean IsSundayEnabled
        {
            get { return IsDayOfWeekEnabled(DayOfWeek.Sunday); }
            set { SetDayOfWeekEnabled(DayOfWeek.Sunday, value); }
        }
        public Boolean IsMondayEnabled
        {
            get { return IsDayOfWeekEnabled(DayOfWeek.Monday); }
            set { SetDayOfWeekEnabled(DayOfWeek.Monday, value); }
        }
        public Boolean IsTuesdayEnabled
        {
            get { return IsDayOfWeekEnabled(DayOfWeek.Tuesday); }
            set { SetDayOfWeekEnabled(DayOfWeek.Tuesday, value); }
        }
        public Boolean IsWednesdayEnabled
        {
            get { return IsDayOfWeekEnabled(DayOfWeek.Wednesday); }
            set { SetDayOfWeekEnabled(DayOfWeek.Wednesday, value); }
        }
        public Boolean IsThursdayEnabled
        {
            get { return IsDayOfWeekEnabled(DayOfWeek.Thursday); }
            set { SetDayOfWeekEnabled(DayOfWeek.Thursday, value); }
        }
        public Boolean IsFridayEnabled
        {
            get { return IsDayOfWeekEnabled(DayOfWeek.Friday); }
            set { SetDayOfWeekEnabled(DayOfWeek.Friday, value); }
        }
        public Boolean IsSaturdayEnabled
        {
            get { return IsDayOfWeekEnabled(DayOfWeek.Saturday); }
            set { SetDayOfWeekEnabled(DayOfWeek.Saturday, value); }
        }


        /// <summary>
        /// True if any day-exclusion item in the schedule-level DayTimeXModel begins on that day.
        /// For example, an item with IsDayExclusion set and BeginDay Monday makes IsMondayEnabled
        /// true. Time-only items are ignored.
        /// </summary>
        private Boolean IsDayOfWeekEnabled(DayOfWeek dayOfWeek)
        {
            foreach (DayTimeXItemModel businessDayModel in vm.Model.DayTimeXModel.Items)
            {
                if (businessDayModel.IsDayExclusion && businessDayModel.BeginDay == dayOfWeek)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// How duplicates or absent days are handled is left to DayTimeXModel. No change event is
        /// raised here, so a bound checkbox relies on its own state.
        /// </summary>
        private void SetDayOfWeekEnabled(DayOfWeek dayOfWeek, Boolean value)
        {
            if (value)
            {
                vm.Model.DayTimeXModel.AddDayExclusion(dayOfWeek);
            }
            else
            {
                vm.Model.DayTimeXModel.RemoveDayExclusion(dayOfWeek);
            }
        }

        #endregion

        public DateTime TimeOfDay
        {
            // The model stores a TimeOfDay. The setter wraps the picked DateTime in a new
            // TimeOfDay, and the getter returns its dt field.
            get { return vm.Model.FixedModel.TimeOfDay.dt; }
            set
            {
                vm.Model.FixedModel.TimeOfDay = new TimeOfDay(value);
            }
        }

        public byte DayOfTheMonth
        {
            get { return vm.Model.FixedModel.DayOfMonth; }
            set { vm.Model.FixedModel.DayOfMonth = (byte)value; }
        }

        public byte DayOfTheWeek
        {
            // DayOfWeek values run from 0 for Sunday to 6 for Saturday. The setter casts back
            // without checking, so 7 is stored as an undefined DayOfWeek.
            get { return (byte)vm.Model.FixedModel.DayOfWeek; }
            set { vm.Model.FixedModel.DayOfWeek = (DayOfWeek)value; }
        }
    }
}
