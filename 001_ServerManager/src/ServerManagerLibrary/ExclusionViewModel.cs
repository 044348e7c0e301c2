/*
 * Wraps one day-or-time exclusion item for editing. The constructor reads the DayTimeXItemModel
 * once to seed the mode flags, a single weekday flag and two time-of-day pickers. After that, the
 * weekday id properties write straight back to the model, while the mode flags, weekday flags and
 * pickers hold their own state. Menu items and the copy command are forwarded to the owning
 * DayTimeExclusionsViewModel, so every row uses its parent's menu.
 */
using System;
using System.Collections.ObjectModel;

namespace ServerManagerLibrary
{
    public class ExclusionViewModel : BaseViewModel<DayTimeXItemModel>
    {
        /// <summary>
        /// Owner of this row; it supplies MenuItemVMs and performs Copy, so it must be non-null
        /// before either is used.
        /// </summary>
        private readonly DayTimeExclusionsViewModel parentVM;

        /// <summary>
        /// Returns the same text as ToString, so a list shows the same thing whichever one it binds
        /// to.
        /// </summary>
        public string DisplayString
        {
            get { return Model.ToString(); }
        }

        public PolymorphicTypeViewModel[] AvailableDaysOfTheWeek
        {
            get
            {
                // A new array is built on each read. It is listed Sunday to Saturday, so each
                // entry's position equals its DayOfWeek value (Sunday 0, Saturday 6). The names
                // come from DayOfWeekHelper, so they follow its localization.
                return new[]
                {
                    new PolymorphicTypeViewModel(new PolymorphicType<DayOfWeek>((int) DayOfWeek.Sunday, DayOfWeekHelper.GetLocalizedLongDayOfWeek(DayOfWeek.Sunday))),
                    new PolymorphicTypeViewModel(new PolymorphicType<DayOfWeek>((int) DayOfWeek.Monday, DayOfWeekHelper.GetLocalizedLongDayOfWeek(DayOfWeek.Monday))),
                    new PolymorphicTypeViewModel(new PolymorphicType<DayOfWeek>((int) DayOfWeek.Tuesday, DayOfWeekHelper.GetLocalizedLongDayOfWeek(DayOfWeek.Tuesday))),
                    new PolymorphicTypeViewModel(new PolymorphicType<DayOfWeek>((int) DayOfWeek.Wednesday, DayOfWeekHelper.GetLocalizedLongDayOfWeek(DayOfWeek.Wednesday))),
                    new PolymorphicTypeViewModel(new PolymorphicType<DayOfWeek>((int) DayOfWeek.Thursday, DayOfWeekHelper.GetLocalizedLongDayOfWeek(DayOfWeek.Thursday))),
                    new PolymorphicTypeViewModel(new PolymorphicType<DayOfWeek>((int) DayOfWeek.Friday, DayOfWeekHelper.GetLocalizedLongDayOfWeek(DayOfWeek.Friday))),
                    new PolymorphicTypeViewModel(new PolymorphicType<DayOfWeek>((int) DayOfWeek.Saturday, DayOfWeekHelper.GetLocalizedLongDayOfWeek(DayOfWeek.Saturday))),
                };
            }
        }

        public string[] DaysOfTheWeek
        {
            get
            {
                return MyDayOfWeek.Values;
            }
        }

        public ExclusionViewModel(DayTimeExclusionsViewModel parentVM, DayTimeXItemModel model)
        {
            this.parentVM = parentVM;
            Model = model;
            // The two mode flags are set as opposites from IsDayExclusion, and IsExcludeTimeOfDay
            // is left false. Because the backing fields start false, setting one of them to false
            // here raises no change event.
            IsExcludeDaysOfTheWeek = model.IsDayExclusion;
            IsExcludeDateAndTime = !model.IsDayExclusion;
            // Only the flag matching BeginDay is set; for example, BeginDay Wednesday sets
            // IsWednesday alone. EndDay is not reflected in these flags, and a value outside
            // Sunday..Saturday sets none.
            switch (model.BeginDay)
            {
                case DayOfWeek.Sunday:
                    IsSunday = true;
                    break;
                case DayOfWeek.Monday:
                    IsMonday = true;
                    break;
                case DayOfWeek.Tuesday:
                    IsTuesday = true;
                    break;
                case DayOfWeek.Wednesday:
                    IsWednesday = true;
                    break;
                case DayOfWeek.Thursday:
                    IsThursday = true;
                    break;
                case DayOfWeek.Friday:
                    IsFriday = true;
                    break;
                case DayOfWeek.Saturday:
                    IsSaturday = true;
                    break;
                default:
                    break;
            }

            // Hour and minute are cast to byte for TimeOfDay; each picker gets its own TimeOfDay
            // built from the model's begin or end time.
            SelectFromTimeOfDayVM = new SelectTimeOfDayViewModel(new TimeOfDay((byte)model.BeginHour, (byte)model.BeginMinute));
            SelectToTimeOfDayVM = new SelectTimeOfDayViewModel(new TimeOfDay((byte)model.EndHour, (byte)model.EndMinute));

        }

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

