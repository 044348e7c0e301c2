/*
 * Shows running reports as data table rows and keeps them current from report executable events.
 * ConnectAsync subscribes first, then loads the running reports and adds a row for each. Later
 * events arrive through OnEventTriggeredUIThread, which routes added and deleted notifications to
 * the handlers below. Rows are keyed by report id alone, so an added event for a report that
 * already has a row updates that row.
 */
using System;
using System.Threading.Tasks;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public class RunningReportsDocViewModel
        : BaseRunningObjectTableDocViewModel<RunningReportDataRowViewModel>
    {
        public RunningReportsDocViewModel(RunningReportsTreeViewModel vm)
            : base(vm)
        {
            DataTable = new DataTableEx(Resources.NODE_RUNNING_MONITORS);
            // Five columns get indexes 0 to 4 in the order they are added.
            int index = 0;
            DataTable.Columns.Add(new DataColumnEx(index++, "RUNNING", null, (DataTableDataTypes.Boolean | DataTableDataTypes.ImageSource), true));
            DataTable.Columns.Add(new DataColumnEx(index++, "REPORT", Resources.REPORT, DataTableDataTypes.Text, true));
            DataTable.Columns.Add(new DataColumnEx(index++, "STATUS_STARTED_AT_TITLE", Resources.STATUS_STARTED_AT_TITLE, DataTableDataTypes.DateTime, true));
            DataTable.Columns.Add(new DataColumnEx(index++, "DURATION", Resources.DURATION, DataTableDataTypes.Duration, true));
            DataTable.Columns.Add(new DataColumnEx(index++, "SCHEDULE", Resources.SCHEDULE, DataTableDataTypes.Text, true));
        }

        protected async override Task ConnectAsync()
        {
            // Guards against overlapping connects; the finally block clears the flag on every exit
            // path.
            if (IsWaitingForResult)
            {
                return;
            }

            try
            {
                IsWaitingForResult = true;

                // Subscribes before reading the snapshot and keeps the ids in subscriptionIds.
                subscriptionIds = await MainViewModel.Instance.SubscribeToReportExecutableEvents(
                    OnEventTriggered
                );

                var runningExecutableStatusModels = await MainViewModel.Instance.GetRunningReports();
                if (runningExecutableStatusModels == null)
                {
                    return;
                }

                // Rows are collected and then added in one batch with a single notification.
                var runningReportViewModels = new System.Collections.Generic.List<RunningReportDataRowViewModel>();
                foreach (var runningExecutableStatusModel in runningExecutableStatusModels)
                {
                    // Whatever the lookup returns, null included, is passed on to Create; no entry
                    // is skipped here.
                    var reportVM = MainViewModel.Instance.ReportVMs.GetObjectViewModel(runningExecutableStatusModel.ObjectId);

                    runningReportViewModels.Add(RunningReportDataRowViewModel.Create(ItemVMs, DataTable, reportVM, runningExecutableStatusModel));
                }

                // notify
                ItemVMs.AddRange(runningReportViewModels);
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
                return "RunningReportsDocumentStyle";
            }
        }

        public override string DetailSubTitle
        {
            get
            {
                return Resources.DOC_SUB_TITLE_RUNNING_REPORTS;
            }
        }

        protected override void OnEventTriggeredUIThread(
            ObjectInterfaceDefinition oid,
            Event e,
            params object[] parameters
        )
        {
            // Any exception while routing or handling an event, including a failed parameter cast,
            // is logged and not rethrown.
            try
            {
                switch (oid.ObjectInterface.Id)
                {
                    // IReportExecutableInterface
                    case "C6DD1ED3C8044A17BE21C301E8CBBD27":
                        {
                            switch (e.Name)
                            {
                                case "ReportAddedEvent":
                                    OnReportAddedEvent(
                                        (RunningExecutableStatusModel)parameters[0]
                                    );
                                    break;

                                case "ReportDeletedEvent":
                                    // A deleted event carries only the report id, as a boxed uint.
                                    OnReportDeletedEvent(
                                        (uint)parameters[0] // reportId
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
            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }

        public void OnReportAddedEvent(
            RunningExecutableStatusModel model
        )
        {
            // A report that already has a row is updated through that row rather than being added
            // again.
            foreach (RunningReportDataRowViewModel runningVM in ItemVMs)
            {
                if (runningVM.ReportVM != null &&
                    runningVM.ReportVM.Id == model.ObjectId)
                {
                    runningVM.OnReportAddedEvent(model);
                    return;
                }
            }

            // Unlike the monitor handler, a row is added even when this lookup returns no view
            // model.
            var reportVM = MainViewModel.Instance.ReportVMs.GetObjectViewModel(model.ObjectId);

            ItemVMs.Add(
                RunningReportDataRowViewModel.Create(
                    ItemVMs,
                    DataTable,
                    reportVM,
                    model
                )
            );
        }

        public void OnReportDeletedEvent(
            uint reportId
        )
        {
            // Only the first row with this report id is removed and disposed; returning right
            // after Remove stops the loop before it steps over the changed collection.
            foreach (RunningReportDataRowViewModel runningVM in ItemVMs)
            {
                if (runningVM.ReportVM != null &&
                    runningVM.ReportVM.Id == reportId)
                {
                    ItemVMs.Remove(runningVM);
                    runningVM.Dispose();
                    return;
                }
            }
        }
    }
}
