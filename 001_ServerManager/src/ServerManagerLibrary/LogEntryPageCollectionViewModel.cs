/*
 * Holds a log table's paging state in a PageCollectionModel and exposes it through pass-through
 * properties, plus Enable flags for the first, previous, next and last buttons. The table document
 * view models read this state to build each request. In Entries mode, PageLatestPosition is the
 * current page's first position and PageOldestPosition its last, counting from 1. Days mode uses
 * CurrentPage and TotalPages instead. The setters write straight to the model and raise no change
 * notifications.
 */
using Newtonsoft.Json;
using XPlatformUILib;
using System;
using XPlatformServiceLibrary;

namespace ServerManagerLibrary
{
    public class LogEntryPageCollectionViewModel : BaseViewModel
    {
        public LogEntryPageCollectionViewModel(LogViewerPageTypes pageType)
        {
            // Model is already built by its initializer, with CurrentPage and TotalPages at 1,
            // before this body runs.
            Model.PageType = pageType;

            // A Days page holds one day and an Entries page holds 1000 entries; any other page
            // type keeps the model's own PageSize.
            switch (pageType)
            {
                case LogViewerPageTypes.Days:
                    Model.PageSize = 1;
                    break;

                case LogViewerPageTypes.Entries:
                    Model.PageSize = 1000;
                    break;
            }

            // Starting with the current time gives Days mode a non-null, non-zero latest date,
            // which the documents' NextPage and LastPage require before they move.
            Model.PageLatestDT = DateTime.Now;
        }

        public PageCollectionModel Model { get; } = new PageCollectionModel
        {
            CurrentPage = 1,
            TotalPages = 1
        };

        public string Name
        {
            get
            {
                return Model.Name;
            }
            set
            {
                Model.Name = value;
            }
        }

        public Int32 PageSize
        {
            get
            {
                return Model.PageSize;
            }
            set
            {
                Model.PageSize = value;
            }
        }

        public Int32 PageLatestPosition
        {
            get
            {
                return Model.PageLatestPosition;
            }
            set
            {
                Model.PageLatestPosition = value;
            }
        }

        public Int32 PageOldestPosition
        {
            get
            {
                return Model.PageOldestPosition;
            }
            set
            {
                Model.PageOldestPosition = value;
            }
        }

        public DateTime? PageLatestDT
        {
            get
            {
                return Model.PageLatestDT;
            }
            set
            {
                Model.PageLatestDT = value;
            }
        }

        public DateTime? PageOldestDT
        {
            get
            {
                return Model.PageOldestDT;
            }
            set
            {
                Model.PageOldestDT = value;
            }
        }

        public LogViewerPageTypes PageType
        {
            get
            {
                return Model.PageType;
            }
            set
            {
                Model.PageType = value;
            }
        }

        public Int32 CurrentPage
        {
            get
            {
                return Model.CurrentPage;
            }
            set
            {
                Model.CurrentPage = value;
            }
        }

        public Int32 TotalPages
        {
            get
            {
                return Model.TotalPages;
            }
            set
            {
                Model.TotalPages = value;
            }
        }

        public Int32 FilteredCount
        {
            get
            {
                return Model.FilteredCount;
            }
            set
            {
                Model.FilteredCount = value;
            }
        }

        public Int32 TotalEntryCount
        {
            get
            {
                return Model.TotalEntryCount;
            }
            set
            {
                Model.TotalEntryCount = value;
            }
        }

        public bool EnableFirstPage
        {
            get
            {
                // First and previous are enabled together: past page 1 in Days mode, or past
                // position 1 in Entries mode.
                switch (PageType)
                {
                    case LogViewerPageTypes.Days: return CurrentPage > 1;
                    case LogViewerPageTypes.Entries: return PageLatestPosition > 1;
                    // Any other page type disables all four buttons.
                    default: return false;
                }
            }
        }

        public bool EnablePreviousPage
        {
            get
            {
                switch (PageType)
                {
                    case LogViewerPageTypes.Days: return CurrentPage > 1;
                    case LogViewerPageTypes.Entries: return PageLatestPosition > 1;
                    default: return false;
                }
            }
        }

        public bool EnableNextPage
        {
            get
            {
                // Next and last use the page's highest position. With PageOldestPosition 1000 and
                // TotalEntryCount 2500 both are enabled, and at 2500 both are off; Days mode
                // compares CurrentPage with TotalPages.
                switch (PageType)
                {
                    case LogViewerPageTypes.Days: return CurrentPage < TotalPages;
                    case LogViewerPageTypes.Entries: return PageOldestPosition < TotalEntryCount;
                    default: return false;
                }
            }
        }

        public bool EnableLastPage
        {
            get
            {
                switch (PageType)
                {
                    case LogViewerPageTypes.Days: return CurrentPage < TotalPages;
                    case LogViewerPageTypes.Entries: return PageOldestPosition < TotalEntryCount;
                    default: return false;
                }
            }
        }
    }
}