        /// <summary>
        /// Plain flags with no change notification and no link to Model; in this class only the
        /// constructor assigns them, from BeginDay.
        /// </summary>
        public bool IsSunday { get; set; }
        public bool IsMonday { get; set; }
        public bool IsTuesday { get; set; }
        public bool IsWednesday { get; set; }
        public bool IsThursday { get; set; }
        public bool IsFriday { get; set; }
        public bool IsSaturday { get; set; }

        private bool isExcludeDaysOfTheWeek;
        /// <summary>
        /// The three mode flags are stored separately. A change to one raises change events for the
        /// other two so bound controls re-read them, but it does not alter their values.
        /// </summary>
        public bool IsExcludeDaysOfTheWeek
        {
            get { return isExcludeDaysOfTheWeek; }
            set
            {
                if (isExcludeDaysOfTheWeek != value)
                {
                    isExcludeDaysOfTheWeek = value;
                    OnPropertyChanged(nameof(IsExcludeDaysOfTheWeek));
                    NotifyPropertyChanged(nameof(IsExcludeTimeOfDay));
                    NotifyPropertyChanged(nameof(IsExcludeDateAndTime));
                }
            }
        }

        private bool isExcludeTimeOfDay;
        public bool IsExcludeTimeOfDay
        {
            get { return isExcludeTimeOfDay; }
            set
            {
                if (isExcludeTimeOfDay != value)
                {
                    isExcludeTimeOfDay = value;
                    OnPropertyChanged(nameof(IsExcludeTimeOfDay));
                    NotifyPropertyChanged(nameof(IsExcludeDaysOfTheWeek));
                    NotifyPropertyChanged(nameof(IsExcludeDateAndTime));
                }
            }
        }

        private bool isExcludeDateAndTime;
        public bool IsExcludeDateAndTime
        {
            get { return isExcludeDateAndTime; }
            set
            {
                if (isExcludeDateAndTime != value)
                {
                    isExcludeDateAndTime = value;
                    OnPropertyChanged(nameof(IsExcludeDateAndTime));
                    NotifyPropertyChanged(nameof(IsExcludeDaysOfTheWeek));
                    NotifyPropertyChanged(nameof(IsExcludeTimeOfDay));
                }
            }
        }

        public SelectTimeOfDayViewModel SelectFromTimeOfDayVM { get; private set; }

        public SelectTimeOfDayViewModel SelectToTimeOfDayVM { get; private set; }


        /// <summary>
        /// Exposes BeginDay as its DayOfWeek number (Sunday 0) for an id-bound selector. The setter
        /// writes straight to Model and raises an event only when the day changes. Any int casts to
        /// DayOfWeek, so values outside 0..6 are stored as they are.
        /// </summary>
        public int FromDayOfTheWeekId
        {
            get { return (int)Model.BeginDay; }
            set
            {
                if (Model.BeginDay != (DayOfWeek)value)
                {
                    Model.BeginDay = (DayOfWeek)value;
                    OnPropertyChanged(nameof(FromDayOfTheWeekId));
                }
            }
        }

        /// <summary>
        /// Same as FromDayOfTheWeekId but for EndDay; for example, setting 5 stores
        /// DayOfWeek.Friday.
        /// </summary>
        public int ToDayOfTheWeekId
        {
            get { return (int)Model.EndDay; }
            set
            {
                if (Model.EndDay != (DayOfWeek)value)
                {
                    Model.EndDay = (DayOfWeek)value;
                    OnPropertyChanged(nameof(ToDayOfTheWeekId));
                }
            }
        }

        /// <summary>
        /// Read from the parent on every access, so all rows see the parent's collection.
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get { return parentVM.MenuItemVMs; }
        }

        public override void Copy(object sender)
        {
            // The sender is passed on unchanged; the parent does the copying.
            parentVM.Copy(sender);
        }

        #region ToString

        public override string ToString()
        {
            return Model.ToString();
        }

        #endregion
    }
}
