/*
 * Shows entries of a local event log file read through an IEvtReader, one page per block of days.
 * The constructor copies the anchor date, the days per page and an optional filter id from the
 * options, and it turns off download, explore and edit. ReadLogEntries runs on a background task.
 * It turns the page number into a day window, keeps entries by level and by an optional filter,
 * and derives the page count from the reader's oldest entry.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;


namespace ServerManagerLibrary
{
    public class LocalEventLogEntryDayCollectionDetailViewModel : BaseEventLogEntryCollectionDocViewModel
    {
        IEvtReader reader;

        public LocalEventLogEntryDayCollectionDetailViewModel(IEvtReader reader, EventLogViewerOptionsViewModel optionsVM)
            : base(optionsVM)
        {
            this.reader = reader;

            if (optionsVM.FilterId.HasValue)
            {
                // Without a filter id in the options, filterId keeps the value the base class
                // holds.
                filterId = optionsVM.FilterId.Value;
            }

            PageCollectionVM.PageLatestDT = optionsVM.Date;
            PageCollectionVM.PageSize = optionsVM.DaysPerPage;

            Title = reader.FileInfo.Name;

            IsDownloadEnabled = false;
            IsExploreable     = false;
            IsEditable        = false;
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            FirstPage().FireAndForget();
        }

        ~LocalEventLogEntryDayCollectionDetailViewModel()
        {
        }

        /// <summary>
        /// The reader is released before the base class cleans up.
        /// </summary>
        public override void Dispose()
        {
            reader.Dispose();
            base.Dispose();
        }

        public string DetailTitle
        {
            get { return reader.FileInfo.FullName; }
        }

        public string DetailSubTitle
        {
            get { return null; }
        }
        
        protected override Task<EventLogRepositoryReadResponse> ReadLogEntries(EventLogReaderParams d)
        { 
            return Task.Run(() =>
            {
                try
                {
                    IFilterService<CBEventLogEntry> filterService = null;

                    if (d.FilterModel != null)
                    {
                        filterService = FilterFactory.CreateEventLogService(d.FilterModel);
                    }

                    // Page 1 ends on the last tick of the anchor day, or of today when there is no
                    // anchor. For example, with XPerPage 3 it starts at midnight two days earlier
                    // and covers three whole days.
                    DateTime d0 = PageCollectionVM.PageLatestDT ?? DateTime.Now;
                    d0 = new DateTime(d0.Year, d0.Month, d0.Day, 0, 0, 0);
                    long endTicks = d0.Ticks + TimeSpan.TicksPerDay - 1;

                    long beginTicks = endTicks + 1 - d.XPerPage * TimeSpan.TicksPerDay;
                    int notApplicableCount = 0;

                    // Each page past the first moves both ends back XPerPage days, so with
                    // XPerPage 3, page 2 covers the three days before page 1.
                    for (int counter = 1; counter < d.MoveToPage; counter++)
                    {
                        beginTicks -= d.XPerPage * TimeSpan.TicksPerDay;
                        endTicks -= d.XPerPage * TimeSpan.TicksPerDay;
                    }

                    DateTime endDT = new DateTime(endTicks);
                    DateTime beginDT = new DateTime(beginTicks);
                    List<CBEventLogEntry> entries = new List<CBEventLogEntry>();

                    int totalEntryCount = 0;

                    reader.Open(beginDT, endDT);

                    CBEventLogEntry entry = reader.GetNext();

                    // totalEntryCount counts every entry in the window. notApplicableCount counts
                    // only entries that pass the level checks but fail the filter, so entries of
                    // hidden levels are in neither the list nor that count.
                    while (entry != null)
                    {
                        totalEntryCount++;

                        if ((d.ShowCritical && entry.Level == EvriVio.EventLogEntryType.Error) ||
                            (d.ShowWarning && entry.Level == EvriVio.EventLogEntryType.Warning) ||
                            (d.ShowFailureAudit && entry.Level == EvriVio.EventLogEntryType.FailureAudit) ||
                            (d.ShowSuccessAudit && entry.Level == EvriVio.EventLogEntryType.SuccessAudit) ||
                            (d.ShowInfo && entry.Level == EvriVio.EventLogEntryType.Information))
                        {
                            if (filterService == null)
                            {
                                entries.Add(entry);
                            }
                            else if (filterService.IsMatch(entry))
                            {
                                entries.Add(entry);
                            }
                            else
                            {
                                notApplicableCount++;
                            }
                        }

                        entry = reader.GetNext();
                    }

                    PageCollectionVM.TotalPages = 1;

                    DateTime oldestDT = reader.GetOldestDateTime();

                    // A zero-tick oldest date is treated as no known history, giving one page.
                    if (oldestDT.Ticks == 0)
                    {
                        PageCollectionVM.TotalPages = 1;
                    }
                    else
                    {
                        DateTime d1 = DateTime.Now;
                        d1 = new DateTime(d1.Year, d1.Month, d1.Day, 0, 0, 0);
                        long todayEnd = d1.Ticks + TimeSpan.TicksPerDay - 1;
                        TimeSpan ts = new TimeSpan(todayEnd - oldestDT.Ticks);
                        // Takes the whole days from the oldest entry to the end of today, adds
                        // one, divides by XPerPage and rounds up. For example, 7 whole days gives
                        // 8, which with XPerPage 3 is 2 remainder 2, so 3 pages.
                        PageCollectionVM.TotalPages = Math.DivRem(ts.Days + 1, d.XPerPage, out int remainder) + (remainder == 0 ? 0 : 1);
                        // The count never falls below the requested page, so the current page
                        // stays in range.
                        PageCollectionVM.TotalPages = Math.Max(d.MoveToPage, PageCollectionVM.TotalPages);
                    }

                    // The window is passed end first, then begin; the empty flag is set when no
                    // entry survived the checks.
                    return new EventLogRepositoryReadResponse(
                        LogReaderStates.AT_END,
                        endDT, beginDT,
                        d.MoveToPage,
                        PageCollectionVM.TotalPages,
                        entries.Count == 0,
                        d.AutoAdvance,
                        totalEntryCount,
                        notApplicableCount,
                        entries);
                }
                catch (Exception)
                {
                    // Any failure while reading yields a null response instead of a faulted task.
                    return null;
                }
            });
        }

        /// <summary>
        /// Downloads are turned off for local files through IsDownloadEnabled, and calling this
        /// throws.
        /// </summary>
        public void Download()
        {
            throw new NotSupportedException();
        }
    }
}
