/*
 * Shows live event log entries for one host log by subscribing through MainViewModel with
 * OnEventTriggered as the callback. The constructor sets the title and the filter selector, then
 * starts the subscription without awaiting it. Five level flags, all on at first, each resend the
 * full filter to the subscription when one changes.
 */
using System.Threading.Tasks;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public class RealTimeEventLogDocViewModel : BaseRealTimeLogDocViewModel<EventLogEntryViewModel, CBEventLogEntry>
    {
        public LogRepositoryLogViewModel VM { get; private set; }

        private bool showInfo = true;

        private bool showNotice = true;

        private bool showError = true;
    
        private bool showSuccesAudit = true;

        private bool showFailureAudit = true;

        public RealTimeEventLogDocViewModel(LogRepositoryLogViewModel vm)
        {
            VM = vm;

            Title = VM.HostModel.ShortDisplay + " | " + vm.Text + " | " + Resources.RT_LOG_VIEWER;

            SelectFilterVM = new SelectFilterViewModel(this, LogTypes.EventLog);

            DisplaySpinner = true;

            IsWaitingForResult = true;

            Subscribe().FireAndForget();
        }

        protected override async Task UnsubscribeAsync(uint subscriptionId)
        {
            await MainViewModel.Instance.UnsubscribeFromEventLogWatcherOid(subscriptionId);
        }
    
        public override uint Id
        {
            // Offsets VM's id by the event log viewer base id; the setter discards values, so Id
            // always follows VM.
            get { return ViewIds.EVENTLOG_VIEWER + VM.Id; }
            set { }
        }

        public string DetailTitle
        {
            get { return Resources.EVENTLOG_VIEWER; }
        }

        public string DetailSubTitle
        {
            get { return VM.DetailTitle; }
        }
           
        public bool ShowInfo
        {
            get { return showInfo; }
            // Each setter acts only on a real change and sends the whole filter without awaiting
            // it.
            set
            {
                if (showInfo != value)
                {
                    showInfo = value;
                    SetFilter().FireAndForget();
                }
            }
        }

        public bool ShowNotice
        {
            get { return showNotice; }
            set
            {
                if (showNotice != value)
                {
                    showNotice = value;
                    SetFilter().FireAndForget();
                }
            }
        }

        public bool ShowError
        {
            get { return showError; }
            set
            {
                if (showError != value)
                {
                    showError = value;
                    SetFilter().FireAndForget();
                }
            }
        }

        public bool ShowSuccessAudit
        {
            get { return showSuccesAudit; }
            set
            {
                if (showSuccesAudit != value)
                {
                    showSuccesAudit = value;
                    SetFilter().FireAndForget();
                }
            }
        }

        public bool ShowFailureAudit
        {
            get { return showFailureAudit; }
            set
            {
                if (showFailureAudit != value)
                {
                    showFailureAudit = value;
                    SetFilter().FireAndForget();
                }
            }
        }

        protected override IFilterService<CBEventLogEntry> CreateFilterModel()
        {
            // Builds the find-text filter from the base's find text, case and regex settings.
            return FilterFactory.CreateEventLogService(findText, matchCase, useRegEx);
        }

        protected override async Task SetFilter()
        {
            // The pattern test is false when no IHostViewModel ancestor is found, and then nothing
            // is sent.
            if (VM.FindAncestor(typeof(IHostViewModel)) is IHostViewModel)
            {
                // Looks up the selected saved filter by filterId and sends it together with all
                // five level flags.
                FilterModel model = MainViewModel.Instance.FilterVMs.GetObjectModel(filterId);

                await MainViewModel.Instance.SetEventLogFilter(subscriptionId, showInfo, showNotice, showError, showSuccesAudit, showFailureAudit, model);
            }
        }

        protected override EventLogEntryViewModel CreateInstance(IBaseLogEntryCollectionDetailViewModel parentVM, CBEventLogEntry model)
        {
            // Overwrites the entry's log field so each wrapped entry carries the watched log's
            // name.
            model.log = VM.Model.Log;

            return new EventLogEntryViewModel(parentVM, model);
        }

        protected override async Task Subscribe()
        {
            try
            {
                // Subscribes only once: a nonzero subscriptionId means a subscription already
                // exists.
                if (subscriptionId == 0)
                {
                    subscriptionId = await MainViewModel.Instance.SubscribeToEventLogWatcherOid(VM.Model.Host, VM.Model.Log, OnEventTriggered);

                    // The filter needs the new subscriptionId, so it is applied only after
                    // subscribing.
                    await SetFilter();

                    IsWaitingForResult = false;
                }
            }
            finally
            {
                // Set even when subscribing throws, so the flag marks that the attempt ended, not
                // that it succeeded.
                subscriptionComplete = true;
            }
        }
    }
}
