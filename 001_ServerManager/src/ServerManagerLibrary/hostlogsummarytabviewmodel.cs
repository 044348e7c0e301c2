using System;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    /// <summary>
    /// View Model: Host's Log Summary Tab
    /// </summary>
    public class HostLogSummaryTabViewModel : TabItemViewModel
    {
        /// <summary>
        /// Holds the selected range; DateRangeId reads and writes it through a byte cast.
        /// </summary>
        private DateRangeTypes dateRange;
        /// <summary>
        /// Created anew on each run and handed to all three reports, so a failure in one cancels
        /// the other two.
        /// </summary>
        private System.Threading.CancellationTokenSource eventLogReportsCts;
        private Task failedLogonsReportTask;
        private Task successLogonsReportTask;
        private Task topEventsReportTask;
        private HostModel hostModel;

        /// <summary>
        /// Offers only the fixed range types that DateRangeHelper exposes to the date range picker.
        /// </summary>
        public PolymorphicType<DateRangeTypes>[] AvailableDateRangeTypes => DateRangeHelper.AvailableFixedDateRangeTypes;

        /// <summary>
        /// Gets the failed logons report view model.
        /// </summary>
        /// <value>The failed logons report view model.</value>
        public TableReportContentViewModel FailedLogonsReportVM { get; private set; }

        /// <summary>
        /// Gets the success logons report view model.
        /// </summary>
        /// <value>The success logons report view model.</value>
        public TableReportContentViewModel SuccessLogonsReportVM { get; private set; }

        /// <summary>
        /// Gets the execute command.
        /// </summary>
        /// <value>The execute command.</value>
        public System.Windows.Input.ICommand ExecuteCommand => new AsyncCommand(ExecuteAsync);

        /// <summary>
        /// Cancels the running reports, or starts a new load when none is running.
        /// </summary>
        private Task ExecuteAsync()
        {
            if (IsWaitingForResult)
            {
                eventLogReportsCts?.Cancel();
                return Task.FromResult(0);
            }

            return InitializeAsync();
        }

        /// <summary>
        /// Gets the vector execute style.
        /// </summary>
        /// <value>The vector execute style.</value>
        public string VectorExecuteStyle => !IsWaitingForResult ? ("VectorRefreshStyle") : ("VectorCancelStyle");

        /// <summary>
        /// Gets the execute tooltip.
        /// </summary>
        /// <value>The execute tooltip.</value>
        public string ExecuteTooltip => !IsWaitingForResult ? Resources.EXECUTE_TOOLTIP : Resources.CANCEL_TOOLTIP;

        /// <summary>
        /// Gets or sets the top events summary vm.
        /// </summary>
        /// <value>The top events summary vm.</value>
        public EventLogTopEventsSummaryViewModel TopEventsSummaryVM { get; set; } = new EventLogTopEventsSummaryViewModel();

        /// <summary>
        /// Initializes a new instance of the <see cref="HostLogSummaryTabViewModel"/> class.
        /// </summary>
        /// <param name="hostModel">The host definition.</param>
        public HostLogSummaryTabViewModel(HostModel hostModel)
            : base(Resources.HOST_TAB_LOG_SUMMARY)
        {
            this.hostModel = hostModel;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HostLogSummaryTabViewModel" /> class.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="hostModel">The host definition.</param>
        public HostLogSummaryTabViewModel(string title, HostModel hostModel)
            : base(title)
        {
            this.hostModel = hostModel;
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public override void Dispose()
        {
            // Each report view model is disposed and then nulled, so a population task still
            // running finds null and skips its update.
            TopEventsSummaryVM?.Dispose();
            TopEventsSummaryVM = null;

            FailedLogonsReportVM?.Dispose();
            FailedLogonsReportVM = null;

            SuccessLogonsReportVM?.Dispose();
            SuccessLogonsReportVM = null;

            base.Dispose();
        }

        /// <summary>
        /// Starts loading the reports once initialization is complete.
        /// </summary>
        public override void InitializationComplete()
        {
            base.InitializationComplete();
            // Fire-and-forget: the first load runs without blocking initialization, and failures
            // surface only through FireAndForget.
            InitializeAsync().FireAndForget();
        }

        /// <summary>
        /// Initializes the event reports.
        /// </summary>
        private async Task InitializeAsync()
        {
            // Re-entry guard: a range change during a run is ignored rather than queued.
            if (IsWaitingForResult)
            {
                return;
            }

            try
            {
                // The style and tooltip depend on IsWaitingForResult, so both are raised whenever
                // it changes to swap refresh and cancel.
                IsWaitingForResult = true;
                NotifyPropertyChanged(nameof(VectorExecuteStyle));
                NotifyPropertyChanged(nameof(ExecuteTooltip));

                // A fresh source per run, because a source cancelled by an earlier failure would
                // cancel the new reports at once.
                eventLogReportsCts = new System.Threading.CancellationTokenSource();

                // All three reports start before any is awaited, so they run at the same time.
                failedLogonsReportTask = PopulateLocalFailedLogonReport();
                successLogonsReportTask = PopulateLocalSuccessLogonReport();
                topEventsReportTask = PopulateLocalSecurityEventLogSummary();

                // WhenAll waits for every task, then rethrows the first failure into the catch
                // below.
                await Task.WhenAll(failedLogonsReportTask, successLogonsReportTask, topEventsReportTask);
            }
            catch (Exception)
            {
                // Cancels the sibling reports still running, then rethrows so the caller sees the
                // error.
                eventLogReportsCts?.Cancel();
                throw;
            }
            finally
            {
                // Always cleared, so the button returns to refresh even after a failure or
                // cancellation.
                IsWaitingForResult = false;
                NotifyPropertyChanged(nameof(VectorExecuteStyle));
                NotifyPropertyChanged(nameof(ExecuteTooltip));
            }
        }

        /// <summary>
        /// Gets or sets the date range.
        /// </summary>
        /// <value>The date range.</value>
        public int DateRangeId
        {
            // The enum is read as a byte, so only the low byte of a stored value survives the
            // round trip.
            get => (byte)dateRange;
            set
            {
                // Zero is mapped to range 18, so a cleared selection falls back to that range
                // instead of zero.
                if (value == 0)
                {
                    value = 18;
                }

                // Only a real change raises the notification and reloads; setting the same value
                // again does nothing.
                if ((byte)dateRange != value)
                {
                    dateRange = (DateRangeTypes)(byte)value;
                    OnPropertyChanged(nameof(DateRangeId));
                    // Before initialization the value is only stored; InitializationComplete does
                    // the first load.
                    if (Initialized)
                    {
                        InitializeAsync().FireAndForget();
                    }
                }
            }
        }

        /// <summary>
        /// Populates the local security event log summary.
        /// </summary>
        private async Task PopulateLocalSecurityEventLogSummary()
        {
            try
            {
                // Null after Dispose; a run that starts late then does nothing.
                if (TopEventsSummaryVM == null)
                {
                    return;
                }

                // The throw faults this task, and InitializeAsync then cancels the other two
                // reports.
                if (TopEventsSummaryVM.IsWaitingForResult)
                {
                    throw new Exception(Resources.ALREADY_RUNNING);
                }

                TopEventsSummaryVM.IsWaitingForResult = true;

                // Queries the host's Security event log in the Windows event logs, keyed by host
                // name.
                var model = new LogRepositoryLogViewModel(new LogRepositoryLogModel(0, LogTypes.WindowsEventLogs, hostModel.Name, I18NResources.EVENT_LOG_SECURITY));
                // Shares the run's cancellation source, so a failed sibling report can stop this
                // query.
                var results = await MainViewModel.Instance.GetEventLogTopEventsSummary(model.Model, dateRange, eventLogReportsCts);

                // Checked again because Dispose may have nulled the view model during the await.
                if (TopEventsSummaryVM != null)
                {
                    TopEventsSummaryVM.Model = results;
                }
            }
            finally
            {
                // Checked before clearing the flag, for the same reason as the check above.
                if (TopEventsSummaryVM != null)
                {
                    TopEventsSummaryVM.IsWaitingForResult = false;
                }
            }
        }

        /// <summary>
        /// Populates the local failed logon report.
        /// </summary>
        private async Task PopulateLocalFailedLogonReport()
        {
            var logRepositoryLogModel = new LogRepositoryLogModel(0, LogTypes.WindowsEventLogs, hostModel.Name, I18NResources.EVENT_LOG_SECURITY);

            var reportModel = new ReportModel(ReportTypes.Security);
            var model = (FailedLogonsReportModel)reportModel.TypeModel;
            model.DateCriteriaModel.Value = dateRange;
            // These logon flags are all turned off and Summary is turned on, so the report shows a
            // summary.
            model.Logon4625 = false;
            model.Logon4768 = false;
            model.Logon4771 = false;
            model.Logon4776 = false;
            model.Summary = true;
            // This sets the date range a second time with the same value; the effect is the same
            // as one assignment.
            model.DateCriteriaModel.Value = dateRange;
            // Limits the report to this host's Security log only.
            model.ExplicitModels.Add(logRepositoryLogModel, true);

            var reportViewModel = new ReportViewModel(null, reportModel, false);

            // Disposes the previous run's report before a new one replaces it.
            FailedLogonsReportVM?.Dispose();

            // Carries the run's cancellation source, so cancelling the run also stops this
            // refresh.
            FailedLogonsReportVM = new TableReportContentViewModel(reportViewModel, false)
            {
                CancellationTokenSource = eventLogReportsCts,
                IsHideDuplicatesSupported = false,
                IsMessagePreviewSupported = false,
                IsMessagePreviewEnabled = false,
                DisplayGroupBy = false
            };
            // The property is replaced rather than mutated, so bindings must be told to pick up
            // the new instance.
            NotifyPropertyChanged(nameof(FailedLogonsReportVM));
            // Raised after construction so the view reads the DisplayGroupBy value set in the
            // initializer.
            FailedLogonsReportVM.NotifyPropertyChanged(nameof(TableReportContentViewModel.DisplayGroupBy));

            await FailedLogonsReportVM.RefreshAsync();
        }

        /// <summary>
        /// Populates the local success logon report.
        /// </summary>
        private async Task PopulateLocalSuccessLogonReport()
        {
            var logRepositoryLogModel = new LogRepositoryLogModel(0, LogTypes.WindowsEventLogs, hostModel.Name, I18NResources.EVENT_LOG_SECURITY);

            var reportModel = new ReportModel(ReportTypes.Successes);
            var model = (SuccessLogonsReportModel)reportModel.TypeModel;
            model.DateCriteriaModel.Value = dateRange;
            // These logon flags are all turned off and Summary is turned on, matching the failed
            // logon report.
            model.Logon4624 = false;
            model.Logon4768 = false;
            model.Logon4634 = false;
            model.Logon4647 = false;
            model.Summary = true;
            model.DateCriteriaModel.Value = dateRange;
            model.ExplicitModels.Add(logRepositoryLogModel, true);

            var reportViewModel = new ReportViewModel(null, reportModel, false);

            // Disposes the previous run's report before a new one replaces it.
            SuccessLogonsReportVM?.Dispose();

            // Shares the same cancellation source as the sibling reports of this run.
            SuccessLogonsReportVM = new TableReportContentViewModel(reportViewModel, false)
            {
                CancellationTokenSource = eventLogReportsCts,
                IsHideDuplicatesSupported = false,
                IsMessagePreviewSupported = false,
                IsMessagePreviewEnabled = false,
                DisplayGroupBy = false
            };
            // The property is replaced rather than mutated, so bindings must be told to pick up
            // the new instance.
            NotifyPropertyChanged(nameof(SuccessLogonsReportVM));
            SuccessLogonsReportVM.NotifyPropertyChanged(nameof(TableReportContentViewModel.DisplayGroupBy));

            await SuccessLogonsReportVM.RefreshAsync();
        }
    }
}
