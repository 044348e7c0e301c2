/*
 * Presents one log's monitor table as a paged document. The constructor copies the log's name,
 * host and page size from the options, then starts a background load. That load first resolves a
 * pair of host id and template id, then asks for the first page, which the base class fetches
 * through ReadLogEntries and MainViewModel.GetMonitorTable. The keyIds array is filled by
 * GetTemplateIdFromLogName and read by Edit and GetKeyParameters, so it can still be null before
 * the load finishes. Each flag command sends the selected ids to the server first and only then
 * updates the rows locally.
 */
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Define reading of a table document with monitor data consolidated from all hosts.
    /// </summary>
    public class MonitorTableDocViewModel : BaseMonitorTableDocViewModel, IFlagViewModel
    {
        public System.Windows.Input.ICommand ExploreCommand => new Command(Explore);
        public System.Windows.Input.ICommand DataCommand => new Command(DataProperties);
        public System.Windows.Input.ICommand EditCommand => new Command(Edit);
        public bool IsEditEnabled => true;

        private readonly LogRepositoryLogViewModel logVM;
        /// <summary>
        /// Holds the host id followed by the template id once they are resolved; stays null while
        /// the lookup is pending or when the host id is zero.
        /// </summary>
        private uint[] keyIds;

        public MonitorTableDocViewModel(LogRepositoryLogViewModel logVM, LogViewerOptionsViewModel optionsVM) : base(optionsVM)
        {
            this.logVM = logVM;
            PageCollectionVM.Name = logVM.ToString();
            // The page size is a day count or an entry count depending on IsDaysPerPage; for
            // example, with IsDaysPerPage true and DaysPerPage 7, the size is 7 whatever
            // EntriesPerPage holds.
            PageCollectionVM.PageSize = optionsVM.IsDaysPerPage ? optionsVM.DaysPerPage : optionsVM.EntriesPerPage;

            this.HostModel = logVM.HostModel;
            Title = $"{logVM} - {Resources.SYSLOG_CONSOLIDATION_VIEWER}";
            IsExploreable = true;
            IsEditable = true;

            // Reuses the reconnect load, so key ids and the first page are requested as soon as
            // the document is built; the constructor returns before they arrive.
            OnReconnected();
        }

        ~MonitorTableDocViewModel()
        {
        }

        protected override bool DisplayMessageWindow => false;
        public uint[] GetKeyParameters() { return keyIds; }

        public string DetailTitle => Resources.SNMP_TRAP_CONSOLIDATION_VIEWER;
        public string DetailSubTitle => logVM.ToString();

        public bool IsFor(LogRepositoryLogViewModel model)
        {
            return logVM.Equals(model);
        }

        public override void OnReconnected()
        {
            // Starts GetKeyIds without awaiting it, passing null to FireAndForget.
            GetKeyIds().FireAndForget(null);
        }

        private async System.Threading.Tasks.Task GetKeyIds()
        {
            // Works as a guard, so a second call made while a lookup runs returns at once and
            // loads no page.
            if (IsWaitingForResult) { return; }
            IsWaitingForResult = true;
            try
            {
                // A host id of zero skips the template lookup and leaves keyIds unchanged, but the
                // first page is still loaded.
                if (HostModel.Id > 0)
                {
                    await GetTemplateIdFromLogName();
                }
            }
            finally { IsWaitingForResult = false; }
            // The guard is cleared before this call, so the page load itself is not protected from
            // overlap.
            await FirstPage();
        }

        protected override System.Threading.Tasks.Task<TableReadResponse> ReadLogEntries(ReaderParams readerParams)
        {
            // Passes the log's data provider, the host, the log's template and the reader
            // parameters; OnProgress receives progress during the read.
            return MainViewModel.Instance.GetMonitorTable(logVM.DataProviderModel, HostModel, logVM.TemplateModel, readerParams, OnProgress);
        }

        private void Edit(object sender)
        {
            // Does nothing while the key ids are unknown; a resolved template id of 0 throws with
            // the template-not-found message.
            if (keyIds == null) { return; }
            if (keyIds.Length != 2 || keyIds[1] == 0) { throw new System.Exception(Resources.LOG_CONSOLIDATION_TEMPLATE_NOT_FOUND); }
            if (keyIds.Length == 2)
            {
                var id = keyIds[1];
                var vm = MainViewModel.Instance.TemplateVMs.GetObjectModel(id);
                // If no template view model matches the id, nothing opens.
                if (vm != null) { MainViewModel.Instance.ViewDoc(vm); }
            }
        }

        private void Explore(object sender)
        {
            ExploreAsync().FireAndForget(null);
        }

        private async System.Threading.Tasks.Task ExploreAsync()
        {
            await MainViewModel.Instance.ViewHistory(logVM);
        }

        private void DataProperties(object sender)
        {
            MainViewModel.Instance.ViewDetail(logVM);
        }

        private async System.Threading.Tasks.Task GetTemplateIdFromLogName()
        {
            var id = await MainViewModel.Instance.GetTemplatelId(logVM);
            // Index 0 is the host id and index 1 is the template id, the order that Edit reads.
            keyIds = new uint[] { HostModel.Id, id };
        }

        public override async System.Threading.Tasks.Task Flag()
        {
            // The server update is awaited first; if it throws, the loop never runs and the rows
            // keep their old flags.
            await MainViewModel.Instance.Flag(logVM.Model, GetSelectedIds(), XPlatformShared.Data.FlagTypes.UserDefined);
            foreach (DataRowViewModel selection in SelectedItems)
            {
                selection.Flag = XPlatformShared.Data.FlagTypes.UserDefined;
                // The local row and its copy held by DataTable are both updated; the cast requires
                // each selected row to implement ILogDataRowViewModel.
                DataTable.SetFlag(ItemVMs, (ILogDataRowViewModel)selection);
            }
        }

        public override async System.Threading.Tasks.Task FlagComplete()
        {
            // Same sequence as Flag, marking the selection Complete.
            await MainViewModel.Instance.Flag(logVM.Model, GetSelectedIds(), XPlatformShared.Data.FlagTypes.Complete);
            foreach (DataRowViewModel selection in SelectedItems)
            {
                selection.Flag = XPlatformShared.Data.FlagTypes.Complete;
                DataTable.SetFlag(ItemVMs, (ILogDataRowViewModel)selection);
            }
        }

        public override async System.Threading.Tasks.Task FlagClear()
        {
            // Same sequence as Flag, returning the selection to Normal.
            await MainViewModel.Instance.Flag(logVM.Model, GetSelectedIds(), XPlatformShared.Data.FlagTypes.Normal);
            foreach (DataRowViewModel selection in SelectedItems)
            {
                selection.Flag = XPlatformShared.Data.FlagTypes.Normal;
                DataTable.SetFlag(ItemVMs, (ILogDataRowViewModel)selection);
            }
        }
    }
}
