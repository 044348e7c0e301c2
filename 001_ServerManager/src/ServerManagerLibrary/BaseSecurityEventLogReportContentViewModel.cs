/*
 * Shows a report's security event log entries and reloads them through the subclass's RefreshImpl.
 * The constructor sets the title, the filter selector and a verbose tool window.
 * InitializationComplete starts the first refresh, and each later FilterId change or
 * OnFilterUpdated call starts another. RefreshAsync uses IsWaitingForResult to stop refreshes from
 * overlapping, and Close reads the same flag to cancel pending work. HideDuplicates and
 * ShowDuplicates rebuild Entries in place: GetAllEntries first flattens any collapsed groups back
 * into single rows. OnProgress sends progress messages to the verbose window through the main view
 * model's synchronization context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.CommCell.CloudBackup.RestAPI.Log;

namespace ServerManagerLibrary
{
    public abstract class BaseSecurityEventLogReportContentViewModel<VM> : BaseLogEntryCollectionDocViewModel<VM, CBEventLogEntry>, IFilterViewModel, IReportContentViewModel where VM : EventLogEntryViewModel
    {
        public ReportViewModel ReportVM { get; private set; }

        /// <summary>
        /// Zero means no filter: Filter returns null and OnFilterClearCommand resets to it.
        /// </summary>
        protected uint filterId;
        /// <summary>
        /// May be null; it is handed unchanged to every RefreshImpl call.
        /// </summary>
        private readonly System.Threading.CancellationTokenSource cts;
        protected abstract Task RefreshImpl(System.Threading.CancellationTokenSource cts = null);

        public ICommand PropertiesCommand
        {
            get { return new Command(Properties); }
        }

        public ICommand RefreshCommand
        {
            get { return new AsyncCommand(RefreshAsync); }
        }

        public BaseSecurityEventLogReportContentViewModel(ReportViewModel vm, System.Threading.CancellationTokenSource cts = null)
            : base()
        {
            // ReportVM must be assigned before Title, because DetailTitle reads ReportVM.Name.
            this.ReportVM = vm;
            this.cts = cts;
            this.Title = DetailTitle;

            SelectFilterVM = new SelectFilterViewModel(this, LogTypes.Security);

            IsHideDuplicatesSupported = false;

            this.VerboseVM = new BaseVerboseViewModel();
            VerboseWindowVM = new VerboseWindowViewModel(VerboseVM);
            // Inserting at index 0 puts the verbose window ahead of any tool view models the base
            // class already added.
            ToolViewModels.Insert(0, VerboseWindowVM);
        }

        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();
                // The Initialized guard keeps a repeated InitializationComplete call from starting
                // a second initial load.
                RefreshAsync().FireAndForget();
            }
        }

        public override uint Id
        {
            get { return ReportVM.Id; }
        }

        public string DetailTitle
        {
            get { return ReportVM.Name + " - " + Resources.REPORT_CONTENT_TITLE; }
        }

        public string DetailSubTitle
        {
            get
            {
                return ReportVM.DetailSubTitle;
            }
        }

        public string PageDetail
        {
            get
            {
                var itemModel = ReportVM.Model.TypeModel as BaseLogReportModel;
                if (itemModel != null)
                    return new Dictionary<string, object> { {Resources.DATE_RANGE, itemModel.DateCriteriaModel}, { Resources.ENTRY_COUNT, Entries.Count } }.ToLine();
                else
                    return null;
            }
        }

        protected override IFilterService<CBEventLogEntry> CreateFilterModel()
        {
            return FilterFactory.CreateEventLogService(findText, matchCase, useRegEx);
        }

        public ObservableCollection<TreeNodeViewModel> FilterVMs
        {
            get
            {
                return new ObservableCollection<TreeNodeViewModel> { MainViewModel.Instance.FilterVMs };
            }
        }

        public uint? FilterId
        {
            get
            {
                return filterId;
            }
            set
            {
                // A null value is ignored and an unchanged id does not reload. Clearing from 5 to
                // 0 reloads without a filter.
                if (value != null && filterId != value)
                {
                    this.filterId = value.Value;
                    RefreshAsync().FireAndForget();
                }
            }
        }

        public void OnFilterClearCommand()
        {
            FilterId = 0;
        }

        public FilterModel Filter
        {
            get
            {
                if (filterId > 0)
                    return MainViewModel.Instance.FilterVMs.GetObjectModel(filterId);
                else
                    return null;
            }
        }

        public void OnFilterUpdated()
        {
            RefreshAsync().FireAndForget();
        }

        protected override void HideDuplicates(ListSortDirection sortDirection)
        {
            HideDuplicates(GetAllEntries(), sortDirection);
        }

        public void HideDuplicates(IList<VM> allEntries)
        {
            HideDuplicates(allEntries, ListSortDirection.Descending);
        }

        /// <summary>
        /// Groups entries by Source and EventId after sorting by time and keeps the first entry of
        /// each group as its representative row. For example, with three entries sharing a Source
        /// and EventId at 10:00, 11:00 and 12:00, Descending keeps the 12:00 entry and Ascending
        /// keeps the 10:00 entry. Either way, the kept entry's Duplicates list holds all three,
        /// including itself. Entries must already be empty, because only the representatives are
        /// added back.
        /// </summary>
        private void HideDuplicates(IList<VM> allEntries, ListSortDirection sortDirection)
        {
            List<VM> filteredEntries = new List<VM>();

            if (sortDirection == ListSortDirection.Ascending)
            {
                foreach (var Record in allEntries.OrderBy(i => i.Time).GroupBy(i => new { i.Source, i.EventId }).Select(Record => new { Record.Key, Record }))
                {
                    VM entry = null;
                    foreach (var r in Record.Record)
                    {
                        entry = r;
                        break;
                    }
                    if (entry != null)
                    {
                        entry.Duplicates = new List<EventLogEntryViewModel>();
                        entry.Duplicates.AddRange(Record.Record);
                        filteredEntries.Add(entry);
                    }
                }
            }
            else if (sortDirection == ListSortDirection.Descending)
            {
                foreach (var Record in allEntries.OrderByDescending(i => i.Time).GroupBy(i => new { i.Source, i.EventId }).Select(Record => new { Record.Key, Record }))
                {
                    VM entry = null;
                    foreach (var r in Record.Record)
                    {
                        entry = r;
                        break;
                    }
                    if (entry != null)
                    {
                        entry.Duplicates = new List<EventLogEntryViewModel>();
                        entry.Duplicates.AddRange(Record.Record);
                        filteredEntries.Add(entry);
                    }
                }
            }
            Entries.AddRange(filteredEntries);

            NotifyPropertyChanged("PageDetail");
        }

        protected override void ShowDuplicates()
        {
            // GetAllEntries has already cleared Entries, so this restores every original row
            // without doubling.
            Entries.AddRange(GetAllEntries());

            NotifyPropertyChanged("PageDetail");
        }

        /// <summary>
        /// Empties Entries and returns the flattened rows. A collapsed row yields its Duplicates,
        /// which already contains the row itself, and any other row yields only itself. Each
        /// Duplicates list is reset to null so the next hide starts fresh.
        /// </summary>
        private List<VM> GetAllEntries()
        {
            List<VM> filteredEntries = new List<VM>();

            foreach (var entry in Entries)
            {
                filteredEntries.Add(entry);
            }
            Entries.Clear();

            List<VM> allEntries = new List<VM>();
            foreach (VM entry in filteredEntries)
            {
                if (entry.Duplicates != null)
                {
                    foreach(EventLogEntryViewModel duplicate in entry.Duplicates)
                    {
                        // The cast is needed because Duplicates is typed with the base entry view
                        // model, not VM.
                        allEntries.Add((VM)duplicate);
                    }
                }
                else
                {
                    allEntries.Add((VM)entry);
                }
                entry.Duplicates = null;
            }

            return allEntries;
        }

        public override void Close()
        {
            base.Close();

            // A refresh still in progress is cancelled by report id so the closed document stops
            // waiting on it.
            if (IsWaitingForResult)
            {
                MainViewModel.Instance.Cancel(ReportVM.Id).FireAndForget();
            }
        }

        private void Properties(object sender)
        {
            try
            {
                MainViewModel.Instance.ViewDoc(ReportVM);
            }
            catch (Exception e)
            {
                // Errors opening the report's properties are displayed, not thrown to the command
                // caller.
                Commands.DisplayException(e);
                return;
            }
        }

        protected void OnProgress(int commandId, XPlatformShared.Level level, string message, int progress)
        {
            // The post runs the Add on the main view model's context, not on the thread that
            // reported progress.
            MainViewModel.Instance.Context.Post(x =>
            {
                VerboseVM.Add(new ServerLogEntryViewModel(level, message));
            }, null);
        }

        public async Task RefreshAsync()
        {
            // A refresh requested while one is running is dropped, not queued.
            if (this.IsWaitingForResult)
                return;
            this.IsWaitingForResult = true;

            try
            {
                // The list is cleared before loading so RefreshImpl fills an empty collection.
                Entries.Clear();
                await RefreshImpl(this.cts);
                NotifyPropertyChanged("PageDetail");
            }
            finally
            {
                // Resetting in finally lets a failed or cancelled refresh be retried.
                this.IsWaitingForResult = false;
            }
        }
    }
}
