/*
 * Manages the sort-by entries of a list. The base class holds SortByViewModel items built over
 * SortByModel lists, while AvailableItems offers one SelectSortByViewModel per distinct column key
 * across the given ColumnsModels. Picking an available item appends a new sort entry, and Delete
 * removes the currently selected entries.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary {
    public class SortByDefinitionsViewModel : BaseSelectListModelViewModel<SortByViewModel, SortByModel>, ISelectedAvailableItem, IDeletableCollectionViewModel {
        #region Fields
        private List<ColumnsModel> models;
        #endregion

        #region Properties
        public MyObservableCollection<SelectSortByViewModel> AvailableItems {
            get;
            private set;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Both constructors store the column models before calling InitializationComplete, because
        /// Initialize reads this.models.
        /// </summary>
        public SortByDefinitionsViewModel(ColumnsModel model, ListModel<SortByModel> sortBys) : base(sortBys) {
            this.models = new List<ColumnsModel> {
                model,
            };

            this.InitializationComplete();
        }

        public SortByDefinitionsViewModel(List<ColumnsModel> models, List<ListModel<SortByModel>> sortByModels) : base(sortByModels, false) {
            this.models = models;

            this.InitializationComplete();
        }

        public override void InitializationComplete() {
            base.InitializationComplete();
            this.Initialize();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Keys are de-duplicated across all column models, and the first model holding a key
        /// supplies its entry. AvailableItems is replaced and notified after each model, so with
        /// two models it is built twice and ends with every key. An empty list leaves it null.
        /// </summary>
        private void Initialize() {
            Dictionary<string, SelectSortByViewModel> viewModels = new Dictionary<string, SelectSortByViewModel>();
            foreach (ColumnsModel singleModel in this.models) {
                foreach (ColumnModel columnModel in singleModel.Columns.Items) {
                    if (!viewModels.ContainsKey(columnModel.Key)) {
                        viewModels.Add(columnModel.Key, new SelectSortByViewModel(this, new SortByModel(columnModel)));
                    }
                }

                this.AvailableItems = new MyObservableCollection<SelectSortByViewModel>(viewModels.Values);
                this.NotifyPropertyChanged("AvailableItems");
            }
        }

        /// <summary>
        /// This single-model variant ignores displayCheckBox.
        /// </summary>
        protected override SortByViewModel CreateViewModel(SortByModel model, bool displayCheckBox) {
            return new SortByViewModel(this, model);
        }

        protected override SortByViewModel CreateViewModel(List<SortByModel> models, bool displayCheckBox) {
            return new SortByViewModel(this, models, displayCheckBox);
        }
        #endregion

        #region Bindings
        /// <summary>
        /// The getter always returns null. After the setter appends a new sort entry for the chosen
        /// column and raises the change, the binding reads null and the selection resets. Values of
        /// any other type are ignored.
        /// </summary>
        public object SelectedAvailableItem {
            get {
                return null;
            }
            set {
                if (value is SelectSortByViewModel viewModel) {
                    this.AddItem(new SortByViewModel(this, new SortByModel(viewModel.Model)));
                    this.OnPropertyChanged("SelectedAvailableItem");
                }
            }
        }

        public bool DisplaySortByCount {
            get;
            set;
        }

        /// <summary>
        /// Does nothing; entries are added through SelectedAvailableItem instead.
        /// </summary>
        public override void Add(object sender) {
        }
        #endregion

        #region IDeleteActionBarVM Implementation
        /// <summary>
        /// SelectedItems is copied into a list first, so RemoveItem never runs while that
        /// collection is being enumerated. With nothing selected, no list is created and nothing is
        /// removed.
        /// </summary>
        public void Delete() {
            List<SortByViewModel> items = null;
            foreach (SortByViewModel item in this.SelectedItems) {
                if (items == null) {
                    items = new List<SortByViewModel>();
                }
                items.Add(item);
            }

            if (items != null) {
                foreach (SortByViewModel item in items) {
                    this.RemoveItem(item);
                }
            }
        }
        #endregion
    }

}
