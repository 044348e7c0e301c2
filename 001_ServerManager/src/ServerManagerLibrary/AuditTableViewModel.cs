/*
 * Presents the results of one audit item as tables. SetModel fills a key/value metadata card from
 * the audit file's metadata and copies its data tables into a TableReportContentModel. When there
 * is more than one table, it also builds one tab per table. The selected tab index picks which
 * table becomes DataTable, and PopulateItemVMs turns each row of that table into a numbered row
 * view model and then raises OnComplete. Changing SelectedTabIndex rebuilds the rows. The flag,
 * save, email and edit actions hand the current table, the selected row ids or the audited object
 * to MainViewModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class AuditTableViewModel : BaseTableDocViewModel<IDataRowViewModel>, ISaveAs, IComplete, IDataTable, IFlagViewModel
    {
        /// <summary>
        /// Id is taken from the audit item's view model. The metadata card starts as not waiting
        /// for a result; it gets its data only when SetModel runs.
        /// </summary>
        public AuditTableViewModel(AuditItemDocViewModel vm)
        {
            VM = vm;
            Id = VM.Id;

            MetatDataVM = new DataTableCardViewModel(Resources.PROPERTIES, "InfoImageLabelStyle");
            MetatDataVM.IsWaitingForResult = false;
        }

        #region Properties
        public AuditItemDocViewModel VM { get; private set; }
        public TableReportContentModel Model { get; private set; }

        #region ISaveAs Members
        public string SaveAsTitle
        {
            get { return Resources.SAVE_AS_TITLE; }
        }

        public string SaveAsFilter
        {
            get { return I18NResources.SELECT_FILENAME_FILTER_OUTPUT; }
        }

        public ICommand SaveAsCommand
        {
            get
            {
                // A new Command is built on every get, so bindings get a fresh object each time
                // they read the property.
                return new Command(SaveAs);
            }
        }
        public void SaveAs(object sender)
        {
            Commands.SaveAs(this);
        }

        /// <summary>
        /// Saves only the table of the current tab, with an empty page collection.
        /// </summary>
        public Task<int> SaveAs(string fileName)
        {
            return MainViewModel.Instance.SaveAs(DataTable, new PageCollectionModel(), fileName);
        }
        #endregion ISaveAs Members


        #region IEmailCommands Members
        public ICommand EmailCommand
        {
            get
            {
                return new Command(Email);
            }
        }
        public void Email(object sender)
        {
            Email();
        }
        public void Email()
        {
            // Like SaveAs, this passes only the current tab's table and an empty page collection.
            MainViewModel.Instance.ViewEmailDoc(new PageCollectionModel(), DataTable);
        }
        #endregion IEmailCommands Members

        #region IComplete
        public Action OnComplete { get; set; }
        public bool SyncFromState { get; set; }
        #endregion

        #region Collection Properties
        public ObservableCollection<TabItemViewModel> TabItemViewModels
        {
            get;
            set;
        }
        /// <summary>
        /// True only when tabs exist, and SetModel adds tabs only for models with more than one
        /// table, so a single-table result is shown without tabs.
        /// </summary>
        public bool IsCollectionView
        {
            get
            {
                return (TabItemViewModels != null) && (TabItemViewModels.Count > 0);
            }
        }
        #endregion
        #region MetatData Properties
        public DataTableCardViewModel MetatDataVM { get; private set; }
        public ICommand EditCommand
        {
            get
            {
                return new Command(Edit);
            }
        }
        /// <summary>
        /// True only for Report, AutoConfig and Template, which are the three types Edit knows how
        /// to open. Every other type, including unlisted ones through default, returns false.
        /// </summary>
        public bool DisplayEdit
        {
            get
            {
                switch (VM.VM.Model.ObjectType)
                {
                    case AuditExecutableTypes.Report:
                    case AuditExecutableTypes.AutoConfig:
                    case AuditExecutableTypes.Template:
                        return true;
                    default:
                    case AuditExecutableTypes.HostFile:
                    case AuditExecutableTypes.Host:
                    case AuditExecutableTypes.FileSystem:
                    case AuditExecutableTypes.Antivirus:
                    case AuditExecutableTypes.Internet:
                    case AuditExecutableTypes.LogMessage:
                    case AuditExecutableTypes.ThreatList:
                    case AuditExecutableTypes.ServerException:
                    case AuditExecutableTypes.User:
                        return false;
                }
            }
        }
        /// <summary>
        /// Every case, including default, returns true, so the table is shown for all object types.
        /// </summary>
        public bool DisplayTable
        {
            get
            {
                switch (VM.VM.Model.ObjectType)
                {
                    default:
                    case AuditExecutableTypes.Report:
                    case AuditExecutableTypes.AutoConfig:
                    case AuditExecutableTypes.Template:
                    case AuditExecutableTypes.Host:
                    case AuditExecutableTypes.FileSystem:
                    case AuditExecutableTypes.Antivirus:
                    case AuditExecutableTypes.Internet:
                    case AuditExecutableTypes.LogMessage:
                    case AuditExecutableTypes.ThreatList:
                    case AuditExecutableTypes.ServerException:
                    case AuditExecutableTypes.User:
                        return true;
                }
            }
        }
        #endregion
        #endregion Properties

        #region Functions
        ~AuditTableViewModel()
        {

        }

        /// <summary>
        /// Clears the completion callback, disposes the metadata card and every tab, and drops the
        /// held references before the base class disposes the rest.
        /// </summary>
        public override void Dispose()
        {
            OnComplete = null;

            if (MetatDataVM != null)
            {
                MetatDataVM.Dispose();
                MetatDataVM = null;
            }
            MetaDataTable = null;
            if (TabItemViewModels != null)
            {
                foreach (var item in TabItemViewModels)
                {
                    item.Dispose();
                }
                TabItemViewModels = null;
            }
            VM = null;
            Model = null;

            base.Dispose();
        }

        private DataTableEx MetaDataTable;
        /// <summary>
        /// May be called again with a new model. Existing row view models are disposed and the tab
        /// list is emptied but kept. The previous selectedTabIndex is carried over and checked
        /// against the new table count below.
        /// </summary>
        public void SetModel(AuditFileModel model)
        {
            Clear();

            if (TabItemViewModels != null)
            {
                TabItemViewModels.Clear();
            }

            // setup metadata
            MetaDataTable = new DataTableEx();
            MetaDataTable.Columns.Add(new DataColumnEx("KEY", DataTableDataTypes.OTHER));
            MetaDataTable.Columns.Add(new DataColumnEx("VALUE", DataTableDataTypes.OTHER));

            foreach (DataColumnValue item in model.MetaData)
            {
                // Each metadata entry becomes one row: its key, and its value converted to text by
                // the entry itself.
                MetaDataTable.Rows.Add(new DataRowEx(MetaDataTable, new object[] { item.Key, item.ValueToString(item.Value) }));
            }
            MetatDataVM.SetModel(MetaDataTable);
            NotifyPropertyChanged("MetatDataVM");

            // setup the tab collections
            Model = new TableReportContentModel();

            foreach (var item in model.DataTables)
            {
                Model.DataTables.Add(item);
            }

            // A single table produces no tabs, so IsCollectionView stays false for it.
            if (Model.DataTables.Count > 1)
            {
                if (TabItemViewModels == null)
                {
                    TabItemViewModels = new ObservableCollection<TabItemViewModel>();
                }

                foreach (var item in Model.DataTables)
                {
                    TabItemViewModels.Add(new TabItemViewModel(item.TableName));
                }

                // The old index is marked only if it still names a tab. For example, index 2 with
                // a new two-table model leaves every tab unchecked until the reset below.
                if (TabItemViewModels.Count > selectedTabIndex)
                {
                    TabItemViewModels[selectedTabIndex].IsChecked = true;
                }
            }
            NotifyPropertyChanged("TabItemViewModels");
            NotifyPropertyChanged("IsCollectionView");

            // Throws only after the metadata and tab notifications have already been raised, so an
            // empty result still updates the metadata card.
            if ((Model.DataTables == null) || (Model.DataTables.Count == 0))
            {
                throw new Exception(Resources.ERROR_NO_RESULTS);
            }
            else
            {
                // An out-of-range index is reset through the property setter. Because 0 differs
                // from the stored index, the setter itself checks tab 0 and repopulates the rows,
                // which is why PopulateItemVMs is called only in the else branch.
                if (selectedTabIndex >= Model.DataTables.Count)
                {
                    SelectedTabIndex = 0;
                }
                else
                {
                    PopulateItemVMs();
                }
            }
        }
        private void PopulateItemVMs()
        {
            // Switches DataTable to the table of the selected tab before building rows from it.
            DataTable = Model.DataTables[selectedTabIndex];
            var items = new List<DataRowViewModel>();

            uint incr = 0;
            foreach (var row in DataTable.Rows)
            {
                // Row ids start at 1 because of the pre-increment, so a three-row table gets ids
                // 1, 2 and 3.
                items.Add(CreateInstance(DataTable, ++incr, row));
            }
            // All rows are swapped in with one range replacement rather than added one by one.
            ItemVMs.ReplaceRange(items);

            NotifyPropertyChanged("PageDetail");
            // Raised after every repopulation, both from SetModel and from a tab change.
            OnComplete?.Invoke();
        }
        /// <summary>
        /// Hook that lets a subclass supply its own row view model type for each row.
        /// </summary>
        protected virtual DataRowViewModel CreateInstance(DataTableEx dt, uint id, DataRowEx row)
        {
            return new DataRowViewModel(this, id, dt.Columns, row);
        }

        #region Paging
        /// <summary>
        /// Null until SetModel has run; afterwards it holds the row count of the selected tab's
        /// table.
        /// </summary>
        public string PageDetail
        {
            get
            {
                if (Model == null)
                {
                    return null;
                }
                return Resources.ENTRIES + ": " + Model?.DataTables[selectedTabIndex].Rows.Count.ToIntegerString();
            }
        }
        #endregion

        #region Selection
        int selectedTabIndex;
        public int SelectedTabIndex
        {
            get
            {
                return selectedTabIndex;
            }
            set
            {
                // Checks exactly the tab at the new index and unchecks all others, even when the
                // index is unchanged. Rows are rebuilt only when the index actually changes.
                for (int i = 0; i < TabItemViewModels.Count; i++)
                {
                    if (i != value)
                    {
                        TabItemViewModels[i].IsChecked = false;
                    }
                    else
                    {
                        TabItemViewModels[i].IsChecked = true;
                    }
                }
                if (value != selectedTabIndex)
                {
                    selectedTabIndex = value;
                    NotifyPropertyChanged("SelectedTabIndex");

                    PopulateItemVMs();
                }
            }
        }
        public TabItemViewModel SelectedTabVM
        {
            get
            {
                // Returns null for a negative or out-of-range index instead of throwing.
                if ((selectedTabIndex > -1) && (TabItemViewModels.Count > selectedTabIndex))
                {
                    return TabItemViewModels[selectedTabIndex];
                }
                return null;
            }
            set
            {
                // Maps the chosen tab back to its position in the list and routes it through
                // SelectedTabIndex, which handles the check marks and the row rebuild.
                SelectedTabIndex = TabItemViewModels.IndexOf(value);
            }
        }
        #endregion

        /// <summary>
        /// Row view models are disposed before the collection is emptied, so removing them also
        /// releases their resources.
        /// </summary>
        private void Clear()
        {
            if (ItemVMs != null)
            {
                foreach (var item in ItemVMs)
                {
                    item.Dispose();
                }
                ItemVMs.Clear();
            }
        }

        /// <summary>
        /// Sends the selected row ids of the current tab to MainViewModel first, then marks each
        /// selected row locally. FlagComplete and FlagClear follow the same steps with a different
        /// flag value.
        /// </summary>
        public async Task Flag()
        {
            await MainViewModel.Instance.Flag(this, selectedTabIndex, GetSelectedIds(), FlagTypes.Issue);
            foreach (DataRowViewModel row in this.SelectedItems)
            {   // the model is the same, but the view may have been collapsed, reload display
                row.Flag = FlagTypes.Issue;
                DataTable.SetFlag(ItemVMs, row);
            }
        }
        /// <summary>
        /// Same steps as Flag, but marks the rows as complete.
        /// </summary>
        public async Task FlagComplete()
        {
            await MainViewModel.Instance.Flag(this, selectedTabIndex, GetSelectedIds(), FlagTypes.Complete);
            foreach (DataRowViewModel row in this.SelectedItems)
            {   // the model is the same, but the view may have been collapsed, reload display
                row.Flag = FlagTypes.Complete;
                DataTable.SetFlag(ItemVMs, row);
            }
        }
        /// <summary>
        /// Same steps as Flag, but sets the flag to OFF.
        /// </summary>
        public async Task FlagClear()
        {
            await MainViewModel.Instance.Flag(this, selectedTabIndex, GetSelectedIds(), FlagTypes.OFF);
            foreach (DataRowViewModel row in this.SelectedItems)
            {   // the model is the same, but the view may have been collapsed, reload display
                row.Flag = FlagTypes.OFF;
                DataTable.SetFlag(ItemVMs, row);
            }
        }
        #endregion Functions

        #region Commands
        /// <summary>
        /// Opens the object the audited item ran. A Template is opened as a MonitorModel built from
        /// both its template and its host. Types other than Report, Template and AutoConfig do
        /// nothing, matching DisplayEdit being false for them.
        /// </summary>
        private void Edit(object sender)
        {
            AuditItemModel item = VM.VM.Model;
            switch (item.ObjectType)
            {
                case AuditExecutableTypes.Report:
                    {
                        var model = MainViewModel.Instance.ReportVMs.GetObjectModel(item.ExecutableId);
                        MainViewModel.Instance.ViewDoc(model);
                    }
                    break;
                case AuditExecutableTypes.Template:
                    {
                        var template = MainViewModel.Instance.TemplateVMs.GetObjectModel(item.ExecutableId);
                        var host = MainViewModel.Instance.HostVMs.GetObjectModel(item.HostId);
                        MainViewModel.Instance.ViewDoc(new MonitorModel(host, template));
                    }
                    break;
                case AuditExecutableTypes.AutoConfig:
                    {
                        var model = MainViewModel.Instance.AutoConfigVMs.GetObjectModel(item.ExecutableId);
                        MainViewModel.Instance.ViewDoc(model);
                    }
                    break;
            }
        }
        #endregion Commands
    }
}
