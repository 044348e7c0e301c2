/*
 * Pages through monitor log entries in a table view, with the same Days and Entries paging as the
 * hash check view, but every request also carries three severity flags and a filter. Each move
 * builds a ReaderParams from PageCollectionVM's state, showInfo, showWarning, showCritical and
 * Filter. It then sets IsWaitingForResult, awaits the subclass's ReadLogEntries and hands the
 * response to ProcessResults. Changing a severity flag starts a refresh without awaiting it. The
 * flags and the filter id are copied from the LogViewerOptionsViewModel only in the constructor.
 */
using XPlatformUILib;
using System.Threading.Tasks;
using XPlatformServiceLibrary;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Also acts as the owner passed to SelectFilterViewModel, which receives this instance.
    /// </summary>
    public abstract class BaseMonitorTableDocViewModel : BaseTablePageCollectionDocViewModel<LogViewerOptionsViewModel, ILogDataRowViewModel>, IFilterViewModel, IFlagViewModel
    {
        protected BaseMonitorTableDocViewModel(LogViewerOptionsViewModel optionsVM)
            : base(optionsVM)
        {
            // The options' switches replace the true values the fields start with.
            showInfo = optionsVM.Info;
            showWarning = optionsVM.Warning;
            showCritical = optionsVM.Critical;
            IsMessagePreviewSupported = false;

            // The filter selector is created for monitor logs, with this view model as its owner.
            SelectFilterVM = new SelectFilterViewModel(this, LogTypes.Monitor);

            // A null FilterId becomes 0, and the value is cast to uint.
            filterId = (uint)(optionsVM.FilterId != null ?  optionsVM.FilterId.Value : 0);

            var value = SelectFilterVM.SelectedItem;
       
        }

        /// <summary>
        /// Subclasses perform the read; every move here awaits it and passes the response to
        /// ProcessResults.
        /// </summary>
        protected abstract Task<TableReadResponse> ReadLogEntries(ReaderParams readerParams);

        public ICommand RefreshCommand
        {
            get { return new AsyncCommand(RefreshAsync); }
        }

        private bool showInfo = true;

        /// <summary>
        /// Each severity setter acts only on a real change, then starts RefreshAsync without
        /// awaiting it so the table is re-read with the new flag. A toggle made while a read is
        /// pending reaches RefreshAsync's pending check, which throws.
        /// </summary>
        public bool ShowInfo
        {
            get
            {
                return showInfo;
            }

            set
            {
                if (showInfo != value)
                {
                    showInfo = value;

                    RefreshAsync().FireAndForget();
                }
            }
        }

        private bool showWarning = true;

        public bool ShowWarning
        {
            get
            {
                return showWarning;
            }

            set
            {
                if (showWarning != value)
                {
                    showWarning = value;

                    RefreshAsync().FireAndForget();
                }
            }
        }

        private bool showCritical = true;

        public bool ShowCritical
        {
            get
            {
                return showCritical;
            }

            set
            {
                if (showCritical != value)
                {
                    showCritical = value;

                    RefreshAsync().FireAndForget();
                }
            }
        }

        /// <summary>
        /// A filter counts as applied whenever Filter is set.
        /// </summary>
        public override bool IsFilterApplied => Filter != null;
  
        public override async Task RefreshAsync()
        {
            // A refresh during a pending read throws, whereas the page moves below return without
            // doing anything.
            if (IsWaitingForResult)
            {
                throw new System.Exception(Resources.LOG_REPOSITORY_READ_PENDING_ERROR);
            }
                
            ReaderParams readerParams;

            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    readerParams = new ReaderParams(LogReaderStates.Forward, LogViewerPageType, PageCollectionVM.CurrentPage, PageCollectionVM.PageSize, autoAdvance, showInfo, showWarning, showCritical, Filter);
                    break;

                case LogViewerPageTypes.Entries:
                    // Keeps the current page start while it lies within 1..TotalEntryCount,
                    // otherwise starts at 1. For example, a start of 1500 after the total drops to
                    // 1200 reads from 1.
                    int position = PageCollectionVM.PageLatestPosition > 0 && PageCollectionVM.PageLatestPosition <= PageCollectionVM.TotalEntryCount ? PageCollectionVM.PageLatestPosition : 1;

                    readerParams = new ReaderParams(LogReaderStates.Forward, LogViewerPageType, position, PageCollectionVM.PageSize, autoAdvance, showInfo, showWarning, showCritical, Filter);
                    break;

                default:
                    // Other page types read nothing and leave the flag unset.
                    return;
            }

            IsWaitingForResult = true;

            var readResponse = await ReadLogEntries(readerParams);

            await ProcessResults(readResponse);
        }

        public override async Task FirstPage()
        {
            if (IsWaitingForResult)
            {
                return;
            }

            selectPosition = SelectPosition.Top;

            // The first page reads from position 1 and passes true where RefreshAsync, NextPage
            // and LastPage pass autoAdvance. It also adds OptionsVM.Date, which no other move here
            // passes.
            var readerParams = new ReaderParams(LogReaderStates.Forward, LogViewerPageType, 1, PageCollectionVM.PageSize, true, showInfo, showWarning, showCritical, Filter, OptionsVM.Date);

            IsWaitingForResult = true;

            var result = await ReadLogEntries(readerParams);
            
            await ProcessResults(result);
        }

        public override async Task PreviousPage()
        {
            await PreviousPage(SelectPosition.Top);
        }

        public override async Task PreviousPage(SelectPosition selectPosition)
        {
            if (IsWaitingForResult)
            {
                return;
            }


            this.selectPosition = selectPosition;

            ReaderParams readParams;

            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    // Page 1 has no earlier page.
                    if (PageCollectionVM.CurrentPage == 1)
                    {
                        return;
                    }

                    // Moving back passes false in the slot where the other moves pass autoAdvance
                    // or true.
                    readParams = new ReaderParams(LogReaderStates.Forward, LogViewerPageType, PageCollectionVM.CurrentPage - 1, PageCollectionVM.PageSize, false, showInfo, showWarning, showCritical, Filter);
                    break;

                case LogViewerPageTypes.Entries:
                    if (PageCollectionVM.PageLatestPosition == 1)
                    {
                        return;
                    }

                    // Steps back one page size from the current start, clamped at 1. A start of
                    // 1200 with PageSize 1000 gives 200, and a start of 400 gives 1.
                    int position = PageCollectionVM.PageLatestPosition - PageCollectionVM.PageSize;

                    if (position < 1)
                    {
                        position = 1;
                    }

                    readParams = new ReaderParams(LogReaderStates.Forward, LogViewerPageType, position, PageCollectionVM.PageSize, false, showInfo, showWarning, showCritical, Filter);
                    break;

                default:
                    return;
            }

            IsWaitingForResult = true;

            var result = await ReadLogEntries(readParams);

            await ProcessResults(result);
        }

        public override async Task NextPage()
        {
            await NextPage(SelectPosition.Top);
        }

        public override async Task NextPage(SelectPosition selectPosition)
        {
            if (IsWaitingForResult)
            {
                return;
            }

            this.selectPosition = selectPosition;

            ReaderParams readParams;

            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    // A missing or zero-tick page date means no days page has been loaded yet.
                    if ((PageCollectionVM.PageLatestDT == null) || (PageCollectionVM.PageLatestDT.Value.Ticks == 0))
                    {
                        return;
                    }

                    if (PageCollectionVM.CurrentPage == PageCollectionVM.TotalPages)
                    {
                        return; // Cannot go past last page
                    }

                    readParams = new ReaderParams(LogReaderStates.Forward, LogViewerPageType, PageCollectionVM.CurrentPage + 1, PageCollectionVM.PageSize, autoAdvance, showInfo, showWarning, showCritical, Filter);
                    break;

                case LogViewerPageTypes.Entries:
                    // Position 0 means no entries page has been loaded.
                    if (PageCollectionVM.PageLatestPosition == 0)
                    {
                        return;
                    }

                    // Compares the oldest position, as EnableNextPage does.
                    if (PageCollectionVM.PageOldestPosition == PageCollectionVM.TotalEntryCount)
                    {
                        return; // Cannot go past last entry
                    }
                    

                    // Reads from one past the current page's highest position, so a page covering
                    // 1..1000 asks for 1001.
                    readParams = new ReaderParams(LogReaderStates.Forward, LogViewerPageType, PageCollectionVM.PageOldestPosition + 1, PageCollectionVM.PageSize, autoAdvance, showInfo, showWarning, showCritical, Filter);
                    break;

                default:
                    return;
            }
                IsWaitingForResult = true;
                var result = await ReadLogEntries(readParams);

                await ProcessResults(result);
        }

        public override async Task LastPage()
        {
            if (IsWaitingForResult)
            {
                return;
            }

            // Recorded before the read so the bottom row is the one to select.
            selectPosition = SelectPosition.Bottom;

            ReaderParams readParams;

            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    if ((PageCollectionVM.PageLatestDT == null) || (PageCollectionVM.PageLatestDT.Value.Ticks == 0))
                    {
                        return;
                    }

                    if (PageCollectionVM.TotalPages == PageCollectionVM.CurrentPage)
                    {
                        return; // already at last page
                    }

                    // Days mode jumps straight to the final page number.
                    readParams = new ReaderParams(LogReaderStates.Forward, LogViewerPageType, PageCollectionVM.TotalPages, PageCollectionVM.PageSize, autoAdvance, showInfo, showWarning, showCritical, Filter);
                    break;

                case LogViewerPageTypes.Entries:
                    if (PageCollectionVM.PageLatestPosition == 0)
                    {
                        return;
                    }

                    if (PageCollectionVM.PageOldestPosition == PageCollectionVM.TotalEntryCount)
                    {
                        return; // Already at last entry
                    }

                    // Starts the last page so that it ends at TotalEntryCount, clamped at 1. With
                    // 2500 entries and PageSize 1000 the start is 1501; with 600 entries it is
                    // -399, and so 1.
                    int position = PageCollectionVM.TotalEntryCount - PageCollectionVM.PageSize + 1;

                    if (position < 1)
                    {
                        position = 1;
                    }

                    readParams = new ReaderParams(LogReaderStates.Forward, LogViewerPageType, position, PageCollectionVM.PageSize, autoAdvance, showInfo, showWarning, showCritical, Filter);
                    break;

                default:
                    return;
            }

            IsWaitingForResult = true;

            var result = await ReadLogEntries(readParams);
            await ProcessResults(result);
        }
    }
}
