/*
 * Streams syslog entries live for one host, or for a host model built from the all-hosts resource
 * when none is given. The constructor builds the host view model, title and filter selector, then
 * starts Subscribe without awaiting it. Subscribe fetches the syslog server model once, subscribes
 * with OnEventTriggered as the callback and pushes the current filter. CreateInstance attaches
 * that server model to each incoming entry, and toggling any of the three severity flags resends
 * the filter for the same subscription id.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Log;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public class RealTimeSyslogDocViewModel : BaseRealTimeLogDocViewModel<SyslogEntryViewModel, SyslogEntry>
    {
        /// <summary>
        /// Empty when the host view model's Id is 0, otherwise the host model's name; passed as the
        /// host argument when subscribing.
        /// </summary>
        private readonly string hostName;
        /// <summary>
        /// Null until Subscribe fetches it; CreateInstance copies it onto every entry it wraps.
        /// </summary>
        private SyslogServerModel syslogServerModel;

        public HostViewModel VM { get; private set; }

        /// <summary>
        /// Severity flags sent with every SetFilter call; all three start true.
        /// </summary>
        bool showInfo = true;
        bool showNotice = true;
        bool showError = true;

        public RealTimeSyslogDocViewModel(HostModel hostModel = null)
        {
            if (hostModel == null)
            {
                hostModel = new HostModel(Resources.ALL_HOSTS);
            }
            VM = new HostViewModel(null, hostModel);
            hostName = VM.Id == 0 ? string.Empty : VM.Model.Name;
            Title = VM.Model.ShortDisplay + " | " + Resources.SYSLOG + " | " + Resources.RT_LOG_VIEWER;

            SelectFilterVM = new SelectFilterViewModel(this, LogTypes.SysLog);

            // Not awaited, so the constructor returns before the subscription exists;
            // subscriptionComplete records when Subscribe has finished.
            Subscribe().FireAndForget();
        }

        ~RealTimeSyslogDocViewModel()
        {
        }

        protected override async Task UnsubscribeAsync(uint subscriptionId)
        {
            await MainViewModel.Instance.UnsubscribeFromSyslogServerOid(subscriptionId);
        }

        public override uint Id
        {
            get
            {
                // Adds the host's Id to the syslog viewer base id so each host gets its own view
                // id, e.g. host Id 3 gives SYSLOG_VIEWER + 3; the setter discards assignments.
                return ViewIds.SYSLOG_VIEWER + VM.Id;
            }
            set { }
        }

        public string DetailTitle => Resources.SYSLOG_VIEWER;

        public string DetailSubTitle => Resources.HOST + ": " + VM.Model.LongDisplay + "  " + Resources.LOG + ": " + Resources.SYSLOG;

        public bool ShowInfo
        {
            get
            {
                return showInfo;
            }
            set
            {
                // Only an actual change resends the filter, so setting the same value causes no
                // server call.
                if (showInfo != value)
                {
                    showInfo = value;
                    SetFilter().FireAndForget();
                }
            }
        }

        public bool ShowNotice
        {
            get
            {
                return showNotice;
            }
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
            get
            {
                return showError;
            }
            set
            {
                if (showError != value)
                {
                    showError = value;
                    SetFilter().FireAndForget();
                }
            }
        }

        protected override IFilterService<SyslogEntry> CreateFilterModel()
        {
            return FilterFactory.CreateSyslogService(findText, matchCase, useRegEx);
        }

        /// <summary>
        /// Looks up the selected filter model by filterId and sends it with the three flags for the
        /// current subscriptionId; errors go to Commands.DisplayException instead of being thrown,
        /// which keeps them visible to the fire-and-forget setters.
        /// </summary>
        protected override async Task SetFilter()
        {
            try
            {
                FilterModel filterModel = MainViewModel.Instance.FilterVMs.GetObjectModel(filterId);
                await MainViewModel.Instance.SetSyslogFilter(subscriptionId, showInfo, showNotice, showError, filterModel);
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        protected override SyslogEntryViewModel CreateInstance(IBaseLogEntryCollectionDetailViewModel parentVM, SyslogEntry model)
        {
            // Stamps the server model onto the entry before wrapping it.
            model.SyslogServerModel = syslogServerModel;
            return new SyslogEntryViewModel(parentVM, model);
        }

        protected async override Task Subscribe()
        {
            try
            {
                // Each step is skipped once done, so a repeated call reuses the server model and
                // the existing subscription.
                if (syslogServerModel == null)
                {
                    syslogServerModel = await MainViewModel.Instance.GetSyslogServerModel();
                }

                if (subscriptionId == 0)
                {
                    subscriptionId = await MainViewModel.Instance.SubscribeToSyslogServerOid(hostName, OnEventTriggered);
                    // The filter is sent only after a subscription id exists, because SetFilter
                    // targets that id.
                    await SetFilter();
                }
            }
            finally
            {
                // Set in finally so it is marked even when fetching or subscribing throws; the
                // exception still propagates to the caller.
                subscriptionComplete = true;
            }
        }
    }
}
