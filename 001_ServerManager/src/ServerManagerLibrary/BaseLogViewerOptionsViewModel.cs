/*
 * Holds the options of a log viewer: the paging mode and page sizes, the auto-advance flags, a
 * date and the filter selector. The setters keep IsDaysPerPage and IsEntriesPerPage opposite to
 * each other, and PageType is derived from the days flag alone. Each setter raises a change
 * notification only when its value actually changes.
 */
using System;

namespace ServerManagerLibrary
{
    public abstract class BaseLogViewerOptionsViewModel : BaseViewModel, IFilterViewModel
    {
        public bool IsPagingOptionEnabled { get; set; }

        #region IFilterViewModel

        public uint? FilterId { get; set; }
        public SelectFilterViewModel SelectFilterVM { get; set; }

        /// <summary>
        /// Empty here, so a filter update triggers no action in this class.
        /// </summary>
        public void OnFilterUpdated()
        {
        }

        #endregion

        #region Constructors

        protected BaseLogViewerOptionsViewModel()
        {
        }

        #endregion

        /// <summary>
        /// The filter selector is disposed before the base class.
        /// </summary>
        public override void Dispose()
        {
            SelectFilterVM?.Dispose();

            base.Dispose();
        }

        #region Properties

        /// <summary>
        /// Both flags start false, so a new instance reports Entries until IsDaysPerPage is set to
        /// true.
        /// </summary>
        public LogViewerPageTypes PageType => isDaysPerPage ? LogViewerPageTypes.Days : LogViewerPageTypes.Entries;

        private bool isDaysPerPage;
        public bool IsDaysPerPage
        {
            get
            {
                return this.isDaysPerPage;
            }
            set
            {
                if (this.isDaysPerPage != value)
                {
                    this.isDaysPerPage = value;
                    OnPropertyChanged("IsDaysPerPage");

                    // Turning days mode off switches IsEntriesPerPage on, and turning it on while
                    // entries mode is on switches that off. The inner setter then finds the flags
                    // already differ and stops, so the mutual calls end after one step.
                    if (this.IsEntriesPerPage == value)
                    {
                        this.IsEntriesPerPage = !this.IsEntriesPerPage;
                    }
                    // Entering days mode with DaysPerPage at zero or below raises it to 1.
                    if (this.isDaysPerPage && this.daysPerPage <= 0)
                    {
                        this.DaysPerPage = 1;
                    }
                }
            }
        }

        private bool isEntriesPerPage;
        public bool IsEntriesPerPage
        {
            get
            {
                return this.isEntriesPerPage;
            }
            set
            {
                if (this.isEntriesPerPage != value)
                {
                    this.isEntriesPerPage = value;
                    OnPropertyChanged("IsEntriesPerPage");

                    // Does the same pairing from the other side. Example: with days on and entries
                    // off, setting entries to true turns days off.
                    if (this.IsDaysPerPage == value)
                    {
                        this.IsDaysPerPage = !this.IsDaysPerPage;
                    }
                }
            }
        }

        private int daysPerPage;
        /// <summary>
        /// Has no range check of its own; only the IsDaysPerPage setter raises values at or below
        /// zero to 1.
        /// </summary>
        public int DaysPerPage
        {
            get { return this.daysPerPage; }
            set
            {
                if (this.daysPerPage != value)
                {
                    this.daysPerPage = value;
                    OnPropertyChanged("DaysPerPage");
                }
            }
        }

        private int entriesPerPage;
        /// <summary>
        /// Has no range check; any value, including zero or a negative number, is stored as given.
        /// </summary>
        public int EntriesPerPage
        {
            get { return this.entriesPerPage; }
            set
            {
                if (this.entriesPerPage != value)
                {
                    this.entriesPerPage = value;
                    OnPropertyChanged("EntriesPerPage");
                }
            }
        }

        private bool autoAdvance;
        /// <summary>
        /// Gets or sets whether to continue to the next entry after the previous entry
        /// </summary>
        public bool AutoAdvance
        {
            get { return this.autoAdvance; }
            set
            {
                if (this.autoAdvance != value)
                {
                    this.autoAdvance = value;
                    OnPropertyChanged("AutoAdvance");
                }
            }
        }

        private bool autoAdvanceKeyboard;
        /// <summary>
        /// Gets or sets whether to continue to the next entry after the previous entry when alt and left/right arrow keys are pressed
        /// </summary>
        public bool AutoAdvanceKeyboard
        {
            get { return this.autoAdvanceKeyboard; }
            set
            {
                if (this.autoAdvanceKeyboard != value)
                {
                    this.autoAdvanceKeyboard = value;
                    OnPropertyChanged("AutoAdvanceKeyboard");
                }
            }
        }

        /// <summary>
        /// Set to the time the instance is created.
        /// </summary>
        public DateTime? Date { get; set; } = DateTime.Now;

        /// <summary>
        /// These arrays are shared by all instances and read once from
        /// LogViewerPageTypeAvailableValues.
        /// </summary>
        public static int[] AvailableDaysPerPage { get; } = LogViewerPageTypeAvailableValues.DaysPerPage;
        public static int[] AvailableEntriesPerPage { get; } = LogViewerPageTypeAvailableValues.EntriesPerPage;

        #endregion
    }
}
