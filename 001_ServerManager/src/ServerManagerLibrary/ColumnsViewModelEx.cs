/*
 * Manages a list of ColumnViewModel items that edit either one table's columns or several tables'
 * columns together, and pushes sort and group settings into every ColumnsModel it holds. Each
 * column view model it creates or adds is hooked up so that key, name, type and regex-list changes
 * bubble up as this collection's notifications. A regex change in one column is echoed to the
 * other columns showing the same regex. When columns are removed, the owning models are told, and
 * the removed column's regex entries are dropped from every regex collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Input;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class ColumnsViewModelEx : BaseSelectListModelViewModel<ColumnViewModel, ColumnModel>,
        IDeletableCollectionViewModel
    {
        /// <summary>
        /// Counter for the default names of added columns. It is pre-incremented, so the first
        /// added column is named Resources.COLUMN followed by 1.
        /// </summary>
        private int nextIndex;

        /// <summary>
        /// Models that receive sort, group and column-removal updates, one per table being edited.
        /// </summary>
        private List<ColumnsModel> models;

        /// <summary>
        /// Built fresh on each read. Ids 0 and 1 match ListSortDirection Ascending and Descending,
        /// which SortDirectionId casts back.
        /// </summary>
        public PolymorphicType<ListSortDirection>[] AvailableSortDirectionTypes
        {
            get
            {
                return new PolymorphicType<ListSortDirection>[]
                {
                    new PolymorphicType<ListSortDirection>(0, Resources.SORT_ASCENDING),
                    new PolymorphicType<ListSortDirection>(1, Resources.SORT_DESCENDING)
                };
            }
        }

        public bool IsDatabaseModel { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsWriteable
        {
            get { return !IsReadOnly; }
        }

        public bool IsMovable { get; set; } = true;

        /// <summary>
        /// Single-table constructor. regExModels stays null, so columns get no regex options and
        /// column removals leave regex collections alone.
        /// </summary>
        public ColumnsViewModelEx(ColumnsModel model)
            : base(model.Columns, null)
        {
            this.models = new List<ColumnsModel>() { model };

            this.InitializationComplete();
        }

        public ColumnsViewModelEx(List<ColumnsModel> models, List<ListModel<ColumnModel>> columnModels)
            : base(columnModels, false)
        {
            this.models = models;

            this.InitializationComplete();
        }

        /// <summary>
        /// The regex collection is stored before InitializationComplete runs.
        /// </summary>
        public ColumnsViewModelEx(ColumnsModel model, IRegExsModel regExModel)
            : base(model.Columns, null)
        {
            this.models = new List<ColumnsModel>() { model };
            this.regExModels = new List<IRegExsModel>() { regExModel };

            this.InitializationComplete();
        }

        public ColumnsViewModelEx(List<ColumnsModel> models, List<ListModel<ColumnModel>> columnModels,
            List<IRegExsModel> regExModels)
            : base(columnModels, false)
        {
            this.models = models;
            this.regExModels = regExModels;

            this.InitializationComplete();
        }

        #region InitializationComplete

        /// <summary>
        /// Each constructor calls this once; calling it again would subscribe
        /// ItemVMs_CollectionChanged a second time.
        /// </summary>
        public override void InitializationComplete()
        {
            base.InitializationComplete();

            this.ItemVMs.CollectionChanged += this.ItemVMs_CollectionChanged;
        }

        #endregion //InitializationComplete - Overrides

        #region CreateViewModel

        /// <summary>
        /// Single-model columns are created with the shared regex collections. Their property
        /// changes are forwarded only when those collections exist.
        /// </summary>
        protected override ColumnViewModel CreateViewModel(ColumnModel model, bool displayCheckBox)
        {
            var itemVM = new ColumnViewModel(this, model, this.regExModels);

            if (this.regExModels != null)
                itemVM.PropertyChanged += this.Vm_PropertyChanged;

            return itemVM;
        }

        /// <summary>
        /// Shared multi-table columns always forward property changes. When regex collections
        /// exist, they also report regex edits to Vm_RegExChanged.
        /// </summary>
        protected override ColumnViewModel CreateViewModel(List<ColumnModel> models, bool displayCheckBox)
        {
            var itemVM = new ColumnViewModel(this, models, this.regExModels, displayCheckBox);

            if (this.regExModels != null)
                itemVM.RegExOptionsVM.RegExChanged += this.Vm_RegExChanged;

            itemVM.PropertyChanged += this.Vm_PropertyChanged;

            return itemVM;
        }

        #endregion //CreateViewModel

        #region Events

        /// <summary>
        /// Echoes a change from one regex view model to every other regex view model, across all
        /// columns, that wraps the same model, then raises the change on this collection. Each
        /// column's handler is detached while its list is walked, so the echoed notifications
        /// cannot re-enter this method, and the finally block reattaches it even if a notification
        /// throws. Errors are shown through Commands.DisplayException rather than thrown.
        /// </summary>
        private void Vm_RegExChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                var receivedVM = sender as RegExViewModel;

                if (receivedVM != null)
                {
                    foreach (var itemVM in ItemVMs)
                    {
                        itemVM.RegExOptionsVM.RegExChanged -= this.Vm_RegExChanged;
                        try
                        {
                            foreach (var regExVM in itemVM.RegExOptionsVM.ItemVMs)
                            {
                                if (regExVM != receivedVM && regExVM.Model == receivedVM.Model)
                                {
                                    regExVM.NotifyPropertyChanged(e.PropertyName);
                                }
                            }
                        }
                        finally
                        {
                            itemVM.RegExOptionsVM.RegExChanged += this.Vm_RegExChanged;
                        }
                    }
                }

                OnPropertyChanged(e.PropertyName);
            }
            catch (Exception generalException)
            {
                Commands.DisplayException.Invoke(generalException);
            }
        }

        /// <summary>
        /// On removal, each ColumnsModel is told through OnColumnRemoved, and every regex model
        /// shown under the removed column is taken out of every regex collection. This cleanup runs
        /// only when regex collections exist, but ItemVMs is announced for any change.
        /// </summary>
        private void ItemVMs_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                if (this.regExModels != null && e.OldItems != null && e.OldItems.Count > 0)
                {
                    foreach (var oldItem in e.OldItems)
                    {
                        var columnVM = oldItem as ColumnViewModel;

                        if (columnVM != null)
                        {
                            foreach (var model in this.models)
                            {
                                model.OnColumnRemoved(columnVM.Model);
                            }

                            if (columnVM.RegExOptionsVM != null)
                            {
                                foreach (var regExVM in columnVM.RegExOptionsVM.ItemVMs)
                                {
                                    if (regExVM != null)
                                    {
                                        var oldRegExVM = regExVM;
                                        foreach (var regExModel in this.regExModels)
                                        {
                                            regExModel.RegExsModel.Remove(oldRegExVM.Model);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                NotifyPropertyChanged("ItemVMs");
            }
            catch (Exception generalException)
            {
                Commands.DisplayException.Invoke(generalException);
            }
        }

        /// <summary>
        /// Forwards only ItemVMs, Key, Name and DataTypeId changes from a column; other property
        /// names stop here.
        /// </summary>
        private void Vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "ItemVMs" || e.PropertyName == "Key" || e.PropertyName == "Name")
                    NotifyPropertyChanged(e.PropertyName);
                else if (e.PropertyName == "DataTypeId")
                    NotifyPropertyChanged(e.PropertyName);
            }
            catch (Exception generalException)
            {
                Commands.DisplayException.Invoke(generalException);
            }
        }

        #endregion //Events

        #region View Model Properties

        private ICommand loadColumnsCommand;
        private List<IRegExsModel> regExModels;

        /// <summary>
        /// True once a LoadColumnsCommand has been set; that property's setter re-announces this.
        /// </summary>
        public bool IsLoadable
        {
            get { return LoadColumnsCommand != null; }
        }

        /// <summary>
        /// Union of column keys across all models, in first-seen order and without duplicates. For
        /// example, keys A, B and B, C give A, B, C. Built fresh on each read.
        /// </summary>
        public List<string> AvailableSortByTypes
        {
            get
            {
                var sortByTypes = new List<string>();

                foreach (var model in this.models)
                {
                    foreach (var column in model.Columns.Items)
                    {
                        if (!sortByTypes.Contains(column.Key))
                            sortByTypes.Add(column.Key);
                    }
                }

                return sortByTypes;
            }
        }

        public List<string> AvailableGroupByTypes
        {
            get
            {
                // Inserting here does not alter the sort list because AvailableSortByTypes returns
                // a new list. Resources.NONE goes first, giving NONE, A, B, C in the example
                // above.
                var groupByTypes = this.AvailableSortByTypes;
                groupByTypes.Insert(0, Resources.NONE);

                return groupByTypes;
            }
        }

        public string SortByColumn
        {
            set
            {
                foreach (var model in this.models)
                {
                    model.SortByColumn = value;
                }

                OnPropertyChanged("SortByColumn");
            }
        }

        public int? SortDirectionId
        {
            set
            {
                // A null value changes nothing; other values are cast straight to
                // ListSortDirection.
                if (value != null)
                {
                    foreach (var model in this.models)
                    {
                        model.SortDirection = (ListSortDirection) value;
                    }

                    OnPropertyChanged("SortDirectionId");
                }
            }
        }

        public string GroupByColumn
        {
            set
            {
                foreach (var model in this.models)
                {
                    model.GroupByColumn = value;
                }

                OnPropertyChanged("GroupByColumn");
            }
        }

        #endregion //View Model Properties

        #region Commands

        public ICommand LoadColumnsCommand
        {
            get { return this.loadColumnsCommand; }
            set
            {
                this.loadColumnsCommand = value;
                NotifyPropertyChanged("IsLoadable");
            }
        }

        /// <summary>
        /// Creates a column with a generated name, hooks up its regex and property events the same
        /// way the multi-model CreateViewModel does, then hands it to AddItem.
        /// </summary>
        public override void Add(object sender)
        {
            var itemVM = new ColumnViewModel(this,
                new ColumnModel(String.Format("{0}{1}", Resources.COLUMN, ++this.nextIndex), null, 0, true), regExModels);

            if (this.regExModels != null)
                itemVM.RegExOptionsVM.RegExChanged += this.Vm_RegExChanged;

            itemVM.PropertyChanged += this.Vm_PropertyChanged;

            AddItem(itemVM);
        }

        /// <summary>
        /// Collects the selected columns whose IsReadOnly is explicitly false before removing any,
        /// so RemoveItem never runs while SelectedItems is being enumerated. Columns whose
        /// read-only state is null or true are kept.
        /// </summary>
        public void Delete()
        {
            List<ColumnViewModel> itemVMs = null;

            foreach (var itemVM in SelectedItems)
            {
                if (itemVM.IsReadOnly != null && itemVM.IsReadOnly == false)
                {
                    if (itemVMs == null)
                        itemVMs = new List<ColumnViewModel>();

                    itemVMs.Add(itemVM);
                }
            }

            if (itemVMs != null)
            {
                foreach (var itemVM in itemVMs)
                {
                    RemoveItem(itemVM);
                }
            }
        }

        #endregion //Commands
    }
}
