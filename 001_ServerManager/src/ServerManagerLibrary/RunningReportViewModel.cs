/*
 * Wraps one running report status record as a row item, resolving its report and schedule by id
 * through MainViewModel's collections. Display properties read those models and the record's start
 * time. Duration follows the clock and is refreshed in views only when NotifyPropertiesChanged is
 * called. The context menu maps to MainViewModel commands, and CompareTo orders rows by report
 * name, then start time.
 */
using System;
using System.Collections.ObjectModel;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public class RunningReportViewModel
        : BaseViewModel,
        INotifyPropertiesChanged,
        IComparable
    {
        #region Public members
        public ReportModel ReportModel;
        public ScheduleModel ScheduleModel;

        public string Report
        {
            get
            {
                return ReportModel?.Name;
            }
        }

        public DateTime StartTime
        {
            get
            {
                return model.StartTime;
            }
        }

        public string DisplayStartTime
        {
            get
            {
                return model.StartTime.ToShortDisplayString();
            }
        }

        public string Schedule
        {
            get
            {
                return ScheduleModel?.Name;
            }
        }

        /// <summary>
        /// Example: a start at 08:00:00 read at 08:45:00 gives 45 minutes; the subtraction uses raw
        /// ticks with no time-zone conversion.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                // start time is in unspecified time kind
                return new TimeSpan(DateTime.Now.Ticks - StartTime.Ticks);
            }
        }

        public string DisplayDuration
        {
            get
            {
                return Duration.ToDurationString();
            }
        }
        #endregion // Public members

        #region Private members
        private ICollectionViewModel parentVM;

        private readonly RunningExecutableStatusModel model;
        #endregion // Private members

        public RunningReportViewModel(
            ICollectionViewModel parentVM,
            RunningExecutableStatusModel model
        )
        {
            this.parentVM = parentVM;
            this.model = model;

            // Both lookups always run, independently of each other, so either model may be null,
            // and nothing here marks such a row as invalid.
            ReportModel = MainViewModel.Instance.ReportVMs.GetObjectModel(model.ObjectId);
            ScheduleModel = MainViewModel.Instance.ScheduleVMs.GetObjectModel(model.ScheduleId);
        }

        public override void Dispose()
        {
            base.Dispose();

            // After disposal parentVM is null, so the menu, which binds Copy to parentVM, can no
            // longer be built.
            parentVM = null;
        }

        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(Duration));
            NotifyPropertyChanged(nameof(DisplayDuration));
        }
        #region Context menu
        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                // A new collection is built on every read; the null entries sit between the groups
                // of items.
                var menu = new ObservableCollection<MenuItemModel>()
                {
                    new MenuItemModel(
                        Resources.MENU_ITEM_SIGNAL_TO_STOP, "VectorStopMenuItemStyle", new AsyncCommand(SignalToStop)
                    ),
                    new MenuItemModel(
                        Resources.MENU_ITEM_HISTORY, "VectorExploreMenuItemStyle", new Command(ReportProperties)
                    ),
                    null,
                    new MenuItemModel(
                        Resources.MENU_ITEM_PROPERTIES, "VectorPencilMenuItemStyle", new Command(ReportProperties)
                    ),
                    null,
                    new MenuItemModel(
                        Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(parentVM.Copy), Resources.MENU_ITEM_COPY_SHORTCUT
                    ),
                };

                return menu;
            }
        }


        private async System.Threading.Tasks.Task SignalToStop()
        {
            // Only the report id is sent, so ReportModel must have been found.
            await MainViewModel.Instance.SignalToStop(ReportModel.Id);
        }

        private void ReportProperties(object sender)
        {
            MainViewModel.Instance.ViewDoc(ReportModel);
        }
        #endregion // Context menu


        #region Object members
        public override string ToString()
        {
            return String.Format(
                "{0}, {1}, {2}, {3}",
                ReportModel,
                DisplayStartTime,
                DisplayDuration,
                Schedule
            );
        }


        public int CompareTo(object obj)
        {
            // Any object that is not a RunningReportViewModel, null included, makes this row sort
            // first, because -1 is returned.
            var other = obj as RunningReportViewModel;
            if (other == null)
            {
                return -1;
            }

            // String.Compare accepts null names and sorts them before any other name; equal names
            // fall back to start time, oldest first.
            var ret = String.Compare(Report, other.Report);
            if (ret != 0)
            {
                return ret;
            }

            ret = StartTime.CompareTo(other.StartTime);

            return ret;
        }
        #endregion // Object members
    }
}
