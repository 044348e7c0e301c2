/*
 * Pages through hash check log results for a table view. Each move (refresh, first, previous,
 * next, last) builds a HashCheckReaderParams from the state held in PageCollectionVM, awaits the
 * subclass's ReadLogEntries and passes the response to the base class's ProcessResults. There are
 * two paging modes: in Days mode a page is a page number, and in Entries mode a page starts at an
 * entry position and holds PageSize entries. Every move first checks IsWaitingForResult and sets
 * it just before reading. As a result, a move made while a read is pending does nothing, or throws
 * in the case of a refresh.
 */
using XPlatformUILib;
using System.Threading.Tasks;
using XPlatformServiceLibrary;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Subclasses supply ReadLogEntries, which performs the read for the params built here.
    /// </summary>
    public abstract class BaseHashCheckTableDocViewModel : BaseTablePageCollectionDocViewModel<HashCheckViewerOptionsViewModel, ILogDataRowViewModel>
    {
        protected BaseHashCheckTableDocViewModel(HashCheckViewerOptionsViewModel optionsVM)
            : base(optionsVM)
        {
            IsMessagePreviewOverridden = true;
        }

        /// <summary>
        /// Hash check views have no filter, so this always reports none applied.
        /// </summary>
        public override bool IsFilterApplied => false;

        /// <summary>
        /// Returns the rows for the given params; every move below awaits it and hands the response
        /// to ProcessResults.
        /// </summary>
        protected abstract Task<TableReadResponse> ReadLogEntries(HashCheckReaderParams readerParams);

        public ICommand RefreshCommand
        {
            // A new AsyncCommand wrapping RefreshAsync is built on each get.
            get { return new AsyncCommand(RefreshAsync); }
        }

        public override async Task RefreshAsync()
        {
            // A refresh during a pending read throws with the repository's read-pending message,
            // while the other moves just return.
            if (IsWaitingForResult)
            {
                throw new System.Exception(XPlatformServiceLibrary.Resources.LOG_REPOSITORY_READ_PENDING_ERROR);
            }

            HashCheckReaderParams readerParams;
            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    // Days mode re-reads the current page number.
                    readerParams = new HashCheckReaderParams(LogReaderStates.Forward, LogViewerPageType, PageCollectionVM.CurrentPage, PageCollectionVM.PageSize, true, null);
                    break;

                case LogViewerPageTypes.Entries:
                    // Keeps the current page's first position while it lies within
                    // 1..TotalEntryCount, otherwise falls back to 1. For example,
                    // PageLatestPosition 1500 with TotalEntryCount now 1200 reads from 1.
                    int position = PageCollectionVM.PageLatestPosition > 0 && PageCollectionVM.PageLatestPosition <= PageCollectionVM.TotalEntryCount ? PageCollectionVM.PageLatestPosition : 1;

                    readerParams = new HashCheckReaderParams(LogReaderStates.Forward, LogViewerPageType, position, PageCollectionVM.PageSize, true, null);
                    break;

                default:
                    // Other page types read nothing and leave IsWaitingForResult unchanged.
                    return;
            }
            // Set only after the params are built, so the early returns above leave the flag
            // untouched; while the read is awaited, other moves meet the guards at their top.
            IsWaitingForResult = true;

            var result = await ReadLogEntries(readerParams);

            await ProcessResults(result);
        }

        public override async Task FirstPage()
        {
            if (IsWaitingForResult)
            {
                return;
            }

            // Recorded before the read so the top row is the one to select for this page.
            selectPosition = SelectPosition.Top;

            // Unlike RefreshAsync, which passes true and null, the first page passes autoAdvance
            // and OptionsVM.Date.
            var readerParams = new HashCheckReaderParams(
                LogReaderStates.Forward,
                LogViewerPageType,
                1, 
                PageCollectionVM.PageSize,
                autoAdvance,
                OptionsVM.Date);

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

            HashCheckReaderParams readParams;

            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    // Page 1 has no earlier page.
                    if (PageCollectionVM.CurrentPage == 1)
                    {
                        return; 
                    }

                    readParams = new HashCheckReaderParams(
                        LogReaderStates.Forward,
                        LogViewerPageType,
                        PageCollectionVM.CurrentPage - 1,
                        PageCollectionVM.PageSize,
                        false);
                    break;

                case LogViewerPageTypes.Entries:
                    // Position 1 is the start of all entries, so nothing lies before it.
                    if (PageCollectionVM.PageLatestPosition == 1)
                    {
                        return;
                    }

                    // Steps back one page size from the current page's first position, clamped at
                    // 1. PageLatestPosition 1200 with PageSize 1000 gives 200; a start of 500
                    // gives -500, and so 1.
                    int position = PageCollectionVM.PageLatestPosition - PageCollectionVM.PageSize;

                    if (position < 1)
                    {
                        position = 1;
                    }

                    readParams = new HashCheckReaderParams(
                        LogReaderStates.Forward,
                        LogViewerPageType,
                        position,
                        PageCollectionVM.PageSize,
                        true);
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

            HashCheckReaderParams  readParams;

            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    // A null date, or the default DateTime with zero ticks, means no days page has
                    // been loaded yet.
                    if ((PageCollectionVM.PageLatestDT == null) || (PageCollectionVM.PageLatestDT.Value.Ticks == 0))
                    {
                        return;
                    }

                    if (PageCollectionVM.CurrentPage == PageCollectionVM.TotalPages)
                    {
                        return; // Cannot go past last page
                    }

                    readParams = new HashCheckReaderParams(        
                        LogReaderStates.Forward,
                        LogViewerPageType,
                        PageCollectionVM.CurrentPage + 1,
                        PageCollectionVM.PageSize,
                        autoAdvance);
                    break;

                case LogViewerPageTypes.Entries:
                    // Position 0 means no entries page has been loaded.
                    if (PageCollectionVM.PageLatestPosition == 0)
                    {
                        return;
                    }

                    // This compares the page's oldest position with the total count.
                    // EnableNextPage also uses the oldest position.
                    if (PageCollectionVM.PageOldestPosition == PageCollectionVM.TotalEntryCount)
                    {
                        return; // Cannot go past last entry
                    }

                    // The next page starts just past the current page's highest position, so a
                    // page covering 1..1000 asks for 1001.
                    readParams = new HashCheckReaderParams(
                        LogReaderStates.Forward,
                        LogViewerPageType,
                        PageCollectionVM.PageOldestPosition + 1,
                        PageCollectionVM.PageSize,
                        true);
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

            // The last page selects its bottom row.
            selectPosition = SelectPosition.Bottom;

            HashCheckReaderParams readParams;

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

                    // Days mode jumps straight to page TotalPages.
                    readParams = new HashCheckReaderParams(
                        LogReaderStates.Forward,
                        LogViewerPageType,
                        PageCollectionVM.TotalPages,
                        PageCollectionVM.PageSize,
                        true);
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
                    // 2500 entries and PageSize 1000 the start is 1501, giving entries 1501..2500;
                    // with 300 entries the start is -699, and so 1.
                    int position = PageCollectionVM.TotalEntryCount - PageCollectionVM.PageSize + 1;

                    if (position < 1)
                    {
                        position = 1;
                    }

                    readParams = new HashCheckReaderParams(
                        LogReaderStates.Forward,
                        LogViewerPageType, 
                        position, 
                        PageCollectionVM.PageSize,
                        true);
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
