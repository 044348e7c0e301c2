/*
 * Holds the history tab of a directory watcher monitor. When the base class supplies result
 * snapshots, Update wraps each valid directory watcher result in a row view model and swaps in the
 * whole row list in one call. Selection is stored on the rows themselves, so the group-by members
 * read and reset it by walking ItemVMs.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary {

    public class DirectoryWatcherMonitorHistoryTabViewModel : BaseHistoryTabViewModel<DirectoryWatcherMonitorItemResultModel>, IGroupByViewModel {

        public MyObservableCollection<DirectoryWatcherMonitorItemResultViewModel> ItemVMs {
            get; private set;
        } = new MyObservableCollection<DirectoryWatcherMonitorItemResultViewModel>();

        public DirectoryWatcherMonitorHistoryTabViewModel(IMonitorViewModel vm)
            : base(vm) {
        }

        private bool isGroupByToolbarEnabled;
        public bool IsGroupByToolbarEnabled {
            get {
                return isGroupByToolbarEnabled;
            }
            set {
                if (isGroupByToolbarEnabled != value) {
                    isGroupByToolbarEnabled = value;
                    OnPropertyChanged(nameof(IsGroupByToolbarEnabled));
                }
            }
        }

        private string groupByTitle;
        public string GroupByTitle {
            get {
                return groupByTitle;
            }
            set {
                if (groupByTitle != value) {
                    groupByTitle = value;
                    this.NotifyPropertyChanged(nameof(GroupByTitle));
                }
            }
        }

        /// <summary>
        /// Builds a new list on each read from the rows whose IsSelected is set, in list order; an
        /// empty list means nothing is selected.
        /// </summary>
        public List<object> SelectedItems {
            get {
                List<object> result = new List<object>();
                foreach (var vm in ItemVMs) {
                    if (vm.IsSelected) {
                        result.Add(vm);
                    }
                }
                return result;
            }
        }

        public void ClearSelectedItems() {
            if (ItemVMs == null) {
                return;
            }
            foreach (var itemVM in ItemVMs) {
                itemVM.IsSelected = false;
            }
        }

        /// <summary>
        /// Only marks BaseViewModel instances; any other sender, including null, is ignored, and
        /// earlier selections stay set.
        /// </summary>
        public void SelectItem(object sender) {
            if (sender is BaseViewModel baseVM) {
                baseVM.IsSelected = true;
            }
        }

        /// <summary>
        /// Results of other types, or with IsDataValid false, are dropped, so the row count can be
        /// lower than srms.Length.
        /// </summary>
        protected override void Update(SResultModel[] srms) {
            var tempVMs = new System.Collections.ObjectModel.ObservableCollection<DirectoryWatcherMonitorItemResultViewModel>();
            foreach (var srm in srms) {
                if (srm.ResultModel is DirectoryWatcherMonitorItemResultModel drm && drm.IsDataValid) {
                    tempVMs.Add(new DirectoryWatcherMonitorItemResultViewModel(drm));
                }
            }

            // The visible list changes in a single ReplaceRange call, made only after all rows are
            // built.
            ItemVMs.ReplaceRange(tempVMs);
        }
    }
}
