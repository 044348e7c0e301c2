using System;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
	/// <summary>
	/// Abstract log viewer that pages through a text log by day or by entry position; subclasses
	/// supply the actual read through ReadLogEntries.
	/// </summary>
	public abstract class BaseTextLogTableDocViewModel : BaseTablePageCollectionDocViewModel<TextLogViewerOptionsViewModel, ILogDataRowViewModel>, IFilterViewModel, IFlagViewModel
	{
		private bool isDownloading = false; // Flag to determine if the app is presently downloading the latest entries

		#region Constructor
		protected BaseTextLogTableDocViewModel(TextLogViewerOptionsViewModel optionsVM) : base(optionsVM)
		{
			IsHideDuplicatesSupported = false;
			SelectFilterVM = new SelectFilterViewModel(this, LogTypes.Server);
			filterId = (uint)(optionsVM.FilterId ?? 0);
			// Reading SelectedItem here is kept for its getter's side effects; the value itself is
			// discarded.
			var temp = SelectFilterVM.SelectedItem;
		}
		#endregion

		#region Properties and member variables
		public System.Windows.Input.ICommand RefreshCommand
		{
			get { return new AsyncCommand(RefreshAsync); }
		}

		public bool IsDownloading
		{
			get { return isDownloading; }
			protected set
			{
				if (isDownloading != value)
				{
					isDownloading = value;
					NotifyPropertyChanged("IsDownloading");
					// The download icon style and tooltip are both derived from IsDownloading, so
					// they must be re-raised whenever the flag changes.
					NotifyPropertyChanged("VectorDownloadStyle");
					NotifyPropertyChanged("DownloadTooltip");
				}
			}
		}

		public bool IsDownloadEnabled
		{
			get;
			protected set;
		}

		public string DownloadTooltip
		{
			get { return IsDownloading ? Resources.CANCEL_DOWNLOAD : Resources.DOWNLOAD_LATEST_ENTRIES; }
		}

		public string VectorDownloadStyle
		{
			get { return IsDownloading ? "VectorCancelStyle" : "VectorDownloadStyle"; }
		}

		public override bool IsFilterApplied
		{
			get { return Filter != null; }
		}
		#endregion

		#region IBaseTablePageCollectionDocViewModel overriden methods

		/// <summary>
		/// Refreshes the current page
		/// </summary>
		public override async Task RefreshAsync()
		{
			// Unlike the paging commands, which quietly return while a read is pending, a refresh
			// throws so the caller knows it was refused.
			if (IsWaitingForResult)
				throw new Exception(Resources.LOG_REPOSITORY_READ_PENDING_ERROR);

			try
			{
				TextLogReaderParams readerParams = null;
				TableReadResponse results;

				switch (LogViewerPageType)
				{
					case LogViewerPageTypes.Days:
						readerParams = new TextLogReaderParams(
							LogReaderStates.Next,
							LogViewerPageType,
							PageCollectionVM.CurrentPage,
							PageCollectionVM.PageSize,
							autoAdvance,
							Filter
							);
						break;

					case LogViewerPageTypes.Entries:
						// Falls back to position 1 when the latest position is unset (0) or past
						// the end, e.g. after the log shrank: latest 250 with 200 entries reads
						// from 1.
						var page = (PageCollectionVM.PageLatestPosition > 0) && (PageCollectionVM.PageLatestPosition <= PageCollectionVM.TotalEntryCount) ? PageCollectionVM.PageLatestPosition : 1;
						readerParams = new TextLogReaderParams(
							LogReaderStates.Next,
							LogViewerPageType,
							page,
							PageCollectionVM.PageSize,
							autoAdvance,
							Filter
							);
						break;

					default:
						return;
				}

				// Set only after the parameters are built so that the default branch returns
				// without leaving the flag stuck on.
				IsWaitingForResult = true;
				results = await ReadLogEntries(readerParams);
				await ProcessResults(results);
			}
			catch (Exception)
			{
				// Clears the busy flag on failure so paging commands are not left disabled; on
				// success ProcessResults is expected to clear it.
				IsWaitingForResult = false;
				throw;
			}
		}

		/// <summary>
		/// Copies the current position information into the previous page (copies the current page onto the previous page)
		/// Then moves the current position to the first page in the log file and 
		/// Updates the Output collection with the log entries for the new current position
		/// </summary>
		public async override Task FirstPage()
		{
			try
			{
				if (IsWaitingForResult)
					return;

				// Set before building the parameters, so every later exit path must reach
				// ProcessResults or the catch block.
				IsWaitingForResult = true; // All paging commands are disabled

				this.selectPosition = SelectPosition.Top;
				var readerParams = new TextLogReaderParams(
					LogReaderStates.Next,
					LogViewerPageType,
					1,
					PageCollectionVM.PageSize,
					autoAdvance,
					Filter,
					OptionsVM.Date
					);
				var results = await ReadLogEntries(readerParams);
				await ProcessResults(results);
			}
			catch (Exception)
			{
				IsWaitingForResult = false;
				throw;
			}
		}

		/// <summary>
		/// Copies the current position information into the next page (copy the current page onto the previous page)
		/// Then moves the current position one page towards the beginning of the log file and
		/// Updates the Output collection with the log entries for the new current position
		/// </summary>
		public override Task PreviousPage()
		{
			return PreviousPage(SelectPosition.Top);
		}
		public async override Task PreviousPage(SelectPosition selectPosition)
		{
			try
			{
				if (IsWaitingForResult)
					return;

				this.selectPosition = selectPosition;
				TextLogReaderParams readerParams;
				TableReadResponse results;
				switch (LogViewerPageType)
				{
					case LogViewerPageTypes.Days:
						// Already on the first day page, so there is nothing earlier to read.
						if (PageCollectionVM.CurrentPage == 1)
							return;

						readerParams = new TextLogReaderParams(
							LogReaderStates.Next,
							LogViewerPageType,
							PageCollectionVM.CurrentPage - 1,
							PageCollectionVM.PageSize,
							autoAdvance: false,
							filter: Filter
							);
						break;

					case LogViewerPageTypes.Entries:
						if (PageCollectionVM.PageLatestPosition == 1)
							return; // previous command is disabled

						// Steps back one page from the latest position, clamped to 1: latest 30
						// with page size 50 gives -20, read from 1.
						var page = PageCollectionVM.PageLatestPosition - PageCollectionVM.PageSize;
						if (page < 1)
							page = 1;
						readerParams = new TextLogReaderParams(
							LogReaderStates.Next,
							LogViewerPageType,
							page,
							PageCollectionVM.PageSize,
							autoAdvance: false,
							filter: Filter
							);
						break;

					default:
						return;
				}

				IsWaitingForResult = true;
				results = await ReadLogEntries(readerParams);
				await ProcessResults(results);
			}
			catch (Exception)
			{
				IsWaitingForResult = false;
				throw;
			}
		}

		/// <summary>
		/// Copies the current position information into the previous page (copies the current page onto the previous page)
		/// Then moves the current position one page forward towards the top (most recent) log entry and
		/// Executes the command to read the next page
		/// </summary>
		public override Task NextPage()
		{
			return NextPage(SelectPosition.Top);
		}
		public async override Task NextPage(SelectPosition selectPosition)
		{
			try
			{
				if (IsWaitingForResult)
					return;

				this.selectPosition = selectPosition;
				TextLogReaderParams readerParams;
				TableReadResponse results;
				switch (LogViewerPageType)
				{
					case LogViewerPageTypes.Days:
						// No latest date means no page has been read yet, so there is no position
						// to advance from.
						if ((PageCollectionVM.PageLatestDT == null) || (PageCollectionVM.PageLatestDT.Value.Ticks == 0))
							return; // next command is disabled

						if (PageCollectionVM.CurrentPage == PageCollectionVM.TotalPages)
							return;

						readerParams = new TextLogReaderParams(
							LogReaderStates.Next,
							LogViewerPageType,
							PageCollectionVM.CurrentPage + 1,
							PageCollectionVM.PageSize,
							autoAdvance,
							Filter
							);
						break;

					case LogViewerPageTypes.Entries:
						if (PageCollectionVM.PageLatestPosition == 0)
							return; // next command is disabled
						if (PageCollectionVM.PageOldestPosition >= PageCollectionVM.TotalEntryCount)
							return;

						readerParams = new TextLogReaderParams(
							LogReaderStates.Next,
							LogViewerPageType,
							PageCollectionVM.PageOldestPosition + 1,
							PageCollectionVM.PageSize,
							autoAdvance,
							Filter
							);
						break;

					default:
						return;
				}

				IsWaitingForResult = true;
				results = await ReadLogEntries(readerParams);
				await ProcessResults(results);
			}
			catch (Exception)
			{
				IsWaitingForResult = false;
				throw;
			}
		}

		/// <summary>
		/// Moves the current position to the last page available in the log and 
		/// Copies the current position into the previous page
		/// Reads the last page of log entries
		/// </summary>
		public async override Task LastPage()
		{
			try
			{
				if (IsWaitingForResult)
					return;

				// Bottom selection puts the cursor on the last row of the final page.
				this.selectPosition = SelectPosition.Bottom;
				TextLogReaderParams readerParams;
				TableReadResponse results;
				switch (LogViewerPageType)
				{
					case LogViewerPageTypes.Days:
						if ((PageCollectionVM.PageLatestDT == null) || (PageCollectionVM.PageLatestDT.Value.Ticks == 0))
							return; // next command is disabled

						if (PageCollectionVM.TotalPages == PageCollectionVM.CurrentPage)
							return;

						readerParams = new TextLogReaderParams(
							LogReaderStates.Next,
							LogViewerPageType,
							PageCollectionVM.TotalPages,
							PageCollectionVM.PageSize,
							autoAdvance,
							Filter
							);
						break;

					case LogViewerPageTypes.Entries:
						if (PageCollectionVM.PageLatestPosition == 0)
							return; // next command is disabled
						if (PageCollectionVM.PageOldestPosition == PageCollectionVM.TotalEntryCount)
							return;

						// Starts the final page so it ends exactly at the last entry: 1000
						// entries, page size 50 reads from 951; fewer entries than a page clamps
						// to 1.
						var page = PageCollectionVM.TotalEntryCount - PageCollectionVM.PageSize + 1;
						if (page < 1)
							page = 1;
						readerParams = new TextLogReaderParams(
							LogReaderStates.Next,
							LogViewerPageType,
							page,
							PageCollectionVM.PageSize,
							autoAdvance,
							Filter
							);
						break;

					default:
						return;
				}

				IsWaitingForResult = true;
				results = await ReadLogEntries(readerParams);
				await ProcessResults(results);
			}
			catch (Exception)
			{
				IsWaitingForResult = false;
				throw;
			}
		}

		#endregion

		/// <summary>
		/// Read the log entries from the repository based on the given reader parameters
		/// </summary>
		protected abstract Task<TableReadResponse> ReadLogEntries(TextLogReaderParams readerParams);
	}
}
