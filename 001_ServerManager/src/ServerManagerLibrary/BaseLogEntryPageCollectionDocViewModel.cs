using ITACOMLicensing;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public abstract class BaseLogEntryPageCollectionDocViewModel<VM, M, OVM> : BaseLogEntryCollectionDocViewModel<VM, M>, IBaseLogEntryPageCollectionDetailViewModel
       where VM : BaseEntryViewModel<M> 
       where M : BaseEntry 
       where OVM : BaseLogViewerOptionsViewModel
    {
        /// <summary>
        /// The id of the currently selected filter; 0 means no filter.
        /// </summary>
        protected UInt32 filterId = 0;
        
        /// <summary>
        /// Display Date Pickup
        /// </summary>
        bool displayDatePopup = false;

        /// <summary>
        /// Derived classes can set this to false to control this independantly from the user
        /// </summary>
        protected bool? autoAdvance = null;

        /// <summary>
        /// Derived classes can set this to false to control this independantly from the user
        /// </summary>
        protected bool? autoAdvanceKeyboard = null;

        public abstract Task FirstPage();
        public abstract Task PreviousPage();
        public abstract Task PreviousPage( SelectPosition direction );
        public abstract Task NextPage();
        public abstract Task NextPage( SelectPosition direction );
        public abstract Task LastPage();
        public abstract Task RefreshAsync();

        public abstract bool IsFilterApplied { get; }

        public abstract VM CreateViewModel( M model );

        public abstract void HideDuplicates( List<VM> entryVMs );

        #region These properties allow us to easily combine the Collection with the Detail View in the same TabControl
        // We take it on faith that these will be set somewhere else before any of this code executes.
        public HostModel HostModel { get; set; }
        public LogEntryPageCollectionViewModel PageCollectionVM { get; set; }
        #endregion These properties allow us to easily combine the Collection with the Detail View in the same TabControl

        #region COMMANDS

        /// <summary>
        /// Navigation Commands to move through the pages.
        /// </summary>
        public ICommand FirstPageCommand { get { return new AsyncCommand(FirstPage); } }

        public ICommand PreviousPageCommand { get { return new AsyncCommand(PreviousPage); } }

        public ICommand NextPageCommand { get { return new AsyncCommand(NextPage); } }

        public ICommand LastPageCommand { get { return new AsyncCommand(LastPage); } }

        public ICommand GotoDateCommand { get { return new Command(GotoDate); } }

        #endregion COMMANDS

        #region COLLECTIONS -

        /// <summary>
        /// We need to have the options instance passed along here for a resonable set of reasons; Such as:
        /// 
        /// WHY: D1.2 - Needed for FILTERS to query times.  NOTE: This is not serialized we get a new instancee up a fresh.
        /// </summary>
        public OVM OptionsVM { get; private set; }


        protected BaseLogEntryPageCollectionDocViewModel( OVM optionsVM )
        {
            this.OptionsVM = optionsVM;
            // The page type is fixed here from the options and never changes for this view model.
            PageCollectionVM = new LogEntryPageCollectionViewModel( optionsVM.PageType );

            // Options can only switch auto-advance on. Otherwise it stays null, and Advance asks
            // the user at the first empty page.
            if ( optionsVM.AutoAdvance )
                autoAdvance = true;

            if ( optionsVM.AutoAdvanceKeyboard )
                autoAdvanceKeyboard = true;

            VerboseVM = new BaseVerboseViewModel();
            VerboseWindowVM = new VerboseWindowViewModel( VerboseVM );
            // Insert at index 0 so the verbose window comes first among the tool views.
            ToolViewModels.Insert( 0, VerboseWindowVM );
        }

        #endregion COLLECTIONS -

        ~BaseLogEntryPageCollectionDocViewModel()
        {
        }

        /// <summary>
        /// Dispose - call when shutting down or closing tabs/windows.
        /// </summary>
        public override void Dispose()
        {
            // This view model disposes the options instance passed to its constructor. The caller
            // must not use that instance afterwards.
            OptionsVM?.Dispose();
            base.Dispose();
        }

        #region SETTINGS & OPTIONS

        public LogViewerPageTypes LogViewerPageType { get => PageCollectionVM.PageType; }

        /// <summary>
        /// Records x entries per page
        /// </summary>
        public Int32 XPerPage
        {
            get => PageCollectionVM.PageSize;
            set
            {
                // The guard stops a reload when the same page size is set again.
                if ( PageCollectionVM.PageSize != value )
                {
                    PageCollectionVM.PageSize = value;
                    NotifyPropertyChanged( "XPerPage" );
                    // The setter returns before the reload finishes.
                    RefreshAsync().FireAndForget();
                }
            }
        }

        /// <summary>
        /// Automatically Move to the next page?
        /// </summary>
        public bool? AutoAdvance
        {
            get
            {
                return autoAdvance;
            }
            set
            {
                // Null, true and false are distinct states. Going from null to false counts as a
                // change and notifies.
                if ( autoAdvance != value )
                {
                    autoAdvance = value;
                    OnPropertyChanged( "AutoAdvance" );
                }
            }
        }

        /// <summary>
        /// Automatically Move to the next page?
        /// </summary>
        public bool? AutoAdvanceKeyboard
        {
            get
            {
                return autoAdvanceKeyboard;
            }
            set
            {
                if ( autoAdvanceKeyboard != value )
                {
                    autoAdvanceKeyboard = value;
                    OnPropertyChanged( "AutoAdvanceKeyboard" );
                }
            }
        }

        public Int32[] AvailableXPerPage
        {
            // The choices offered depend on whether pages are counted in days or in entries.
            get => LogViewerPageType.AvailableValues();
        }

        public Boolean IsDaysPerPage
        {
            get
            {
                return LogViewerPageType switch
                {
                    LogViewerPageTypes.Days => true,
                    _ => false ,
                };
            }
        }

        #endregion SETTINGS & OPTIONS

        /// <summary>
        /// For the detail View, PageDetail will show the current page information.
        /// This may be overriden by child classes to add additional detail.
        /// </summary>
        public String PageDetail
        {
            get
            {
                switch ( LogViewerPageType )
                {
                    case LogViewerPageTypes.Days:
                        DateTime? latestDT = PageCollectionVM.PageLatestDT;
                        DateTime? oldestDT = PageCollectionVM.PageOldestDT;

                        // Page 1 of 10               Date: 01/04/2021               Displaying: 100                   Filtered: 100
                        if ( latestDT == null || latestDT.Value.Ticks == 0 )
                        {
                            return $"{Resources.PAGE}: {PageCollectionVM.CurrentPage} {Resources.OF} {PageCollectionVM.TotalPages}    {Resources.DATE}: {DateTime.Now.ToShortDateString()}    {Resources.DISPLAYING}: {Entries.Count}    {Resources.FILTERED}: {PageCollectionVM.FilteredCount}";
                        }

                        // Page 1 of 10                           Displaying: 100                   Filtered: 100
                        else if ( oldestDT == null || oldestDT.Value.Ticks == 0 )
                        {
                            return $"{Resources.PAGE}: {PageCollectionVM.CurrentPage} {Resources.OF} {PageCollectionVM.TotalPages}    {Resources.DISPLAYING}: {Entries.Count}    {Resources.FILTERED}: {PageCollectionVM.FilteredCount}";
                        }

                        // Page 1 of 10               Date: 01/04/2021               Displaying: 100                   Filtered: 100
                        else if ( latestDT.Value.Ticks - oldestDT.Value.Ticks < TimeSpan.FromDays( 1 ).Ticks )
                            return $"{Resources.PAGE}: {PageCollectionVM.CurrentPage} {Resources.OF} {PageCollectionVM.TotalPages}    {Resources.DATE}: {latestDT.Value.ToShortDateString()}    {Resources.DISPLAYING}: {Entries.Count}    {Resources.FILTERED}: {PageCollectionVM.FilteredCount}";

                        // Page 1 of 10       Date Range: 01/04/2021 - 01/14/2021         Displaying: 100                   Filtered: 100
                        else
                            return $"{Resources.PAGE}: {PageCollectionVM.CurrentPage} {Resources.OF} {PageCollectionVM.TotalPages}    {Resources.DATE_RANGE}: {latestDT.Value.ToShortDateString()} - {oldestDT.Value.ToShortDateString()}    {Resources.DISPLAYING}: {Entries.Count}    {Resources.FILTERED}: {PageCollectionVM.FilteredCount}";

                    case LogViewerPageTypes.Entries:
                        // Range: 123456 - 123546              Displaying: 100          Total: 1000          Filtered: 100
                        return $"{Resources.RANGE}: {PageCollectionVM.PageLatestPosition} - {PageCollectionVM.PageOldestPosition}    {Resources.DISPLAYING}: {Entries.Count}    {Resources.TOTAL}: {PageCollectionVM.TotalEntryCount}    {Resources.FILTERED}: {PageCollectionVM.FilteredCount}";
                }

                // Any other page type yields null.
                return default;
            }
        }

        /// <summary>
        /// Processes the response from Repository and call updateList
        /// </summary>
        /// <param name="d"></param>
        protected void ProcessResults( BaseLogRepositoryReadResponse<M> d )
        {
            if ( d == null )
                return;

            switch ( d.State )
            {
                case LogReaderStates.READ_STATUS:
                    UpdateList( d );
                    break;

                // Only a completed read updates the page summary and may auto-advance. READ_STATUS
                // batches leave the wait flag set.
                case LogReaderStates.READ_COMPLETE:
                    UpdateList( d );
                    // This is cleared before UpdatePageDetail because that call can throw or start
                    // another page. The waiting flag must not stay set in either case.
                    IsWaitingForResult = false;
                    UpdatePageDetail( d );
                    break;

                // Items and positions from a failed read are still applied, so whatever arrived
                // before the error is shown.
                case LogReaderStates.ERROR:
                    UpdateList( d );
                    IsWaitingForResult = false;
                    if ( d.Exception != null )
                        Commands.DisplayException( d.Exception );
                    break;
            }
        }

        /// <summary>
        /// Adds items from Repository to the collection for display.
        /// </summary>
        /// <param name="d"></param>
        protected void UpdateList( BaseLogRepositoryReadResponse<M> d )
        {
            // Without Clear, each batch is appended to the entries already shown. The same flag is
            // passed to SetFocus.
            if ( d.Clear )
                Entries.Clear();

            if ( d.Items is not null )
            {
                List<VM> entryVMs = new();
                foreach ( var e in d.Items )
                {
                    entryVMs.Add( CreateViewModel( e ) );
                }

                // With duplicates hidden, HideDuplicates must add the entries itself. This method
                // then adds nothing to Entries.
                if ( IsHideDuplicatesEnabled )
                {
                    HideDuplicates( entryVMs );
                }
                else
                {
                    Entries.AddRange( entryVMs );
                }
            }

            PageCollectionVM.PageLatestPosition = d.LatestPosition;
            PageCollectionVM.PageOldestPosition = d.OldestPosition;
            PageCollectionVM.TotalEntryCount = d.TotalEntryCount;
            PageCollectionVM.CurrentPage = d.CurrentPage;
            PageCollectionVM.PageLatestDT = d.PageLatestDT;
            PageCollectionVM.PageOldestDT = d.PageOldestDT;
            // A response with a zero page count keeps the previous TotalPages.
            if ( d.TotalPages > 0 )
                PageCollectionVM.TotalPages = d.TotalPages;
            PageCollectionVM.FilteredCount = d.FilteredCount;

            // Notifications are raised only after every page value has been written, so bindings
            // never read a half-updated page.
            NotifyPropertyChanged( "PageDetail" );
            NotifyPropertyChanged( "EnableFirstPage" );
            NotifyPropertyChanged( "EnablePreviousPage" );
            NotifyPropertyChanged( "EnableNextPage" );
            NotifyPropertyChanged( "EnableLastPage" );

            SetFocus?.Invoke( selectPosition, d.Clear );
        }

        /// <summary>
        /// We have properties for first,previous,next,last - but since we have the ICommand support for RelayCommand binding to buttons
        /// We need the CanExectute logic, so no binding to PageCollectionVM for that.  Thus we have them here
        /// and all the detail view binds to these.
        /// </summary>
        public bool EnableFirstPage => PageCollectionVM.EnableFirstPage;

        public bool EnablePreviousPage => PageCollectionVM.EnablePreviousPage;

        public bool EnableNextPage => PageCollectionVM.EnableNextPage;

        public bool EnableLastPage => PageCollectionVM.EnableLastPage;

        /// <summary>
        /// Display Date Picker Popup
        /// </summary>
        public bool DisplayDatePopup
        {
            get
            {
                return displayDatePopup;
            }
            set
            {
                if ( displayDatePopup != value )
                {
                    displayDatePopup = value;
                    OnPropertyChanged( "DisplayDatePopup" );
                }
            }
        }

        /// <summary>
        /// Goto Date Popup Value
        /// </summary>
        public DateTime? GotoDateValue
        {
            get
            {
                return OptionsVM.Date;
            }
            set
            {
                // Only a changed date closes the popup and restarts from the first page. Picking
                // the same date again leaves the popup open.
                if ( OptionsVM.Date != value )
                {
                    OptionsVM.Date = value;

                    // Close the popup
                    DisplayDatePopup = false;

                    OnPropertyChanged( "GotoDateValue" );

                    // Begin processing 
                    FirstPage().FireAndForget();
                }
            }
        }

        /// <summary>
        /// Goto Date command from the popcal
        /// </summary>
        /// <param name="sender"></param>
        public void GotoDate( object sender )
        {
            try
            {
                // The command only toggles the popup. The jump itself happens in the GotoDateValue
                // setter.
                DisplayDatePopup = !DisplayDatePopup;
            }
            catch ( Exception ex )
            {
                Commands.DisplayException( ex );
            }
        }

        /// <summary>
        /// Update the Page Detail after we process the incomming request against the Repository
        /// </summary>
        /// <param name="d"></param>
        protected void UpdatePageDetail( BaseLogRepositoryReadResponse<M> d )
        {
            switch ( LogViewerPageType )
            {
                case LogViewerPageTypes.Days:
                    // Days paging skips forward only when the page is empty, the response asked to
                    // advance and pages remain after d.CurrentPage. For example, with page 3 of 10
                    // empty, it moves on; with page 10 of 10 empty, it doesn't.
                    if ( PageCollectionVM.CurrentPage <= d.CurrentPage && Entries.Count == 0 && d.AutoAdvance && d.TotalPages > d.CurrentPage )
                    {
                        Advance().FireAndForget();
                    }
                    else if ( PageCollectionVM.CurrentPage == PageCollectionVM.TotalPages && Entries.Count == 0 )
                    {
                        if ( IsFilterApplied )
                            throw new Exception( Resources.NO_ENTRIES_FOUND_FILTERED );
                        throw new Exception( Resources.NO_ENTRIES_FOUND );
                    }
                    break;

                case LogViewerPageTypes.Entries:
                    // Entries paging skips forward while the total count still lies beyond this
                    // page's latest position. For example, with a total of 1000 and latest 400, it
                    // advances; with latest 1000, it doesn't.
                    if ( PageCollectionVM.PageOldestPosition <= d.OldestPosition && Entries.Count == 0 && d.AutoAdvance && d.TotalEntryCount > d.LatestPosition )
                    {
                        Advance().FireAndForget();
                    }
                    else if ( PageCollectionVM.PageOldestPosition >= d.TotalEntryCount && Entries.Count == 0 )
                    {
                        if ( IsFilterApplied )
                            throw new Exception( Resources.NO_ENTRIES_FOUND_FILTERED );
                        throw new Exception( Resources.NO_ENTRIES_FOUND );
                    }
                    break;
            }
        }

        /// <summary>
        /// We have only one filter at a time 
        /// </summary>
        public ObservableCollection<TreeNodeViewModel> FilterVMs => new() { MainViewModel.Instance.FilterVMs };

        /// <summary>
        /// The displayed/selected filterModel via the FilterComboBox
        /// </summary>
        public UInt32? FilterId
        {
            get { return filterId; }
            set
            {
                // Null is ignored, so the filter is cleared by setting 0, as OnFilterClearCommand
                // does.
                if ( value != null && filterId != value.Value )
                {
                    filterId = value.Value;

                    // The position must be reset before the refresh starts, so that the refresh
                    // reads it.
                    IfOnEmptyLastPageMoveToFirstPage();

                    RefreshAsync().FireAndForget();
                }
            }
        }

        /// <summary>
        /// Reset the properties to the defaults.
        /// </summary>
        public void OnFilterClearCommand()
        {
            FilterId = 0;
        }

        /// <summary>
        /// Get the Filter from the UID selected in the FilterComboBox.
        /// </summary>
        public FilterModel Filter
        {
            get
            {
                // Id 0 means no filter and returns null without a lookup.
                return filterId > 0 ? MainViewModel.Instance.FilterVMs.GetObjectModel( filterId ) : null;
            }
        }

        /// <summary>
        /// Called by FilterEditorViewModel after OK is clicked.
        /// </summary>
        public void OnFilterUpdated()
        {
            RefreshAsync().FireAndForget();
        }        

        /// <summary>
        /// Display progress/status updates in the Verbose Window
        /// </summary>
        /// <param name="commandId"></param>
        /// <param name="level"></param>
        /// <param name="message"></param>
        /// <param name="progress"></param>
        protected void OnProgress( int commandId, XPlatformShared.Level level, String message, int progress )
        {
            // The entry is added through the main context rather than on the calling thread.
            MainViewModel.Instance.Context.Post( new SendOrPostCallback( delegate ( object x )
            {
                VerboseVM.Add( new ServerLogEntryViewModel( level, message ) );
            } ), null );
        }

        /// <summary>
        /// A scenario that can occur is that the current position lies beyond the total entry count, sending the user to an empty window.  In that case the position is reset so paging starts from the first page.
        /// </summary>
        private void IfOnEmptyLastPageMoveToFirstPage()
        {
            switch ( LogViewerPageType )
            {
                case LogViewerPageTypes.Days:
                    break;

                case LogViewerPageTypes.Entries:
                    // Only entry paging tracks a position against TotalEntryCount. Day paging
                    // keeps its page when the filter changes.
                    if ( PageCollectionVM.PageLatestPosition > PageCollectionVM.TotalEntryCount )
                    {
                        PageCollectionVM.PageLatestPosition = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// Determines if we proceed to the next page if there are no results on the CurrentPage
        /// </summary>
        protected async Task Advance()
        {
            // A closed document neither asks nor advances.
            if ( !IsOpen )
                return;

            // If AutoAdvance is still NULL then ask user if they wish to switch to next page
            if ( autoAdvance is null )
            {
                var question = ( IsFilterApplied ) ? Resources.LOG_VIEWER_AUTO_ADVANCE_FILTER : Resources.LOG_VIEWER_AUTO_ADVANCE;
                autoAdvance = ( Commands.AskQuestion( question ) );
            }

            // Honor the answer until it's toggled on/off by the user via the displayed toggle button
            if ( autoAdvance is not null && autoAdvance.Value )
                await NextPage();
        }
    }
}
