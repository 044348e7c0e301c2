/*
 * Builds the detail tab of a file integrity monitor and its rows. The tab fetches the monitor's
 * current status, keeps the item results whose state passes two filters, and wraps each in a row
 * holding baseline and current detail view models. Refreshes start after initialization, on the
 * refresh command and whenever a filter changes, and IsWaitingForResult turns away a refresh while
 * another is running.
 */
using System.Threading.Tasks;

namespace ServerManagerLibrary {

    #region History

    #region My DetailView

    public class FileIntegrityMonitorDetailTabViewModel : BaseCollectionTabItemViewModel<FileIntegrityMonitorDetailItemViewModel> {

        /// <summary>
        /// A new command object is created on each read of this property.
        /// </summary>
        public IAsyncCommand RefreshCommand => new AsyncCommand(RefreshAsync);

        /// <summary>
        /// Both filters start on, so the first refresh keeps every item result.
        /// </summary>
        private bool showInfo = true; // initial: show information
        private bool showNotice = true; // initial: show notice

        public FileIntegrityMonitorDetailTabViewModel(IBaseViewModel vm)
            : base(Resources.DETAIL, vm) {
        }

        public override void InitializationComplete() {
            base.InitializationComplete();
            
            // call & forget
            RefreshAsync().FireAndForget();
        }

        /// <summary>
        /// A refresh requested while another is running returns at once instead of queuing. A
        /// filter change made during a fetch therefore takes effect only on the next refresh.
        /// </summary>
        private async Task RefreshAsync() {
            if (IsWaitingForResult) {
                return;
            }

            try {
                IsWaitingForResult = true;
                
                // Rows are cleared before the await, so the list is empty while status is fetched.
                // If the fetch throws, finally still resets the flag and the list stays empty.
                ItemVMs.Clear();
                // A TabContent of any other non-null type makes this cast throw an
                // InvalidCastException.
                IMonitorViewModel monitorVM = (IMonitorViewModel)TabContent;
                var srm = await MainViewModel.Instance.GetStatus(monitorVM);
                var rm = srm.SResultModel.ResultModel as FileIntegrityMonitorResultModel;

                if (rm != null) {
                    foreach (var item in rm.ResultItems) {
                        var itemRM = item.ResultModel as FileIntegrityMonitorItemResultModel;
                        if (itemRM != null) {
                            // OK rows need ShowInfo and Warning rows need ShowNotice; Critical
                            // rows and any other state always pass.
                            switch (itemRM.State) {
                                case ResultState.OK: if (!showInfo) continue; break;
                                case ResultState.Warning: if (!showNotice) continue; break;
                                case ResultState.Critical: break; // used as is
                            }
                            ItemVMs.Add(new FileIntegrityMonitorDetailItemViewModel(monitorVM, itemRM));
                        }
                    }
                }

            } finally {
                IsWaitingForResult = false;
            }
        }

        public bool ShowInfo {
            get {
                return showInfo;
            }
            set {
                if (showInfo != value) {
                    showInfo = value;
                    OnPropertyChanged(nameof(ShowInfo));
                    RefreshAsync().FireAndForget();
                }
            }
        }

        public bool ShowNotice {
            get {
                return showNotice;
            }
            set {
                if (showNotice != value) {
                    showNotice = value;
                    OnPropertyChanged(nameof(ShowNotice));
                    RefreshAsync().FireAndForget();
                }
            }
        }
    }

    public class FileIntegrityMonitorDetailItemViewModel : BaseViewModel {

        public IMonitorViewModel MonitorVM { get; private set; }
        public FileIntegrityMonitorItemResultModel ItemVM { get; private set; }
        public FileIntegrityMonitorItemDetailViewModel BaselineVM { get; set; }
        public FileIntegrityMonitorItemDetailViewModel CurrentVM { get; set; }


        public FileIntegrityMonitorDetailItemViewModel(IMonitorViewModel monitorVM, FileIntegrityMonitorItemResultModel itemRM) {

            MonitorVM = monitorVM;
            ItemVM = itemRM;
            BaselineVM = new FileIntegrityMonitorItemDetailViewModel(itemRM, true);
            CurrentVM = new FileIntegrityMonitorItemDetailViewModel(itemRM, false);
        }

        public string Title {
            get {
                return ItemVM.FileName;
            }
        }

        public string ImageStyle {
            get {
                return ItemVM.ImageStyle;
            }
        }

        /// <summary>
        /// Drops the monitor and result references; BaselineVM and CurrentVM stay set.
        /// </summary>
        public override void Close() {
            MonitorVM = null;
            ItemVM = null;
        }
    }
    #endregion

    #endregion
}
