/*
 * Drives a paged event-log table for one repository log and hands reads, downloads, flagging and
 * navigation to the MainViewModel singleton. The constructor copies the name, title and page size
 * from the log and options. It then starts a lookup that it does not await. The lookup stores the
 * host id and the log's template id in keyIds and then loads the first page. Download and Edit
 * rely on that pair and will not act until a nonzero template id has been found.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared.Data;
using XPlatformShared.Protocols;
using ServerManagerLibrary.Converters;
using ServerManagerLibrary.Extensions;
using VisualTheme;
using LicensingShared.Security;

namespace ServerManagerLibrary
{
	public class EventLogTableDocViewModel : BaseEventLogTableDocViewModel, IKeyParameters
	{
		/// <summary>
		/// The log this document shows; server calls and navigation commands are made against it,
		/// and IsFor compares against it.
		/// </summary>
		private readonly LogRepositoryLogViewModel logVM;
		/// <summary>
		/// Null until the template lookup finishes; then holds host id at index 0 and template id
		/// at index 1, where a template id of 0 means none was found.
		/// </summary>
		private uint[] keyIds;

		/// <summary>
		/// Each get builds a new command object wrapping the handler.
		/// </summary>
		public ICommand DownloadCommand
		{
			get
			{
				return new AsyncCommand(Download);
			}
		}

		public ICommand DataCommand
		{
			get
			{
				return new Command(DataProperties);
			}
		}

		public ICommand ExploreCommand
		{
			get
			{
				return new Command(Explore);
			}
		}

		public ICommand EditCommand
		{
			get
			{
				return new Command(Edit);
			}
		}

		public bool IsEditEnabled { get { return true; } }

		public EventLogTableDocViewModel(LogRepositoryLogViewModel logVM, EventLogViewerOptionsViewModel optionsVM) : base(optionsVM)
		{
			this.logVM = logVM;
			this.PageCollectionVM.Name = logVM.ToString();
			// The same page size means days or entries depending on the option, e.g. IsDaysPerPage
			// with DaysPerPage 7 pages by seven days.
			this.PageCollectionVM.PageSize = optionsVM.IsDaysPerPage ? optionsVM.DaysPerPage : optionsVM.EntriesPerPage;
			this.HostModel = logVM.HostModel;
			this.Title = $"{logVM} - {ServerManagerLibrary.Resources.EVENT_LOG_CONSOLIDATION_VIEWER}";
			IsDownloadEnabled = true;
			IsExploreable = true;
			IsEditable = true;

			// Starts the lookup and first page load without waiting, so the constructor returns
			// before keyIds is set.
			OnReconnected();
		}

		~EventLogTableDocViewModel()
		{
		}

		public uint[] GetKeyParameters()
		{
			return keyIds;
		}

		public string DetailTitle => ServerManagerLibrary.Resources.EVENT_LOG_CONSOLIDATION_VIEWER;

		public string DetailSubTitle => logVM.ToString();

		public bool IsFor(LogRepositoryLogViewModel model) => logVM.Equals(model);

		public override void OnReconnected()
		{
			GetKeyIds().FireAndForget();
		}

		private async Task GetKeyIds()
		{
			// Returns early while a lookup is already running, so quick successive reconnects do
			// not overlap.
			if (IsWaitingForResult) return;

			IsWaitingForResult = true;

			try
			{
				// A host id of 0 skips the lookup and leaves keyIds null, so Edit does nothing and
				// Download throws.
				if (this.HostModel.Id > 0)
				{
					await GetTemplateIdFromLogName();
				}
			}
			finally
			{
				// Cleared even when the lookup throws, so a later reconnect can retry.
				IsWaitingForResult = false;
			}

			// Runs whether or not the lookup ran, but is not reached if the lookup threw.
			await FirstPage();
		}

		protected override Task<TableReadResponse> ReadLogEntries(EventLogReaderParams readerParams)
		{
			return MainViewModel.Instance.GetEventLogTable(logVM.DataProviderModel, HostModel, logVM.Model.Log, readerParams, OnProgress);
		}

		private async Task Download()
		{
			if (keyIds == null || keyIds.Length != 2 || keyIds[1] == 0)
			{
				throw new Exception(ServerManagerLibrary.Resources.LOG_CONSOLIDATION_TEMPLATE_NOT_FOUND);
			}

			try
			{
				// The command toggles: invoked while a download runs, it cancels instead of
				// starting another.
				if (!IsDownloading)
				{
					IsDownloading = true;

					await MainViewModel.Instance.DownloadLog(logVM, OnProgress);

					await RefreshAsync();
				}
				else
				{
					IsDownloading = false;

					await MainViewModel.Instance.Cancel(this);
				}
			}
			finally
			{
				IsDownloading = false;
			}
		}

		private void Edit(object sender)
		{
			// The lookup has not finished or was skipped, so return quietly instead of throwing.
			if (keyIds == null) return;

			if (keyIds.Length != 2 || keyIds[1] == 0)
			{
				throw new Exception(ServerManagerLibrary.Resources.LOG_CONSOLIDATION_TEMPLATE_NOT_FOUND);
			}

			if (keyIds.Length == 2)
			{
				uint templateId = keyIds[1];
				// If no loaded template has this id, nothing is opened.
				var template = MainViewModel.Instance.TemplateVMs.GetObjectModel(templateId);

				if (template != null)
				{
					MainViewModel.Instance.ViewDoc(template);
				}
			}
		}

		private void Explore(object sender)
		{
			ExploreAsync().FireAndForget();
		}

		private async Task ExploreAsync()
		{
			await MainViewModel.Instance.ViewHistory(logVM);
		}

		private void DataProperties(object sender)
		{
			MainViewModel.Instance.ViewDetail(logVM);
		}

		private async Task GetTemplateIdFromLogName()
		{
			var result = await MainViewModel.Instance.GetTemplatelId(logVM);
			keyIds = new uint[] { HostModel.Id, result };
		}

		public override async Task Flag()
		{
			// The server is updated first; if that call throws, the selected rows keep their old
			// flags.
			await MainViewModel.Instance.Flag(logVM.Model, GetSelectedIds(), FlagTypes.Flagged);

			foreach (DataRowViewModel row in SelectedItems)
			{
				row.Flag = FlagTypes.Flagged;

				DataTable.SetFlag(ItemVMs, (ILogDataRowViewModel)row);
			}
		}

		public override async Task FlagComplete()
		{
			// Same order as Flag: server first, then each selected row and its table entry.
			await MainViewModel.Instance.Flag(logVM.Model, GetSelectedIds(), FlagTypes.Complete);

			foreach (DataRowViewModel row in SelectedItems)
			{
				row.Flag = FlagTypes.Complete;

				DataTable.SetFlag(ItemVMs, (ILogDataRowViewModel)row);
			}
		}

		public override async Task FlagClear()
		{
			// Same order as Flag, clearing the flag locally only after the server call succeeds.
			await MainViewModel.Instance.Flag(logVM.Model, GetSelectedIds(), FlagTypes.None);

			foreach (DataRowViewModel row in SelectedItems)
			{
				row.Flag = 0;

				DataTable.SetFlag(ItemVMs, (ILogDataRowViewModel)row);
			}
		}
	}
}
