/*
 * Shows SNMP traps as they arrive, for one host or for all hosts when no host is given, as a live
 * log document. The constructor builds the host view model, the title and the filter selector,
 * then starts Subscribe without waiting for it. Subscribe loads the trap server model, registers
 * OnEventTriggered and applies the current filter. CreateInstance wraps each incoming entry and
 * attaches the trap server model loaded during subscription.
 */
using System.Threading.Tasks;

using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public class RealTimeSnmpTrapServerDocViewModel : BaseRealTimeLogDocViewModel<SnmpTrapEntryViewModel, SnmpTrapEntry>
    {
        public HostViewModel VM { get; private set; }
        public override uint Id
        {
            get
            {
                // Adding the host id to the viewer base keeps document ids apart per host and from
                // other viewers; host 5 gives 0x03000005. Assigned values are ignored.
                return ViewIds.SNMP_TRAP_VIEWER + VM.Id;
            }
            set
            {
            }
        }
        private readonly string hostName;
        public string DetailTitle
        {
            get
            {
                return Resources.SNMP_TRAP_VIEWER;
            }
        }
        public string DetailSubTitle
        {
            get
            {
                return Resources.HOST + ": " + VM.Model.LongDisplay;
            }
        }
        public RealTimeSnmpTrapServerDocViewModel(HostModel hostModel = null)
        {
            if (hostModel == null)
            {
                hostModel = new HostModel(Resources.ALL_HOSTS);
            }
            VM = new HostViewModel(null, hostModel, false);
            // With host id 0 the subscription is made with an empty host name.
            hostName = VM.Id == 0 ? string.Empty : VM.Model.Name;
            Title = VM.Model.ShortDisplay + " | " + Resources.SNMP_TRAP_VIEWER;
            SelectFilterVM = new SelectFilterViewModel(this, LogTypes.ENTRY);
            ToolViewModels.Clear();
            IsMessagePreviewSupported = false;
            IsMessagePreviewEnabled = false;
            System.Threading.Tasks.TaskExtensions.FireAndForget(Subscribe());
        }
        private SnmpTrapServerModel snmpTrapServerModel = null;
        protected override async Task UnsubscribeAsync(uint subscriptionId)
        {
            await MainViewModel.Instance.UnsubscribeFromSnmpTrapServerOid(subscriptionId);
        }
        protected override async Task SetFilter()
        {
            try
            {
                FilterModel filterModel = MainViewModel.Instance.FilterVMs.GetObjectModel(filterId);
                await MainViewModel.Instance.SetSnmpTrapFilter(subscriptionId, filterModel);
            }
            catch (System.Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }
        protected override SnmpTrapEntryViewModel CreateInstance(IBaseLogEntryCollectionDetailViewModel parentVM, SnmpTrapEntry model)
        {
            // Each entry gets the trap server model fetched in Subscribe.
            model.SnmpTrapServerModel = snmpTrapServerModel;
            return new SnmpTrapEntryViewModel(parentVM, model);
        }
        protected override async Task Subscribe()
        {
            try
            {
                // The server model and the subscription are each set up only once, so a repeated
                // call does nothing new.
                if (snmpTrapServerModel == null)
                {
                    snmpTrapServerModel = await MainViewModel.Instance.GetSnmpTrapServerModel();
                }
                if (subscriptionId == 0)
                {
                    subscriptionId = await MainViewModel.Instance.SubscribeToSnmpTrapServerOid(hostName, OnEventTriggered);
                    await SetFilter();
                }
            }
            finally
            {
                // The flag is set even when a step throws, so it means the attempt ended, not that
                // it succeeded.
                subscriptionComplete = true;
            }
        }
    }
}
