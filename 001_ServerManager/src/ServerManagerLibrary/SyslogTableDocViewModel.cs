/*
 * Shows a paged table of consolidated syslog entries for one repository log, with commands to
 * explore its history, open its data properties, open its template and flag rows. Construction
 * sizes pages from the options, then calls OnReconnected, which resolves key ids and loads the
 * first page in the background. Key ids pair the host Id with the log's template id; Edit reads
 * the template id and GetKeyParameters returns the pair. Rows come from
 * MainViewModel.Instance.GetSyslogTable, and each flag action sends the selected ids to the server
 * before updating the selected rows locally.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public class SyslogTableDocViewModel : BaseSyslogTableDocViewModel, IFlagViewModel
    {
        private readonly LogRepositoryLogViewModel logVM;
        /// <summary>
        /// Null until GetTemplateIdFromLogName runs, which happens only when the host Id is above
        /// 0; afterwards it holds the host Id and the template id.
        /// </summary>
        uint[] keyIds;

        /// <summary>
        /// Each read returns a new Command wrapping Explore.
        /// </summary>
        public ICommand ExploreCommand
        {
            get
            {
                return new Command(Explore);
            }
        }

        public ICommand DataCommand
        {
            get
            {
                return new Command(DataProperties);
            }
        }

        public ICommand EditCommand
        {
            get
            {
                return new Command(Edit);
            }
        }

        public bool IsEditEnabled => true;

        public SyslogTableDocViewModel(LogRepositoryLogViewModel logVM, LogViewerOptionsViewModel optionsVM) : base(optionsVM)
        {
            this.logVM = logVM;
            PageCollectionVM.Name = logVM.ToString();
            // PageSize is a day count when IsDaysPerPage is set, otherwise an entry count.
            PageCollectionVM.PageSize = optionsVM.IsDaysPerPage ? optionsVM.DaysPerPage : optionsVM.EntriesPerPage;
            HostModel = logVM.HostModel;
            Title = string.Format("{0} - {1}", logVM, Resources.SYSLOG_CONSOLIDATION_VIEWER);
            IsExploreable = true;
            IsEditable = true;
            // Takes the same path as a reconnection to resolve key ids and load the first page.
            OnReconnected();
        }

        ~SyslogTableDocViewModel()
        {
        }

        public uint[] GetKeyParameters()
        {
            return keyIds;
        }

        public string DetailTitle => Resources.SYSLOG_CONSOLIDATION_VIEWER;

        public string DetailSubTitle => logVM.ToString();

        public bool IsFor(LogRepositoryLogViewModel model)
        {
            return logVM.Equals(model);
        }

        public override void OnReconnected()
        {
            GetKeyIds().FireAndForget();
        }

        private async Task GetKeyIds()
        {
            // IsWaitingForResult blocks overlapping calls; a second call returns without loading a
            // page.
            if (IsWaitingForResult)
            {
                return;
            }
            IsWaitingForResult = true;

            try
            {
                if (HostModel.Id > 0)
                {
                    await GetTemplateIdFromLogName();
                }
            }
            finally
            {
                // Cleared in finally so a failed template lookup does not leave the flag set; in
                // that case the exception propagates and FirstPage is not reached.
                IsWaitingForResult = false;
            }

            // Runs after the flag is cleared, and also when the host Id is 0 and no key ids were
            // fetched.
            await FirstPage();
        }

        protected override Task<TableReadResponse> ReadLogEntries(ReaderParams readerParams)
        {
            return MainViewModel.Instance.GetSyslogTable(logVM.DataProviderModel, HostModel, readerParams, OnProgress);
        }

        private void Edit(object sender)
        {
            // Does nothing while key ids are still unresolved.
            if (keyIds == null)
            {
                return;
            }
            // A template id of 0 counts as not found and raises an exception with the
            // template-not-found message.
            if (keyIds.Length != 2 || keyIds[1] == 0)
            {
                throw new Exception(Resources.LOG_CONSOLIDATION_TEMPLATE_NOT_FOUND);
            }

            if (keyIds.Length == 2)
            {
                uint templateId = keyIds[1];
                TemplateModel templateModel = MainViewModel.Instance.TemplateVMs.GetObjectModel(templateId);
                // When TemplateVMs has no model for the id, nothing is opened.
                if (templateModel != null)
                {
                    MainViewModel.Instance.ViewDoc(templateModel);
                    return;
                }
            }
        }

        void Explore(object sender)
        {
            ExploreAsync().FireAndForget();
        }

        async Task ExploreAsync()
        {
            await MainViewModel.Instance.ViewHistory(logVM);
        }

        void DataProperties(object sender)
        {
            MainViewModel.Instance.ViewDetail(logVM);
        }

        private async Task GetTemplateIdFromLogName()
        {
            uint templateId = await MainViewModel.Instance.GetTemplatelId(logVM);
            // Host Id at index 0 and template id at index 1, the order Edit relies on.
            keyIds = new uint[] { HostModel.Id, templateId };
        }

        /// <summary>
        /// The server update comes first, so if it throws, the local rows keep their old flag; each
        /// row is then marked Reviewed and passed to DataTable.SetFlag with ItemVMs.
        /// </summary>
        public override async Task Flag()
        {
            await MainViewModel.Instance.Flag(logVM.Model, GetSelectedIds(), FlagTypes.Reviewed);

            foreach (DataRowViewModel row in SelectedItems)
            {
                row.Flag = FlagTypes.Reviewed;
                DataTable.SetFlag<ILogDataRowViewModel>(ItemVMs, row);
            }
        }

        public override async Task FlagComplete()
        {
            // Same sequence as Flag, marking rows Complete.
            await MainViewModel.Instance.Flag(logVM.Model, GetSelectedIds(), FlagTypes.Complete);

            foreach (DataRowViewModel row in SelectedItems)
            {
                row.Flag = FlagTypes.Complete;
                DataTable.SetFlag<ILogDataRowViewModel>(ItemVMs, row);
            }
        }

        public override async Task FlagClear()
        {
            // Same sequence as Flag, resetting rows to None.
            await MainViewModel.Instance.Flag(logVM.Model, GetSelectedIds(), FlagTypes.None);

            foreach (DataRowViewModel row in SelectedItems)
            {
                row.Flag = FlagTypes.None;
                DataTable.SetFlag<ILogDataRowViewModel>(ItemVMs, row);
            }
        }
    }
}
