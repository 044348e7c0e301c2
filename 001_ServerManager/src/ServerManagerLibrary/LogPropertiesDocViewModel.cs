/*
 * Provides the property-page view models for a log stored in a repository. The abstract base holds
 * the wrapped log (VM), loads a data summary card, and exposes commands that call MainViewModel
 * for viewing, deleting, reseeding and history. After InitializationComplete, and whenever the
 * date range changes, RefreshAsync runs the base summary load and the subclass's
 * RefreshInternalAsync together. The event-log subclass adds level, top-event and level/event-id
 * summaries plus download. The Graph audit subclass hides watching and adds download.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using SystemType = System.Type;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Messages.Responses;
using XPlatformShared.Protocols;
namespace ServerManagerLibrary
{
    /// <summary>
    /// Subclasses must implement Watch. They may override RefreshInternalAsync to load extra panels
    /// alongside the base summary.
    /// </summary>
    public abstract class BaseLogRepositoryPropertiesViewModel : DocumentViewModel
    {
        public override string HelpTopic
        {
            get
            {
                return "Data Providers";
            }
        }

        public LogRepositoryLogViewModel VM { get; set; }
        public TableMetaDataModel Summary { get; set; }

        public DataTableCardViewModel DataSummaryVM { get; private set; }

        public bool DisplayDownloadToolbarButton { get; set; } = true;

        public bool DisplayWatch { get; set; } = true;

        /// <summary>
        /// Each read of a command property builds a new Command or AsyncCommand around the private
        /// handler.
        /// </summary>
        public ICommand ViewEntriesCommand
        {
            get { return new Command(ViewEntries); }
        }

		public ICommand WatchCommand
		{
			get { return new Command(Watch); }
		}
		
		public ICommand ViewTemplateCommand
		{
			get { return new AsyncCommand(ViewTemplate); }
		}
		
		public ICommand ViewHistoryCommand
		{
			get { return new AsyncCommand(ViewHistory); }
		}

		public ICommand RefreshCommand
		{
			get { return new AsyncCommand(RefreshAsync); }
		}

		public ICommand DeleteCommand
		{
			get { return new AsyncCommand(Delete); }
		}

        public virtual bool DisplayReseed
        {
            get { return false; }
        }

        public ICommand ReseedCommand
        {
            get { return new Command(Reseed); }
        }

       
        /// <summary>
        /// DataSummaryVM starts with IsWaitingForResult false. RefreshTableSummaryAsync returns
        /// early while that flag is true, so this is what lets the first summary load run.
        /// </summary>
        public BaseLogRepositoryPropertiesViewModel(LogRepositoryLogViewModel vm)
        {
            VM = vm;
            DisplaySpinner = false;

            DataSummaryVM = new DataTableCardViewModel($"{Resources.DATA_PROVIDER_DATA_SUMMARY_TITLE}", "ImageLabelMetaDataStyle")
            {
                IsWaitingForResult = false
            };
        }
        /// <summary>
        /// Clears VM, so Name, DetailSubTitle and ToString would throw if read after disposal.
        /// </summary>
        public override void Dispose()
        {
            VM = null;
            Summary = null;
            DataSummaryVM.Dispose();
            base.Dispose();
        }
        /// <summary>
        /// The Initialized check makes the first refresh start only once, even if this is called
        /// again. The refresh is fire-and-forget, so the method returns before the data arrives.
        /// </summary>
        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();

                RefreshAsync().FireAndForget();
            }
        }
        public string Name
        {
            get { return VM.Text; }
        }

        public string DetailSubTitle
        {
            get { return VM.FullPath; }
        }

        public string ImageLargeStyle
        {
            get
            {
                return "LogDocumentStyle";
            }
        }

        public string ImageLargeColorStyle
        {
            get
            {
                return $"LargeLogImageStyle";
            }
        }

        protected DateRangeTypes dateRange = DateRangeTypes.last_7_days;
        /// <summary>
        /// The setter compares the integer values, so assigning the current range does nothing. A
        /// real change raises the property notification and then starts a refresh that is not
        /// awaited.
        /// </summary>
        public int DateRangeId
        {
            get { return (int)dateRange; }
            set
            {
                if ((int)dateRange != (int)value)
                {
                    dateRange = (DateRangeTypes)(int)value;
                    OnPropertyChanged("DateRangeId");
                    RefreshAsync().FireAndForget();
                }
            }
        }

        private void ViewEntries(object sender)
        {
            MainViewModel.Instance.ViewDataTable(VM);
        }

		private async Task ViewTemplate()
		{
			await MainViewModel.Instance.ViewTemplate(VM);
		}
		
		private async Task ViewHistory()
		{
			await MainViewModel.Instance.ViewHistory(VM);
		}

        /// <summary>
        /// The user must confirm, with a prompt that shows the log's text. Only after the delete
        /// finishes is this document closed.
        /// </summary>
        private async Task Delete()
        {
            if (Commands.AskQuestion.Invoke(String.Format("{0}\r\n\r\n{1}", Resources.DELETE_CONFIRM, VM)))
            {
                await MainViewModel.Instance.DeleteLog(VM);

                MainViewModel.Instance.CloseDocumentView(this);
            }
        }

        /// <summary>
        /// The reseed request uses the underlying model, not the wrapper, and is not awaited.
        /// </summary>
        private void Reseed(object sender)
        {
            if (Commands.AskQuestion.Invoke(String.Format("{0}\r\n\r\n{1}", Resources.RESEED_CONFIRM, VM)))
            {
                MainViewModel.Instance.Reseed(VM.Model);
            }
        }

        /// <summary>
        /// Both loads run at the same time, and the task completes only when both have finished.
        /// </summary>
        private async Task RefreshAsync()
        {
            await Task.WhenAll(RefreshTableSummaryAsync(),RefreshInternalAsync());
        }

        protected virtual Task RefreshInternalAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The busy flag drops overlapping calls instead of queueing them. A failure is stored on
        /// the card rather than thrown. The finally block clears the flag on either path, so a
        /// failed load does not block later refreshes.
        /// </summary>
        private async Task RefreshTableSummaryAsync()
        {
            if (DataSummaryVM.IsWaitingForResult)
                return;

            DataSummaryVM.IsWaitingForResult = true;

            try
            {
                var model = await MainViewModel.Instance.GetTableSummaryAsync(VM.Model);
                DataSummaryVM.SetModel(model.ToDataTable());
            }
            catch (Exception e)
            {
                DataSummaryVM.Exception = e;
            }
            finally
            {
                DataSummaryVM.IsWaitingForResult = false;
            }
        }

        protected virtual Task<TableMetaDataModel> RefreshSummaryAsync()
        {
            return MainViewModel.Instance.GetTableSummaryAsync(VM.Model);
        }

        public override string ToString()
        {
            return VM.Text;
        }

        protected abstract void Watch(object sender);
    }
    /// <summary>
    /// Event-log page with three more summary panels. Each is disposed before the base, on top of
    /// the base cleanup.
    /// </summary>
    public class EventLogRepositoryLogDocViewModel : BaseLogRepositoryPropertiesViewModel
    {
        public EventLogLevelSummaryViewModel LevelSummaryVM { get; set; } = new EventLogLevelSummaryViewModel();
        public EventLogTopEventsSummaryViewModel TopEventsSummaryVM { get; set; } = new EventLogTopEventsSummaryViewModel();
        public DataTableViewModel LevelEventIdSummaryVM { get; set; } = new DataTableViewModel(Resources.EVENT_LOG_SUMMARY_LEVEL_EVENT_ID, false);

        public EventLogRepositoryLogDocViewModel(LogRepositoryLogViewModel vm) : base(vm)
        {
            Text = $"{VM} - {Resources.EVENT_LOG_PROPERTIES_SUBTITLE}";
        }
        public override void Dispose()
        {
            LevelSummaryVM.Dispose();
            TopEventsSummaryVM.Dispose();
            LevelEventIdSummaryVM.Dispose();
            base.Dispose();
        }
        public string DetailTitle
        {
            get { return Resources.EVENT_LOG_PROPERTIES_SUBTITLE; }
        }

        /// <summary>
        /// Reseed is offered only when the log's data provider is SQL Server.
        /// </summary>
        public override bool DisplayReseed
        {
            get
            {
                if (VM.DataProviderModel.Type == DataProviderTypes.SqlServer)
                {
                    return true;
                }

                return false;
            }
        }
        /// <summary>
        /// The level and top-event panels refresh without being awaited, and the top events always
        /// use last_year whatever DateRangeId says. Only the level/event-id table is awaited, with
        /// the same skip-if-busy guard as the base summary. On failure it keeps just the exception
        /// message.
        /// </summary>
        protected override async Task RefreshInternalAsync()
        {
            LevelSummaryVM.RefreshAsync(VM.Model).FireAndForget();
            TopEventsSummaryVM.RefreshAsync(VM.Model,DateRangeTypes.last_year).FireAndForget();

            if (LevelEventIdSummaryVM.IsWaitingForResult)
                return;

            LevelEventIdSummaryVM.IsWaitingForResult = true;

            try
            {
                LevelEventIdSummaryVM.DataTable = await MainViewModel.Instance.GetDetailedSummary(VM.Model, null);
            }
            catch (System.Exception e)
            {
                LevelEventIdSummaryVM.Error = e.Message;
            }
            finally
            {
                LevelEventIdSummaryVM.IsWaitingForResult = false;
            }
        }
		
		public ICommand DownloadCommand
		{
			get { return new AsyncCommand(Download); }
		}
		
		/// <summary>
		/// The success message appears after DownloadLog returns. It says the download was queued
		/// and shows a host and key pair.
		/// </summary>
		public async Task Download()
		{
			await MainViewModel.Instance.DownloadLog(VM, null);
			Commands.DisplaySuccessWithKvp(Resources.LOG_DOWNLOAD_QUEUED, Resources.LOG, $"{VM.HostModel} | {VM.Key}");
        }
        protected override void Watch(object sender)
        {
            MainViewModel.Instance.WatchEventLog(VM);
        }
    }

    /// <summary>
    /// Graph audit log page. It hides the watch option and has no extra panels.
    /// </summary>
    public class GraphAuditLogRepositoryLogDocViewModel : BaseLogRepositoryPropertiesViewModel
    {
        public string DetailTitle
        {
            get { return Resources.GRAPH_AUDIT_LOG_PROPERTIES_SUBTITLE; }
        }

        public GraphAuditLogRepositoryLogDocViewModel(LogRepositoryLogViewModel vm) : base(vm)
        {
            Text = $"{VM} - {Resources.GRAPH_AUDIT_LOG_PROPERTIES_SUBTITLE}";
            DisplayWatch = false;
        }
        public ICommand DownloadCommand
        {
            get { return new AsyncCommand(Download); }
        }

        public async Task Download()
        {
			await MainViewModel.Instance.DownloadLog(VM, null);
			// Unlike the event-log page, here the host and key are put into the resource string as
			// format arguments.
			Commands.DisplaySuccess(String.Format(Resources.LOG_DOWNLOAD_QUEUED, VM.HostModel, VM.Key));
        }

        /// <summary>
        /// Does nothing, which matches DisplayWatch being false.
        /// </summary>
        protected override void Watch(object sender)
        {
        }
    }
}
