/*
 * Shows the monitors currently running as rows of a data table and keeps that table in step with
 * server events. ConnectAsync subscribes to monitor executable events, loads the current list of
 * running monitors and adds one row per entry. Later events arrive on the UI thread through
 * OnEventTriggeredUIThread, which routes added and deleted notifications to OnMonitorAddedEvent
 * and OnMonitorDeletedEvent. Rows are matched by their host id and template id pair, and building
 * a row also sets a MonitorModel on the shared host view model.
 */
using System.Threading.Tasks;
using XPlatformShared.Data;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public class RunningMonitorsDocViewModel
        : BaseRunningObjectTableDocViewModel<RunningMonitorDataRowViewModel>
    {
        public RunningMonitorsDocViewModel(RunningMonitorsTreeViewModel vm)
            : base(vm)
        {
            DataTable = new DataTableEx(Resources.NODE_RUNNING_MONITORS);
            // Columns get consecutive indexes from 0 to 5 in the order they are added, so
            // reordering these lines changes each column's index.
            int index = 0;
            DataTable.Columns.Add(new DataColumnEx(index++, "RUNNING", null, (DataTableDataTypes.Boolean | DataTableDataTypes.ImageSource), true));
            DataTable.Columns.Add(new DataColumnEx(index++, "HOST", Resources.HOST, DataTableDataTypes.Text, true));
            DataTable.Columns.Add(new DataColumnEx(index++, "TEMPLATE", Resources.TEMPLATE, DataTableDataTypes.Text, true));
            DataTable.Columns.Add(new DataColumnEx(index++, "STATUS_STARTED_AT_TITLE", Resources.STATUS_STARTED_AT_TITLE, DataTableDataTypes.DateTime, true));
            DataTable.Columns.Add(new DataColumnEx(index++, "DURATION", Resources.DURATION, DataTableDataTypes.Duration, true));
            DataTable.Columns.Add(new DataColumnEx(index++, "SCHEDULE", Resources.SCHEDULE, DataTableDataTypes.Text, true));
        }

        protected async override Task ConnectAsync()
        {
            // IsWaitingForResult blocks a second connect while one is in progress; the finally
            // block clears it on every exit, including the early return for a null result and any
            // exception.
            if (IsWaitingForResult)
            {
                return;
            }

            try
            {
                IsWaitingForResult = true;

                // The subscription is made before the snapshot is read, and the returned ids are
                // kept in subscriptionIds.
                subscriptionIds = await MainViewModel.Instance.SubscribeToMonitorExecutableEvents(
                    OnEventTriggered
                );

                var runningExecutableStatusModels = await MainViewModel.Instance.GetRunningMonitors();
                if (runningExecutableStatusModels == null)
                {
                    return;
                }

                // Rows are gathered first and then added with one AddRange and one notification,
                // instead of one per row.
                var runningMonitorViewModels = new System.Collections.Generic.List<RunningMonitorDataRowViewModel>();
                foreach (var runningExecutableStatusModel in runningExecutableStatusModels)
                {
                    // Both lookups are dereferenced just below, so a row for a host or template
                    // not yet loaded here is skipped.
                    var hostVM = MainViewModel.Instance.HostVMs.GetObjectViewModel(runningExecutableStatusModel.HostId);
                    var templateVM = MainViewModel.Instance.TemplateVMs.GetObjectViewModel(runningExecutableStatusModel.ObjectId);
                    if (hostVM == null || templateVM == null)
                    {
                        continue;
                    }

                    // monitor view model requires both a host model and a monitor model
                    hostVM.MonitorModel = new MonitorModel(hostVM.Model, templateVM.Model);

                    // The host view model passed to Create is the shared instance from HostVMs,
                    // whose MonitorModel was just replaced, so a host running several templates
                    // keeps only the last pair assigned.
                    runningMonitorViewModels.Add(RunningMonitorDataRowViewModel.Create(ItemVMs, DataTable, hostVM, templateVM, runningExecutableStatusModel));
                }

                // notify
                ItemVMs.AddRange(runningMonitorViewModels);
                NotifyPropertyChanged(nameof(ItemVMs));
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

        public override string ImageLargeStyle
        {
            get
            {
                return "RunningMonitorsDocumentStyle";
            }
        }

        public override string DetailSubTitle
        {
            get
            {
                return Resources.DOC_SUB_TITLE_RUNNING_MONITORS;
            }
        }

        protected override void OnEventTriggeredUIThread(
            ObjectInterfaceDefinition oid,
            Event e,
            params object[] parameters
        )
        {
            // Only events from the monitor executable interface id are handled; any other
            // interface or event name is ignored.
            switch (oid.ObjectInterface.Id)
            {
                // IMonitorExecutableInterface
                case "C6DD1ED3C8044A17BE21C301E8CBBD27":
                    {
                        switch (e.Name)
                        {
                            case "MonitorAddedEvent":
                                // The first parameter must be a RunningExecutableStatusModel; a
                                // different type makes this cast throw, and nothing in this method
                                // catches it.
                                OnMonitorAddedEvent(
                                    (RunningExecutableStatusModel)parameters[0]
                                );
                                break;

                            case "MonitorDeletedEvent":
                                // A deleted event carries the host id and the template id as boxed
                                // uint values, in that order.
                                OnMonitorDeletedEvent(
                                    (uint)parameters[0], // hostId
                                    (uint)parameters[1]  // templateId
                                );
                                break;

                            default:
                                break;
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        public void OnMonitorAddedEvent(
            RunningExecutableStatusModel model
        )
        {
            // An existing row for the same host and template pair is updated in place rather than
            // given a second row.
            foreach (RunningMonitorDataRowViewModel runningVM in ItemVMs)
            {
                if (runningVM.HostVM != null &&
                    runningVM.TemplateVM != null &&
                    runningVM.HostVM.Id == model.HostId &&
                    runningVM.TemplateVM.Id == model.ObjectId)
                {
                    runningVM.OnMonitorAddedEvent(model);
                    return;
                }
            }

            var hostVM = MainViewModel.Instance.HostVMs.GetObjectViewModel(model.HostId);
            var templateVM = MainViewModel.Instance.TemplateVMs.GetObjectViewModel(model.ObjectId);
            // As in ConnectAsync, no row is added when the host or template is not loaded.
            if (hostVM == null || templateVM == null)
            {
                return;
            }

            // monitor view model requires both a host model and a monitor model
            hostVM.MonitorModel = new MonitorModel(hostVM.Model, templateVM.Model);

            ItemVMs.Add(
                RunningMonitorDataRowViewModel.Create(
                    ItemVMs,
                    DataTable,
                    hostVM,
                    templateVM,
                    model
                )
            );
        }

        public void OnMonitorDeletedEvent(
            uint hostId,  // host.Id;
            uint templateId // template.Id
        )
        {
            // At most one row is removed, the first that matches the pair. Returning straight
            // after Remove means the loop never continues over the changed collection, and Dispose
            // runs only once the row is out of ItemVMs.
            foreach (RunningMonitorDataRowViewModel runningVM in ItemVMs)
            {
                if (runningVM.HostVM != null &&
                    runningVM.TemplateVM != null &&
                    runningVM.HostVM.Id == hostId &&
                    runningVM.TemplateVM.Id == templateId)
                {
                    ItemVMs.Remove(runningVM);
                    runningVM.Dispose();
                    return;
                }
            }
        }
    }
}
