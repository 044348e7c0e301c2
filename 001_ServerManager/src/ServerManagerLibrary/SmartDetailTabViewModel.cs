/*
 * Loads a monitored host's disk list and then the SMART attribute rows for one selected disk.
 * InitializationComplete starts RefreshAsync without awaiting it. RefreshAsync fills DiskVMs from
 * the status result and selects the first key, and that setter starts RefreshDetailAsync to fill
 * ItemVMs. Both loads set IsWaitingForResult and clear it in finally blocks, so it resets even
 * when a call throws.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using XPlatform.Commanding;
using XPlatform.ComponentModel;
using XPlatform.Extensions;
using XPlatform.Models;
using XPlatform.MVVM;

using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class SmartDetailTabViewModel : TabItemViewModel
    {
        IMonitorViewModel vm;
        public ObservableCollection<string> DiskVMs { get; private set; } = new ObservableCollection<string>();
        public ICommand RefreshCommand
        {
            // Each read builds a new AsyncCommand, which reloads the attributes for the current
            // selectedKey.
            get { return new AsyncCommand(RefreshDetailAsync); }
        }
        public MyObservableCollection<SmartAttributeViewModel> ItemVMs { get; private set; } = new MyObservableCollection<SmartAttributeViewModel>();
        public SmartDetailTabViewModel(IBaseViewModel vm)
            : base(Resources.TAB_SMART_DETAIL, vm)
        {
            // The cast throws InvalidCastException unless the argument implements
            // IMonitorViewModel.
            this.vm = (IMonitorViewModel)vm;
            this.IsWaitingForResult = true;
        }
        ~SmartDetailTabViewModel()
        {
        }
        /// <summary>
        /// 完成一些页面初始化操作
        /// </summary>
        public override void InitializationComplete()
        {
            base.InitializationComplete();
            RefreshAsync().FireAndForget();
        }
        private async Task RefreshAsync()
        {
            IsWaitingForResult = true;

            try
            {
                DiskVMs.Clear();
                ItemVMs.Clear();

                var statusEntity = await MainViewModel.Instance.GetStatus(vm);

                // A result of any other type gives null here, so DiskVMs stays empty and no disk
                // is selected.
                var result = statusEntity.SResultModel.ResultModel as BaseCollectionResultModel;
                if (result != null)
                {
                    foreach (var item in result.ResultItems)
                    {
                        DiskVMs.Add(item.ResultModel.Key);
                    }
                }

            }
            finally
            {
                IsWaitingForResult = false;
            }

            // If the first key equals the current selection, the setter does nothing, so ItemVMs
            // stays empty after the clear above.
            if (DiskVMs.Count > 0)
            {
                SelectedKey = DiskVMs[0];
            }
        }
        string selectedKey = null;
        public string SelectedKey
        {
            get { return selectedKey; }
            // A null or empty key only raises PropertyChanged and loads nothing.
            set { if (selectedKey != value) { selectedKey = value; OnPropertyChanged(nameof(SelectedKey)); if (!string.IsNullOrEmpty(selectedKey)) { RefreshDetailAsync().FireAndForget(); } } }
        }


        private async Task RefreshDetailAsync()
        {
            IsWaitingForResult = true;
            try
            {
                ItemVMs.Clear();
                var list = await MainViewModel.Instance.GetSmartAttributeModels(vm.Host, selectedKey);
                foreach (var item in list)
                {
                    // Each row is given the collection it is added to.
                    ItemVMs.Add(new SmartAttributeViewModel(ItemVMs, item));
                }
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

    }
}
