/*
 * Edits the range part of a schedule by reading and writing vm.Model.RangeModel on the owning
 * document. It offers only minute, hour, day and week frequencies. InitializationComplete creates
 * the exclusions editor once, from RangeModel.DayTimeXModel, and announces it so bindings pick it
 * up.
 */
using System;

namespace ServerManagerLibrary
{
    public class ScheduleRangeViewModel : BaseViewModel
    {
        readonly SchedulePropertiesDocViewModel vm;

        public PolymorphicType<FrequencyTypes>[] AvailableTypes
        {
            get
            {
                return new PolymorphicType<FrequencyTypes>[]
                {
                    new PolymorphicType<FrequencyTypes>((int)FrequencyTypes.Minutes, Resources.SCHEDULE_MINUTES),
                    new PolymorphicType<FrequencyTypes>((int)FrequencyTypes.Hours, Resources.SCHEDULE_HOURLY),
                    new PolymorphicType<FrequencyTypes>((int)FrequencyTypes.Days, Resources.SCHEDULE_DAILY),
                    new PolymorphicType<FrequencyTypes>((int)FrequencyTypes.Weeks, Resources.SCHEDULE_WEEKLY)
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

        public DayTimeExclusionsViewModel ExclusionsVM { get; private set; }

        public ScheduleRangeViewModel(SchedulePropertiesDocViewModel vm)
        {
            this.vm = vm;
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            if (ExclusionsVM == null)
            {
                ExclusionsVM = new DayTimeExclusionsViewModel(vm.Model.RangeModel.DayTimeXModel);
                NotifyPropertyChanged(nameof(ExclusionsVM));
            }
        }

        public int TypeId
        {
            get { return vm.Model.RangeModel.TypeId; }
            set { vm.Model.RangeModel.TypeId = value; }
        }

        public String DisplayType
        {
            // TypeId is used directly as a position in AvailableTypes, which has four entries, so
            // a TypeId outside 0..3 throws IndexOutOfRangeException.
            get { return AvailableTypes[TypeId].Name; }
        }

        public int EveryXMinutes
        {
            get { return vm.Model.RangeModel.EveryXMinutes; }
            // The int is cast to byte with no range check before it is stored.
            set { vm.Model.RangeModel.EveryXMinutes = (byte)value; }
        }

        public int EveryXHours
        {
            get { return vm.Model.RangeModel.EveryXHours; }
            set { vm.Model.RangeModel.EveryXHours = (byte)value; }
        }

        public Boolean DisplayMinutesAfterTheHour
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Held on this view model only and never written to RangeModel; DisplayMinutesAfterTheHour
        /// is false here.
        /// </summary>
        public byte MinutesAfterTheHour { get; set; }

    }
}
