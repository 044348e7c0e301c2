/*
 * Builds the detail tab for an AD user integrity monitor. Once the tab finishes initializing, it
 * fetches the monitor's latest status, picks out each per-user result item and wraps it in an item
 * view model. Each item view model pairs two property tables built from the same result: one from
 * its baseline properties and one from its current properties, so they can be shown side by side.
 * Closing the tab closes every item, which drops the item's monitor and result references, and
 * then empties the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ClientServerCommon;

namespace ServerManagerLibrary
{
    /// <summary>
    /// One entry in the detail tab. Title and ImageStyle read straight from ItemVM, so they are
    /// only meaningful before Close sets it to null.
    /// </summary>
    public class ADUserIntegrityMonitorDetailItemViewModel : BaseViewModel
    {
        public IMonitorViewModel MonitorVM
        {
            get;
            private set;
        }

        public ADUserIntegrityMonitorItemResultModel ItemVM
        {
            get;
            private set;
        }

        public ADUserIntegrityMonitorItemDetailViewModel BaselineVM
        {
            get;
            set;
        }

        public ADUserIntegrityMonitorItemDetailViewModel CurrentVM
        {
            get;
            set;
        }

        #region Constructors
        
        public ADUserIntegrityMonitorDetailItemViewModel(IMonitorViewModel monitorVM, ADUserIntegrityMonitorItemResultModel itemRM)
        {
            MonitorVM = monitorVM;
            ItemVM = itemRM;

            // Both tables are filled from the same result model. The flag selects
            // BaselineProperties (true) or CurrentProperties (false).
            BaselineVM = new ADUserIntegrityMonitorItemDetailViewModel(itemRM, true);
            CurrentVM = new ADUserIntegrityMonitorItemDetailViewModel(itemRM, false);
        }
        #endregion

        #region Title

        public string Title => ItemVM.Key;
        #endregion

        #region Image Styles

        public string ImageStyle => ItemVM.ImageStyle;
        #endregion

        #region Close

        public override void Close()
        {
            this.MonitorVM = null;
            this.ItemVM = null;
        }
        #endregion
    }

    public class ADUserIntegrityMonitorDetailTabViewModel : TabItemViewModel
    {
        public ObservableCollection<ADUserIntegrityMonitorDetailItemViewModel> ItemVMs
        {
            get;
            private set;
        } = new ObservableCollection<ADUserIntegrityMonitorDetailItemViewModel>();


        #region Constructors

        public ADUserIntegrityMonitorDetailTabViewModel(IBaseViewModel vm)
            : base(Resources.DETAIL, vm)
        {
        }
        /// <summary>
        /// The refresh is started without being awaited, so the list fills in after this method has
        /// returned.
        /// </summary>
        public override void InitializationComplete()
        {
            base.InitializationComplete();
            RefreshAsync().FireAndForget();
        }

        public override void Close()
        {
            base.Close();
            foreach (var itemVM in ItemVMs)
            {
                itemVM.Close();
            }
            ItemVMs.Clear();
        }
        /// <summary>
        /// Clearing first means a repeated refresh replaces the items rather than appending to
        /// them.
        /// </summary>
        async Task RefreshAsync()
        {
            ItemVMs.Clear();

            // The tab's content must be an IMonitorViewModel, because a direct cast throws for any
            // other type.
            var monitorVM = (IMonitorViewModel)TabContent;
            var status = await MainViewModel.Instance.GetStatus(monitorVM);
            // A result that is not a collection leaves the list empty. Inside a collection, items
            // of any other result type are skipped.
            var resultModel = status.SResultModel.ResultModel as IResultModelCollection;
            if (resultModel != null)
            {
                foreach(var sResultModel in resultModel.ResultItems )
                {
                    var itemRM = sResultModel.ResultModel as ADUserIntegrityMonitorItemResultModel;
                    if (itemRM != null)
                    {
                        ItemVMs.Add(new ADUserIntegrityMonitorDetailItemViewModel(monitorVM, itemRM));
                    }
                }
            }
        }
        #endregion
    }

    public class ADUserIntegrityMonitorItemDetailViewModel : BaseViewModel
    {
        public MyObservableCollection<MetaDataRow> MetaData
        {
            get;
            private set;
        } = new MyObservableCollection<MetaDataRow>();

        /// <summary>
        /// Each row is given the MetaData collection it belongs to, along with its key and value.
        /// </summary>
        public ADUserIntegrityMonitorItemDetailViewModel(ADUserIntegrityMonitorItemResultModel rm, bool isBaseLine)
        {
            if(isBaseLine)
            {
                foreach(var pair in rm.BaselineProperties)
                {
                    MetaData.Add(new MetaDataRow(MetaData, pair.Key, pair.Value));
                }
            }
            else
            {
                foreach (var pair in rm.CurrentProperties)
                {
                    MetaData.Add(new MetaDataRow(MetaData, pair.Key, pair.Value));
                }
            }
        }
    }
}
