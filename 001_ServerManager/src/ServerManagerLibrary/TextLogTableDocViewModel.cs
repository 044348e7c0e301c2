/*
 * Shows one log repository log as a paged table of text log entries and sends its commands to
 * MainViewModel.Instance. Construction calls OnReconnected, which looks up keyIds as host id then
 * template id and afterwards loads the first page; rows are read through ReadLogEntries. Download
 * and Edit need keyIds holding a nonzero template id, and a Download issued while IsDownloading is
 * set cancels instead. Each flag method sends the flag for the selected rows first, then sets it
 * on each selected row locally.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ITAUtility;
using XPlatformShared.Data;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
	public class TextLogTableDocViewModel : BaseTextLogTableDocViewModel, IKeyParameters, IFlagViewModel
	{
		#region Private members

		readonly LogRepositoryLogViewModel logVM;
		/// <summary>
		/// Null until GetTemplateIdFromLogName completes, then two entries: host id, then template
		/// id; handed out unchanged by GetKeyParameters.
		/// </summary>
		uint[] keyIds;

		#endregion  // Private members

		#region Commands

		public ICommand DownloadCommand
		{
			// Each get builds a new command object around the handler.
			get { return new AsyncCommand(Download); }
		}

		public ICommand ExploreCommand
		{
			get { return new Command(Explore); }
		}

		public ICommand DataCommand
		{
			get { return new Command(DataProperties); }
		}

		public ICommand EditCommand
		{
			get { return new Command(Edit); }
		}

		#endregion  // Commands

		#region Constructors/Destructors

		public TextLogTableDocViewModel(LogRepositoryLogViewModel logVM, TextLogViewerOptionsViewModel optionsVM)
			: base(optionsVM)
		{
			this.logVM = logVM;

			PageCollectionVM.Name = logVM.ToString();
			// PageSize takes DaysPerPage when IsDaysPerPage is set, otherwise EntriesPerPage.
			PageCollectionVM.PageSize = optionsVM.IsDaysPerPage ? optionsVM.DaysPerPage : optionsVM.EntriesPerPage;

			HostModel = logVM.HostModel;
			Title = String.Format("{0} - {1}", logVM, Resources.TEXTLOG_CONSOLIDATION_VIEWER);

			IsDownloadEnabled = true;
			IsExploreable = true;
			IsEditable = true;

			// Starts the key-id lookup and first page load without awaiting them, so the
			// constructor returns before any data arrives.
			OnReconnected();
		}

		#endregion  // Constructors/Destructors

		#region IKeyParameters

		public uint[] GetKeyParameters()
		{
			// Returns null until the lookup finishes, and stays null when HostModel.Id is 0
			// because the lookup is skipped.
			return this.keyIds;
		}

		#endregion // IKeyParameters

		#region Display Properties

		public string DetailTitle
		{
			get { return Resources.TEXTLOG_CONSOLIDATION_VIEWER; }
		}

		public string DetailSubTitle
		{
			get { return this.logVM.ToString(); }
		}

		#endregion  // Display Properties

		#region Methods

		public bool IsFor(LogRepositoryLogViewModel vm)
		{
			return this.logVM.Equals(vm);
		}

		public override void OnReconnected()
		{
			GetKeyIds().FireAndForget();
		}
		private async Task GetKeyIds()
		{
			// Keeps lookups from overlapping; a call made while one runs returns without loading a
			// page.
			if (IsWaitingForResult)
				return;

			IsWaitingForResult = true;
			try
			{
				// It is okay if we are unable to get table or result IDs.
				if (HostModel.Id > 0)
					await GetTemplateIdFromLogName();
			}
			finally
			{
				IsWaitingForResult = false;
			}
            // Loads the first page whether or not a template id was fetched; if the lookup throws,
            // this line is not reached.
            await FirstPage();

		}

		protected override Task<TableReadResponse> ReadLogEntries(TextLogReaderParams readerParams)
		{
			return MainViewModel.Instance.GetTextLogTable(this.logVM.DataProviderModel, HostModel, this.logVM.Key, this.logVM.Model.Log, readerParams, OnProgress);
		}

		private async Task Download()
		{
			// Fails with the not-found message before any download state changes unless a nonzero
			// template id is known.
			if (keyIds == null || keyIds.Length != 2 || keyIds[1] == 0)
				throw new Exception(
					Resources.LOG_CONSOLIDATION_TEMPLATE_NOT_FOUND
					);

			try
			{
				if (!IsDownloading)
				{
					IsDownloading = true;
					await MainViewModel.Instance.DownloadLog(this.logVM, OnProgress);
                    // Reloads the table once the download finishes.
                    await RefreshAsync();
					return;
				}

				// A download is already running, so cancel it.
				IsDownloading = false;
				// Passes this view as IKeyParameters, so the cancel receives the same keyIds that
				// GetKeyParameters returns.
				await MainViewModel.Instance.Cancel((IKeyParameters)this);
			}
			finally { IsDownloading = false; }
		}

		private void Edit(object sender)
		{
			// Returns quietly while the lookup is unfinished, whereas Download throws in the same
			// case.
			if (keyIds == null)
				return;

			// Find the template containing this log name.
			if (keyIds.Length != 2 || keyIds[1] == 0)
				throw new Exception(
					Resources.LOG_CONSOLIDATION_TEMPLATE_NOT_FOUND
					);

			if (keyIds.Length == 2)
			{
				var resultId = keyIds[1];
				// Looks up the template view model by the template id; when none is found, the
				// command does nothing.
				var templateVM = MainViewModel.Instance.TemplateVMs.GetObjectModel(resultId);
				if (templateVM != null)
				{
					MainViewModel.Instance.ViewDoc(templateVM);
					return;
				}
			}
		}

		private void Explore(object sender)
		{
			ExploreAsync().FireAndForget();
		}

		private async Task ExploreAsync()
		{
			await MainViewModel.Instance.ViewHistory(this.logVM);
		}

		private void DataProperties(object sender)
		{
			MainViewModel.Instance.ViewDetail(this.logVM);
		}

		private async Task GetTemplateIdFromLogName()
		{
			var id = await MainViewModel.Instance.GetTemplatelId(this.logVM);
			// Download and Edit read index 1 of this array as the template id.
			this.keyIds = new[] { this.HostModel.Id, id };
		}

		#endregion  // Methods

		#region Displayed Data

        public override async Task Flag()
        {
            // Local rows change only after the server call completes, so an exception leaves them
            // unchanged.
            await MainViewModel.Instance.Flag(logVM.Model, GetSelectedIds(), FlagTypes.Informational);
            foreach (DataRowViewModel item in SelectedItems)
            {
                item.Flag = FlagTypes.Informational;
                // Each selected item is cast to ILogDataRowViewModel, so every selected row must
                // implement it.
                DataTable.SetFlag(ItemVMs, (ILogDataRowViewModel)item);
            }
        }

        public override async Task FlagComplete()
        {
            await MainViewModel.Instance.Flag(logVM.Model, GetSelectedIds(), FlagTypes.OK);
            foreach (DataRowViewModel item in SelectedItems)
            {
                item.Flag = FlagTypes.OK;
                DataTable.SetFlag(ItemVMs, (ILogDataRowViewModel)item);
            }
        }

        public override async Task FlagClear()
        {
            await MainViewModel.Instance.Flag(logVM.Model, GetSelectedIds(), FlagTypes.None);
            foreach (DataRowViewModel item in SelectedItems)
            {
                item.Flag = FlagTypes.None;
                DataTable.SetFlag(ItemVMs, (ILogDataRowViewModel)item);
            }
        }
        #endregion  // Data
	}
}
