/*
 * Wraps one or more column models in a single view model, so an edit made through any property
 * setter is written into every wrapped model and then announced through property-change
 * notification. The first model feeds the base view model. A data-type picker built from a fixed
 * list of types drives DataTypeId, which in turn sets the column width. When regex collections are
 * supplied, InitializationComplete keeps, for each collection, the entries whose pattern text
 * names this column's key and hands them to a RegExOptionsViewModel. Changing Key later renames
 * those entries and reinitializes that view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using XPlatformShared;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class ColumnViewModel : BaseViewModel<ColumnModel>
    {
        /// <summary>
        /// Every model this view model edits. The setters loop over all of them, and IsMatch uses
        /// only the first one's key.
        /// </summary>
        private List<ColumnModel> models;

        /// <summary>
        /// Owning collection; Delete forwards to it when it supports deletion.
        /// </summary>
        private ICollectionViewModel parentVM;

        /// <summary>
        /// Regex collections searched by InitializationComplete. They must be assigned before it
        /// runs, which the regex-taking constructors do.
        /// </summary>
        public List<IRegExsModel> RegExModels { get; set; }

        public SelectPolymorphicTypeViewModel SelectDataTypeVM { get; private set; }

        public RegExOptionsViewModel RegExOptionsVM { get; set; }

        #region Data Types

        /// <summary>
        /// Types offered by the data-type picker, sorted by Name so the list shows alphabetically.
        /// DataTypeName also looks up display names here by Id.
        /// </summary>
        private PolymorphicTypeViewModel[] availableDataTypes =
            new PolymorphicTypeViewModel[]
            {
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((int) DataTableDataTypes.StringType,
                    "String")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((int) DataTableDataTypes.BoolType,
                    "Bool")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((int) DataTableDataTypes.ByteType,
                    "Byte")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((int) DataTableDataTypes.Int16Type,
                    "Int16")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((int) DataTableDataTypes.Int32Type,
                    "Int32")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((int) DataTableDataTypes.Int64Type,
                    "Int64")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>(
                    (int) DataTableDataTypes.UInt16Type, "UInt16")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>(
                    (int) DataTableDataTypes.UInt32Type, "UInt32")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>(
                    (int) DataTableDataTypes.UInt64Type, "UInt64")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>(
                    (int) DataTableDataTypes.DateTimeType,
                    "DateTime")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>(
                    (int) DataTableDataTypes.TimeSpanType,
                    "TimeSpan")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>(
                    (int) DataTableDataTypes.FloatType,
                    "Float")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>(
                    (int) DataTableDataTypes.DoubleType,
                    "Double")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>(
                    (int) DataTableDataTypes.DecimalType,
                    "Decimal")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>(
                    (int) DataTableDataTypes.LevelType,
                    "Level")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>(
                    (int) DataTableDataTypes.EventIdType,
                    "EventId")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>(
                    (int) DataTableDataTypes.FolderSizeType,
                    "FileSystemSize")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>((int) DataTableDataTypes.FlagType,
                    "Flag")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>(
                    (int) DataTableDataTypes.PercentType,
                    "Percent")),
                new PolymorphicTypeViewModel(new PolymorphicType<DataTableDataTypes>(
                    (int) DataTableDataTypes.GaugeType,
                    "Gauge")),
            }.OrderBy(i => i.Name).ToArray();

        #endregion //Data Types

        #region Constructors

        /// <summary>
        /// Single-model constructor. It does not call InitializationComplete, so no regex options
        /// are built unless a caller runs it.
        /// </summary>
        public ColumnViewModel(ICollectionViewModel parentVM, ColumnModel model)
            : base(model)
        {
            this.parentVM = parentVM;

            this.models = new List<ColumnModel>();
            this.models.Add(model);

            // The picker starts on the current DataTypeId, and its SelectedId changes are written
            // back through the DataTypeId setter.
            this.SelectDataTypeVM = new SelectPolymorphicTypeViewModel(this.availableDataTypes, this.DataTypeId);
            this.SelectDataTypeVM.PropertyChanged += this.SelectDataTypeVM_PropertyChanged;
        }

        /// <summary>
        /// Multi-model constructor for editing several columns together. models[0] feeds the base,
        /// so an empty list throws before anything else runs.
        /// </summary>
        public ColumnViewModel(ICollectionViewModel parentVM, List<ColumnModel> models, bool displayCheckBox)
            : base(models[0])
        {
            this.parentVM = parentVM;

            this.models = models;

            this.DisplayCheckBox = displayCheckBox;

            this.SelectDataTypeVM = new SelectPolymorphicTypeViewModel(this.availableDataTypes, this.DataTypeId);
            this.SelectDataTypeVM.PropertyChanged += this.SelectDataTypeVM_PropertyChanged;
        }

        /// <summary>
        /// Chains to the single-model constructor first, then stores the regex collections before
        /// InitializationComplete reads them.
        /// </summary>
        public ColumnViewModel(ICollectionViewModel parentVM, ColumnModel model, List<IRegExsModel> regExModels)
            : this(parentVM, model)
        {
            this.RegExModels = regExModels;

            InitializationComplete();
        }

        /// <summary>
        /// Follows the same order for a shared multi-model column: base setup, then the regex
        /// collections, then InitializationComplete.
        /// </summary>
        public ColumnViewModel(ICollectionViewModel parentVM, List<ColumnModel> models,
            List<IRegExsModel> regExModels, bool displayCheckBox)
            : this(parentVM, models, displayCheckBox)
        {
            this.RegExModels = regExModels;

            InitializationComplete();
        }

        #endregion //Constructors

        #region InitializationComplete

        /// <summary>
        /// Builds, for each regex collection in order, a list of its items that reference this
        /// column, giving one list per collection even when a list ends up empty. The lists, the
        /// collections and the current Key go to a new RegExOptionsViewModel, whose ItemVMs changes
        /// are relayed outward.
        /// </summary>
        public override void InitializationComplete()
        {
            base.InitializationComplete();

            // With no regex collections, or an empty list, RegExOptionsVM stays null. Code
            // elsewhere tests it for null before using it.
            if (this.RegExModels != null && this.RegExModels.Count > 0)
            {
                var models = new List<ListModel<RegExModel>>();

                foreach (var regExModel in this.RegExModels)
                {
                    var foundModels = new ListModel<RegExModel>();

                    foreach (var model in regExModel.RegExsModel.Items)
                    {
                        if (IsMatch(model))
                        {
                            foundModels.Add(model, true);
                        }
                    }

                    models.Add(foundModels);
                }

                var vm = new RegExOptionsViewModel(this.RegExModels, models, this.Key);
                vm.PropertyChanged += this.RegExOptionsVM_PropertyChanged;

                this.RegExOptionsVM = vm;
                // Raised so bindings pick up an options view model that was created after the
                // bindings were made.
                NotifyPropertyChanged("RegExOptionsVM");
            }
        }

        #endregion //InitializationComplete - Overrides

        #region RegExOptionsVM

        /// <summary>
        /// Relays only ItemVMs changes, so a parent listening to this column sees regex list edits
        /// and nothing else from the options view model.
        /// </summary>
        private void RegExOptionsVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ItemVMs")
                OnPropertyChanged(e.PropertyName);
        }

        #endregion //RegExOptionsVM

        #region IsMatch

        /// <summary>
        /// Resolves the pattern text through KeyValueDictionary, runs the shared RegExModel.REGEX
        /// over it and looks for a capture whose text equals the first model's key. For example,
        /// with key Level and a capture that reads Level, the regex is tagged with Key Level and
        /// true is returned. A null Value, or no capture equal to the key, gives false.
        /// </summary>
        private bool IsMatch(RegExModel regExModel)
        {
            if (regExModel.Value == null)
                return false;
            string value = KeyValueDictionary.Get(regExModel.Value);

            var matches = RegExModel.REGEX.Matches(value);
            foreach (Match match in matches)
            {
                //first group is the full match
                foreach (Group grp in match.Groups)
                {
                    // Skipping the whole-match group means only capture groups are compared
                    // against the key.
                    if (grp is Match) continue;
                    if (grp.Value == this.models[0].Key)
                    {
                        // Side effect: the matched regex is tied to this column's key, which the
                        // Key setter relies on when it renames entries.
                        regExModel.Key = this.models[0].Key;
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion //IsMatch

        #region Events

        /// <summary>
        /// Keeps the models' data type in step with the picker's selection.
        /// </summary>
        private void SelectDataTypeVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedId")
                this.DataTypeId = this.SelectDataTypeVM.SelectedId;
        }

        #endregion //Events

        #region View Model Properties

        public string Key
        {
            // The old key is read before the models change, so regex items still holding it can be
            // renamed. The options view model is then given the new key and reinitialized so its
            // contents follow the rename. Without a RegExOptionsVM, only the models change.
            set
            {
                var oldValue = this.Key;
                foreach (var model in this.models)
                {
                    model.Key = value;
                }

                if (this.RegExOptionsVM != null)
                {
                    this.RegExOptionsVM.Key = value;

                    foreach (var regExModel in RegExModels)
                    {
                        foreach (var model in regExModel.RegExsModel.Items)
                        {
                            if (model.Key == oldValue)
                                model.Key = value;
                        }
                    }

                    this.RegExOptionsVM.InitializationComplete();
                }

                OnPropertyChanged("Key");
            }
        }

        public string Name
        {
            set
            {
                foreach (var model in this.models)
                {
                    model.Name = value;
                }

                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// A null value leaves every model untouched and raises no notification. The other nullable
        /// setters below follow the same rule.
        /// </summary>
        public bool? Enabled
        {
            set
            {
                if (value != null)
                {
                    foreach (var model in this.models)
                    {
                        model.Enabled = (bool) value;
                    }

                    OnPropertyChanged("Enabled");
                }
            }
        }

        /// <summary>
        /// Writes the same Enabled flag on each model as the Enabled setter does, but announces the
        /// change under the name Value.
        /// </summary>
        public bool? Value
        {
            set
            {
                if (value != null)
                {
                    foreach (var model in this.models)
                    {
                        model.Enabled = (bool) value;
                    }

                    OnPropertyChanged("Value");
                }
            }
        }

        public int? DataTypeId
        {
            // Stores the type on each model as a byte-sized enum value, then derives ColumnWidth
            // from it. For example, Int32Type gives 4, DecimalType gives 16, StringType gives 64,
            // and any type not listed gives 0. The width goes through the ColumnWidth setter, so
            // it also lands in every model's MaxLength.
            set
            {
                if (value != null)
                {
                    foreach (var model in this.models)
                    {
                        model.DataType = (DataTableDataTypes) (byte) value;
                    }

                    switch ((DataTableDataTypes) (byte) (int) DataTypeId)
                    {
                        case DataTableDataTypes.BoolType:
                        case DataTableDataTypes.ByteType:
                        case DataTableDataTypes.LevelType:
                            this.ColumnWidth = (ushort) 1;
                            break;
                        case DataTableDataTypes.Int16Type:
                        case DataTableDataTypes.UInt16Type:
                            this.ColumnWidth = (ushort) 2;
                            break;
                        case DataTableDataTypes.Int32Type:
                        case DataTableDataTypes.FloatType:
                        case DataTableDataTypes.UInt32Type:
                        case DataTableDataTypes.PercentType:
                        case DataTableDataTypes.GaugeType:
                        case DataTableDataTypes.EventIdType:
                            this.ColumnWidth = (ushort) 4;
                            break;
                        case DataTableDataTypes.Int64Type:
                        case DataTableDataTypes.DateTimeType:
                        case DataTableDataTypes.TimeSpanType:
                        case DataTableDataTypes.DoubleType:
                        case DataTableDataTypes.UInt64Type:
                        case DataTableDataTypes.FolderSizeType:
                            this.ColumnWidth = (ushort) 8;
                            break;
                        case DataTableDataTypes.DecimalType:
                            this.ColumnWidth = (ushort) 16;
                            break;
                        case DataTableDataTypes.StringType:
                            this.ColumnWidth = (ushort) 64;
                            break;
                        default:
                            this.ColumnWidth = 0;
                            break;
                    }

                    OnPropertyChanged("DataTypeId");
                    // DisplayColumnWidth depends on the type, so it has to be re-announced here as
                    // well.
                    NotifyPropertyChanged("DisplayColumnWidth");
                }
            }
        }

        /// <summary>
        /// True only for string columns, or when no type is set. Fixed-size types get their width
        /// from DataTypeId instead of from the user.
        /// </summary>
        public bool DisplayColumnWidth
        {
            get
            {
                if (DataTypeId != null)
                {
                    return DataTypeId == (int)DataTableDataTypes.StringType;
                }
                return true;
            }
        }

        /// <summary>
        /// Maps DataTypeId to the picker's display name by a linear search. Returns null when no
        /// type is set or when the Id is not among availableDataTypes.
        /// </summary>
        public string DataTypeName
        {
            get
            {
                if (this.DataTypeId == null)
                    return null;

                foreach (var polyType in this.availableDataTypes)
                {
                    if (polyType.Id == DataTypeId)
                        return polyType.Name;
                }

                return null;
            }
        }

        /// <summary>
        /// Copies the width into each model's MaxLength.
        /// </summary>
        public ushort? ColumnWidth
        {
            set
            {
                if (value != null)
                {
                    foreach (var model in this.models)
                    {
                        model.MaxLength = (ushort) value;
                    }

                    OnPropertyChanged("ColumnWidth");
                }
            }
        }

        public bool? IsIndex
        {
            set
            {
                if (value != null)
                {
                    foreach (var model in this.models)
                    {
                        model.Index = (bool) value;
                    }

                    OnPropertyChanged("IsIndex");
                }
            }
        }

        /// <summary>
        /// Read-only state also controls whether MenuItemVMs offers Delete.
        /// </summary>
        public bool? IsReadOnly
        {
            set
            {
                if (value != null)
                {
                    foreach (var model in this.models)
                    {
                        model.ReadOnly = (bool)value;
                    }

                    OnPropertyChanged("IsReadOnly");
                }
            }
        }

        /// <summary>
        /// Built fresh on each read. Copy is always present; a null separator and Delete follow
        /// only when IsReadOnly is null or false.
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                var menuItems = new ObservableCollection<MenuItemModel>()
                {
                    new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(Copy),
                        Resources.MENU_ITEM_COPY_SHORTCUT),
                };

                if (this.IsReadOnly == null || this.IsReadOnly == false)
                {
                    menuItems.Add(null);
                    menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle",
                        new Command(Delete), Resources.MENU_ITEM_DELETE_SHORTCUT));
                }

                return menuItems;
            }
        }

        #endregion //View Model Properties

        #region Commands

        /// <summary>
        /// Returns a new command on each read, each one calling ToggleRegEx.
        /// </summary>
        public ICommand ToggleRegExCommand
        {
            get { return new Command(ToggleRegEx); }
        }

        public string ToggleRegExToolTip
        {
            get
            {
                if (!IsExpanded)
                    return Resources.TOOLTIP_EXPAND_REGEX;
                else
                    return Resources.TOOLTIP_COLLAPSE_REGEX;
            }
        }

        public void ToggleRegEx(object sender)
        {
            this.IsExpanded = !this.IsExpanded;
        }

        /// <summary>
        /// Reads the backing field directly. The chevron points down while collapsed and up while
        /// expanded.
        /// </summary>
        public string ToggleRegExStyle
        {
            get
            {
                if (!this.isExpanded)
                    return "VectorChevronDownStyle";
                else
                    return "VectorChevronUpStyle";
            }
        }

        public override bool IsExpanded
        {
            get { return base.IsExpanded; }
            // Notifies only on an actual change, and then also re-announces the chevron style and
            // tooltip that derive from this flag.
            set
            {
                if (this.isExpanded != value)
                {
                    this.isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                    NotifyPropertyChanged("ToggleRegExStyle");
                    NotifyPropertyChanged("ToggleRegExToolTip");
                }
            }
        }

        /// <summary>
        /// No column is passed, so the parent decides what to remove; ColumnsViewModelEx removes
        /// its selected, writable items. Nothing happens when the parent does not support deletion.
        /// </summary>
        public void Delete(object sender)
        {
            IDeletableCollectionViewModel deletableCollectionViewModel =
                this.parentVM as IDeletableCollectionViewModel;

            if (deletableCollectionViewModel != null)
                deletableCollectionViewModel.Delete();
        }

        #endregion //Commands

        /// <summary>
        /// Shows the enabled state, key, name, type name, width and index flag, separated by
        /// commas.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0}, {1}, {2}, {3}, {4}, {5}", Enabled, Key, Name, DataTypeName, ColumnWidth,
                IsIndex);
        }
    }
}
