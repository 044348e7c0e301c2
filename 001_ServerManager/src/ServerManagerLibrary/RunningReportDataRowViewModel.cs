/*
 * Shows one running report as a row in a data grid of running executions. The static Create pair
 * builds the row values from the report view model and the status model. OnReportAddedEvent
 * rebuilds the row when a new status arrives, and NotifyPropertiesChanged recomputes the
 * elapsed-time cell from the stored start time. The row's menu stops the run, opens the report's
 * document, or copies through the parent collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class RunningReportDataRowViewModel : DynamicDataRowViewModel, INotifyPropertiesChanged
    {
        public ReportViewModel ReportVM { get; private set; }
        private RunningExecutableStatusModel model;

        public static RunningReportDataRowViewModel Create(ICollectionViewModel parentVM, DataTableEx DataTable, ReportViewModel reportVM, RunningExecutableStatusModel model)
        {
            // Builds the data row first, then wraps it with the table's columns.
            var row = Create(DataTable, reportVM, model);
            return new RunningReportDataRowViewModel(parentVM, reportVM, model, DataTable.Columns, row);
        }

        public static DataRowEx Create(DataTableEx DataTable, ReportViewModel reportVM, RunningExecutableStatusModel model)
        {
            // Values are added in a fixed order: a true flag, the report name, the start time, the
            // elapsed time, then the schedule name. DataRowEx receives them in that order.
            var values = new List<object>();
            values.Add(true);
            values.Add(reportVM.Name);
            values.Add(model.StartTime);
            // Elapsed time is measured from the local clock. For example, a start of 10:00:00 read
            // at 10:05:30 gives 00:05:30.
            values.Add(new TimeSpan(DateTime.Now.Ticks - model.StartTime.Ticks));
            uint scheduleId = model.ScheduleId;
            var schedule = MainViewModel.Instance.ScheduleVMs.GetObjectModel(scheduleId);
            // An unknown schedule id gives an empty name rather than null.
            if (schedule != null) values.Add(schedule.Name);
            else values.Add(string.Empty);
            var row = new DataRowEx(DataTable, values);
            // Stores the report id on the row, so the row can be traced back to its report without
            // the view model.
            row.SetExtendedProperty("ReportId", reportVM.Id);
            return row;
        }

        public RunningReportDataRowViewModel(ICollectionViewModel parentVM, ReportViewModel reportVM, RunningExecutableStatusModel model,
                                            List<DataColumnEx> columnModels, DataRowEx row)
                                            : base(parentVM, columnModels, row)
        {
            ReportVM = reportVM;
            this.model = model;
            SetRow(row);
        }

        public override void Dispose()
        {
            // Clears the report reference. After this, ReportId reads 0.
            if (ReportVM != null) ReportVM = null;
            base.Dispose();
        }

        public override string PreviewMessage => null;

        public uint ReportId => ReportVM?.Id ?? 0;

        public void OnReportAddedEvent(RunningExecutableStatusModel model)
        {
            this.model = model;
            // Replaces both the stored status and the whole row, so later duration updates use the
            // new start time.
            SetRow(Create(Row.DataTable, ReportVM, model));
        }

        public void NotifyPropertiesChanged()
        {
            // Only the DURATION cell is recomputed and announced. The other cells keep the values
            // they had when the row was built.
            var now = DateTime.Now;
            var span = new TimeSpan(now.Ticks - model.StartTime.Ticks);
            AddOrUpdate("DURATION", span);
            NotifyPropertyChanged("DURATION");
        }

        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                return new ObservableCollection<MenuItemModel>
                {
                        new MenuItemModel(Resources.MENU_ITEM_SIGNAL_TO_STOP, "VectorStopMenuItemStyle", new AsyncCommand(SignalToStop)),
                        new MenuItemModel(Resources.MENU_ITEM_HISTORY, "VectorExploreMenuItemStyle", new Command(History)), null,

                        new MenuItemModel(Resources.MENU_ITEM_PROPERTIES, "VectorPencilMenuItemStyle", new Command(ReportProperties)), null,

                        new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(ParentVM.Copy), Resources.MENU_ITEM_COPY_SHORTCUT)
                };
            }
        }

        private Task SignalToStop()
        {
            return MainViewModel.Instance.SignalToStop(ReportVM.Id);
        }

        private void ReportProperties(object sender)
        {
            MainViewModel.Instance.ViewDoc(ReportVM.Model);
        }

        private void History(object sender)
        {
            MainViewModel.Instance.ViewDoc(ReportVM.Model);
        }
    }

}
