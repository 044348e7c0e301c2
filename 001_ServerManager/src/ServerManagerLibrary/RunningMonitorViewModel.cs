/*
 * Wraps one running monitor status record as a row item. The constructor resolves the host,
 * template and schedule the record refers to by id through MainViewModel's collections, and the
 * display properties read those resolved models plus the record's start time. Duration is
 * recomputed from the clock on every read, so a caller must invoke NotifyPropertiesChanged for
 * bound views to refresh it. The context menu turns the resolved models back into MainViewModel
 * commands, and CompareTo orders rows by host, template and start time.
 */
using System;
using System.Collections.ObjectModel;
using XPlatformShared.Protocols;


namespace ServerManagerLibrary
{
    public class RunningMonitorViewModel
        : BaseViewModel,
        INotifyPropertiesChanged,
        IComparable
    {
        #region Public members
        /// <summary>
        /// Public fields filled by the constructor; any of them may be null when its id is not
        /// found.
        /// </summary>
        public HostModel HostModel;
        public TemplateModel TemplateModel;
        public ScheduleModel ScheduleModel;

        public string Host
        {
            get
            {
                return HostModel?.ToString();
            }
        }

        public string Template
        {
            get
            {
                return TemplateModel?.Name;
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
        /// Ticks are subtracted directly, e.g. a start at 10:00:00 read at 10:05:30 gives 5 min 30
        /// s; a start later than the local clock gives a negative span.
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

        public RunningMonitorViewModel(
            ICollectionViewModel parentVM,
            RunningExecutableStatusModel model
        )
        {
            this.parentVM = parentVM;
            this.model = model;

            // Lookups stop at the first missing model: without a host, the template and schedule
            // stay null, and without a template, the schedule stays null.
            HostModel = MainViewModel.Instance.HostVMs.GetObjectModel(model.HostId);
            if (HostModel == null)
            {
                return;
            }

            TemplateModel = MainViewModel.Instance.TemplateVMs.GetObjectModel(model.ObjectId);
            if (TemplateModel == null)
            {
                return;
            }

            ScheduleModel = MainViewModel.Instance.ScheduleVMs.GetObjectModel(model.ScheduleId);
        }

        public override void Dispose()
        {
            base.Dispose();

            // After disposal parentVM is null, so MenuItemVMs, which binds the Copy command to
            // parentVM, can no longer be built.
            parentVM = null;
        }

        public bool IsValid
        {
            get
            {
                // A row is valid only when both host and template were found; SignalToStop,
                // History and CompareTo dereference both models.
                return HostModel != null && TemplateModel != null;
            }
        }

        /// <summary>
        /// Only the two clock-derived properties are re-announced, since they change with time
        /// rather than through any assignment.
        /// </summary>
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
                // A new collection is built on every read; the null entries sit between the
                // stop/history, properties and copy groups.
                var menu = new ObservableCollection<MenuItemModel>()
                {
                    new MenuItemModel(
                        Resources.MENU_ITEM_SIGNAL_TO_STOP, "VectorStopMenuItemStyle", new AsyncCommand(SignalToStop)
                    ),
                    new MenuItemModel(
                        Resources.MENU_ITEM_HISTORY, "VectorExploreMenuItemStyle", new Command(History)
                    ),
                    null,
                    new MenuItemModel(
                        Resources.MENU_ITEM_HOST_PROPERTIES, "VectorPencilMenuItemStyle", new AsyncCommand(HostProperties)
                    ),
                    new MenuItemModel(
                        Resources.TEMPLATE_PROPERTIES_TITLE , "VectorPencilMenuItemStyle", new Command(TemplateProperties)
                    ),
                    null,
                    new MenuItemModel(
                        Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(parentVM.Copy), Resources.MENU_ITEM_COPY_SHORTCUT
                    ),
                };

                return menu;
            }
        }


        private System.Threading.Tasks.Task SignalToStop()
        {
            // Stopping needs both ids, so the row must be IsValid.
            return MainViewModel.Instance.SignalToStop(HostModel.Id, TemplateModel.Id);
        }

        private System.Threading.Tasks.Task HostProperties()
        {
            return MainViewModel.Instance.ViewDoc(HostModel);
        }

        private void TemplateProperties(object sender)
        {
            MainViewModel.Instance.ViewDoc(TemplateModel);
        }

        private void History(object sender)
        {
            // History is opened through a temporary HostViewModel with no parent, built around a
            // MonitorModel that pairs this host and template.
            var monitorModel = new MonitorModel(HostModel, TemplateModel);
            var monitorVM = new HostViewModel(null, monitorModel);
            MainViewModel.Instance.ViewHistory(monitorVM);
        }
        #endregion // Context menu


        #region Object members
        public override string ToString()
        {
            return String.Format(
                "{0}, {1}, {2}, {3}, {4}",
                HostModel,
                TemplateModel,
                DisplayStartTime,
                DisplayDuration,
                Schedule
            );
        }


        public int CompareTo(object obj)
        {
            // Any object that is not a RunningMonitorViewModel, null included, makes this row sort
            // first, because -1 is returned.
            var other = obj as RunningMonitorViewModel;
            if (other == null)
            {
                return -1;
            }

            // Ties on the host text fall through to the template name and then the start time, so
            // two runs of the same pair sort oldest first.
            var ret = HostModel.ToString().CompareTo(other.HostModel.ToString());
            if (ret != 0)
            {
                return ret;
            }

            ret = TemplateModel.Name.CompareTo(other.TemplateModel.Name);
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
