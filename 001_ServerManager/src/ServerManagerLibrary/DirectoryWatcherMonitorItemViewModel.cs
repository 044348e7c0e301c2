/*
 * Item view model for the directory watcher settings of one mask, editing one model or a list of
 * them through the base class. The four watch flags are nullable write-only setters: null leaves
 * every model untouched, and a concrete value is pushed to each model in Models. SetState and the
 * trigger level read and write Model only.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary {
    public class DirectoryWatcherMonitorItemViewModel : DirectoryItemViewModel<DirectoryWatcherMonitorItemModel> {

        /// <summary>
        /// Builds a fresh array on each read holding the three levels OK, Warning and Critical,
        /// each paired with its display text.
        /// </summary>
        public PolymorphicType<TriggerLevelTypes>[] AvailableTriggerLevelTypes {
            get {
                return new PolymorphicType<TriggerLevelTypes>[] {
					new PolymorphicType<TriggerLevelTypes>(TriggerLevelTypes.OK, Resources.OK, null),
					new PolymorphicType<TriggerLevelTypes>(TriggerLevelTypes.Warning, Resources.WARNING, null),
					new PolymorphicType<TriggerLevelTypes>(TriggerLevelTypes.Critical, Resources.CRITICAL , null)
				};
            }
        }

        public DirectoryWatcherMonitorItemViewModel(ISelectedMaskViewModel maskVM, List<DirectoryWatcherMonitorItemModel> models) : base(maskVM, models) {
        }

        public DirectoryWatcherMonitorItemViewModel(ISelectedMaskViewModel maskVM, DirectoryWatcherMonitorItemModel model) : base(maskVM, model) {
        }

        /// <summary>
        /// Write-only: true or false overwrites WatchChange on every model, and null returns before
        /// any change or notification.
        /// </summary>
        public bool? Changed {
            set {
                if (!value.HasValue) {
                    return;
                }

                foreach (DirectoryWatcherMonitorItemModel item in Models) {
                    item.WatchChange = value.Value;
                }
                OnPropertyChanged(nameof(Changed));
            }
        }

        public bool? Created {
            set {
                if (!value.HasValue) {
                    return;
                }

                foreach (DirectoryWatcherMonitorItemModel item in Models) {
                    item.WatchCreated = value.Value;
                }
                OnPropertyChanged(nameof(Created));
            }
        }

        public bool? Deleted {
            set {
                if (!value.HasValue) {
                    return;
                }

                foreach (DirectoryWatcherMonitorItemModel item in Models) {
                    item.WatchDeleted = value.Value;
                }
                OnPropertyChanged(nameof(Deleted));
            }
        }

        public bool? Renamed
        {
            set {
                if (!value.HasValue) {
                    return;
                }

                foreach (DirectoryWatcherMonitorItemModel item in Models) {
                    item.WatchRenamed = value.Value;
                }
                OnPropertyChanged(nameof(Renamed));
            }
        }

        /// <summary>
        /// Touches Model only, not every entry in Models, and notifies only when the value actually
        /// changes.
        /// </summary>
        public bool SetState
        {
            get
            {
                return Model.SetState;
            }
            set
            {
                if (Model.SetState != value)
                {
                    Model.SetState = value;
                    OnPropertyChanged(nameof(SetState));
                }
            }
        }

        /// <summary>
        /// Exposes the level as its byte value for binding. A written int is cast to byte before
        /// the enum cast, so in an unchecked context 257 becomes 1.
        /// </summary>
        public int TriggerLevelTypeId {
            get {
                return (byte)Model.TriggerLevelType;
            }
            set {
                Model.TriggerLevelType = (TriggerLevelTypes)(byte)value;
            }
        }
    }
}
