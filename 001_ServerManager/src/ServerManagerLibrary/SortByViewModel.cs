/*
 * Edits one sort entry whose key and direction may be shared by several SortByModel instances:
 * reads come from the first model, and every write is applied to all of them. The direction is
 * picked through an embedded SelectPolymorphicTypeViewModel over Ascending and Descending, and its
 * SelectedId changes are forwarded to SortDirectionId. The context menu's Delete asks the parent
 * collection to delete its selection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace ServerManagerLibrary {
    public class SortByViewModel : BaseViewModel<SortByModel> {
        #region Fields
        private List<SortByModel> models;
        private ICollectionViewModel parentVM;

        /// <summary>
        /// Per-instance choices whose ids are the ListSortDirection values, 0 for Ascending and 1
        /// for Descending, so SortDirectionId doubles as the selector's id.
        /// </summary>
        public PolymorphicTypeViewModel[] availableSortByTypes = new PolymorphicTypeViewModel[] {
            new PolymorphicTypeViewModel(new PolymorphicType<ListSortDirection>((int)ListSortDirection.Ascending, Resources.SORT_ASCENDING)),
            new PolymorphicTypeViewModel(new PolymorphicType<ListSortDirection>((int)ListSortDirection.Descending, Resources.SORT_DESCENDING)),
        };
        #endregion

        #region Properties
        public SelectPolymorphicTypeViewModel SelectSortDirectionVM {
            get;
            private set;
        }
        #endregion

        #region Constructors
        public SortByViewModel(ICollectionViewModel parentVM, SortByModel model) : base(model) {
            this.parentVM = parentVM;

            this.models = new List<SortByModel>();
            this.models.Add(model);

            // The handler is attached after the selector is built, so the selector's initial
            // SelectedId is not echoed back into the models.
            this.SelectSortDirectionVM = new SelectPolymorphicTypeViewModel(this.availableSortByTypes, this.SortDirectionId);
            this.SelectSortDirectionVM.PropertyChanged += new PropertyChangedEventHandler(this.SelectDataTypeVM_PropertyChanged);
        }

        /// <summary>
        /// models must hold at least one entry, because models[0] backs every read.
        /// </summary>
        public SortByViewModel(ICollectionViewModel parentVM, List<SortByModel> models, bool displayCheckBox) : base(models[0]) {
            this.parentVM = parentVM;
            this.models = models;
            this.DisplayCheckBox = displayCheckBox;

            this.SelectSortDirectionVM = new SelectPolymorphicTypeViewModel(this.availableSortByTypes, this.SortDirectionId);
            this.SelectSortDirectionVM.PropertyChanged += new PropertyChangedEventHandler(this.SelectDataTypeVM_PropertyChanged);
        }

        public override void Dispose() {
            this.parentVM = null;

            base.Dispose();
        }

        /// <summary>
        /// Only SelectedId is forwarded; the selector's Text and ImageStyle changes are ignored.
        /// </summary>
        private void SelectDataTypeVM_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "SelectedId") {
                this.SortDirectionId = this.SelectSortDirectionVM.SelectedId;
            }
        }
        #endregion

        #region Bindings
        public string Key {
            get {
                return this.models[0].Key;
            }
            // Writes the key into every shared model and notifies even when the key is unchanged.
            set {
                foreach (SortByModel model in this.models) {
                    model.Key = value;
                }
                this.OnPropertyChanged("Key");
            }
        }

        /// <summary>
        /// The getter never returns null. The setter ignores null and otherwise casts the id to
        /// ListSortDirection, so 1 sets Descending on every model.
        /// </summary>
        public int? SortDirectionId {
            get {
                return (int)this.models[0].SortDirection;
            }
            set {
                if (value == null) {
                    return;
                }

                foreach (SortByModel model in this.models) {
                    model.SortDirection = (ListSortDirection)value;
                }
                this.OnPropertyChanged("SortDirectionId");
            }
        }

        /// <summary>
        /// Maps the current direction to its label. An id outside the array gives null.
        /// </summary>
        public string SortByName {
            get {
                if (this.SortDirectionId == null) {
                    return null;
                }
                else {
                    for (int i = 0; i < this.availableSortByTypes.Length; i++) {
                        if (this.availableSortByTypes[i].Id == this.SortDirectionId) {
                            return this.availableSortByTypes[i].Name;
                        }
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Write-only. Null is ignored; otherwise the flag is written to every shared model.
        /// </summary>
        public bool? SortByCount {
            set {
                if (value == null) {
                    return;
                }

                foreach (SortByModel model in this.models) {
                    model.SortByCount = (bool)value;
                }
                this.OnPropertyChanged("SortByCount");
            }
        }
        #endregion

        #region Contextual Menu Bindings
        public override ObservableCollection<MenuItemModel> MenuItemVMs {
            get {
                return new ObservableCollection<MenuItemModel> {
                    new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(this.Copy), Resources.MENU_ITEM_COPY_SHORTCUT),
                    new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle", new Command(this.Delete), Resources.MENU_ITEM_DELETE_SHORTCUT),
                };
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Ignores sender and deletes whatever the parent has selected, which may differ from this
        /// entry. If the parent is not an IDeletableCollectionViewModel, nothing happens.
        /// </summary>
        public void Delete(object sender) {
            IDeletableCollectionViewModel deletableCollectionViewModel = this.parentVM as IDeletableCollectionViewModel;
            if (deletableCollectionViewModel != null) {
                deletableCollectionViewModel.Delete();
            }
        }
        #endregion

        /// <summary>
        /// Formats the entry as key, name and direction label, separated by commas.
        /// </summary>
        public override string ToString() {
            return this.Key + ", " + this.Name + ", " + this.SortByName;
        }
    }

}
