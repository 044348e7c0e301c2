/*
 * Shows the blacklist check results for the monitor's host and template as a list of
 * ResultViewModel rows. Load refreshes only while the list is empty; otherwise it just clears the
 * selection. RefreshAsync fetches results and merges them by key: a row with a matching key gets
 * the new result model, a new key is appended, and rows missing from the fetch stay in the list.
 * IsWaitingForResult makes an overlapping refresh return at once. Copy puts the text of the
 * selected rows on the clipboard, one row per line.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class DnsBlDetailTabViewModel : TabItemViewModel, ICollectionViewModel
    {
        protected IMonitorViewModel vm;
        private ResultViewModel selectedItem;

        /// <summary>
        /// Each read of this property creates a new command.
        /// </summary>
        public ICommand RefreshCommand => new AsyncCommand(RefreshAsync);
        public System.Collections.ObjectModel.ObservableCollection<ResultViewModel> ItemVMs { get; private set; } = new System.Collections.ObjectModel.ObservableCollection<ResultViewModel>();

        public DnsBlDetailTabViewModel(IBaseViewModel vm)
            : base(Resources.TAB_BLACKLIST_DETAIL, vm)
        {
            TabContent = this;
            // The explicit cast throws InvalidCastException when the parent does not implement
            // IMonitorViewModel.
            this.vm = (IMonitorViewModel)vm;
        }

        public override void Dispose()
        {
            ItemVMs?.Clear();
            // ItemVMs is null after this, so Load, RefreshAsync and the selection members must not
            // run after Dispose.
            ItemVMs = null;
            selectedItem = null;
        }

        public override void Load()
        {
            // Starts the load without awaiting it, so Load returns before any fetch finishes.
            LoadAsync().FireAndForget();
        }

        async System.Threading.Tasks.Task LoadAsync()
        {
            // If rows already exist, reopening the tab only clears the selection and does not
            // fetch again.
            if(ItemVMs.Count > 0)
            {
                ClearSelectedItems();
                return;
            }
            await RefreshAsync();
        }

        public async System.Threading.Tasks.Task RefreshAsync()
        {
            // A call made while a fetch is pending returns immediately and is not queued. The
            // finally block resets the flag even when the fetch throws.
            if (IsWaitingForResult)
                return;
            IsWaitingForResult = true;
            try
            {
                var rm = await MainViewModel.Instance.GetDnsBlackListResults(vm.Host, vm.Template);
                // Only collection results are merged; any other result type leaves the list as it
                // is.
                if (rm.ResultModel is BaseCollectionResultModel brm)
                {
                    foreach (var r in brm.ResultItems)
                    {
                        // Updating in place keeps the existing row objects and their selection.
                        // Example: rows A and B with fetched results B and C give updated B,
                        // appended C, and A unchanged.
                        var prev = GetPreviousResultModel(r.ResultModel.Key);
                        if (prev != null)
                            prev.ResultModel = r.ResultModel;
                        else
                            ItemVMs.Add(new ResultViewModel(r.ResultModel, false));
                    }
                }
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

        public ResultViewModel GetPreviousResultModel(string key)
        {
            // Linear search that returns the first row with the key, or null if none has it.
            foreach (var v in ItemVMs)
            {
                if (v.ResultModel.Key == key)
                    return v;
            }
            return null;
        }

        public void SelectItem(object sender)
        {
            var item = sender as ResultViewModel;
            if (item != null)
            {
                if (ItemVMs.Count == 0)
                    SelectedItem = item;
                // The item is marked selected whether or not SelectedItem was set above.
                item.IsSelected = true;
            }
        }

        public ResultViewModel SelectedItem
        {
            get { return selectedItem; }
            set
            {
                // Uses reference comparison, so a different row object always raises the change.
                if (!ReferenceEquals(selectedItem, value))
                {
                    selectedItem = value;
                    NotifyPropertyChanged("SelectedItem");
                }
            }
        }

        public List<object> SelectedItems
        {
            get
            {
                // Builds a new list in list order on each read.
                return ItemVMs.Where(i => i.IsSelected).ToList<object>();
            }
        }

        public void ClearSelectedItems()
        {
            foreach (ResultViewModel vm in ItemVMs)
                vm.IsSelected = false;
        }

        public override void Copy(object sender)
        {
            var builder = new StringBuilder();
            foreach (object o in SelectedItems)
            {
                // Uses each selected row's ToString text.
                builder.AppendLine(o.ToString());
            }
            Commands.Copy(builder.ToString());
        }
    }
}
