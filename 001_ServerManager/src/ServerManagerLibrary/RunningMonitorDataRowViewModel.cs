/*
 * Grid row for a running executable, built from a host, a template and a run status. The static
 * Create fills the cells in order (a true flag, host, template name, start time, elapsed duration,
 * schedule name) and tags the row with the host and template ids, and the constructor wraps that
 * row. OnMonitorAddedEvent rebuilds the whole row from a new status, while NotifyPropertiesChanged
 * refreshes only the duration cell. The context menu is rebuilt on each read and hands its actions
 * to MainViewModel for this row's host and template.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class RunningMonitorDataRowViewModel : DynamicDataRowViewModel, INotifyPropertiesChanged
    {
        private RunningExecutableStatusModel model;

        public HostViewModel HostVM { get; private set; }

        public TemplateViewModel TemplateVM { get; private set; }

        public static RunningMonitorDataRowViewModel Create(ICollectionViewModel parentVM, DataTableEx DataTable,
            HostViewModel hostVM, TemplateViewModel templateVM, RunningExecutableStatusModel model)
        {
            DataRowEx dataRow = Create(DataTable, hostVM, templateVM, model);

            return new RunningMonitorDataRowViewModel(parentVM, hostVM, templateVM, model, DataTable.Columns, dataRow);
        }

        /// <summary>
        /// Values are positional, so changing their order shifts which column each one lands in.
        /// </summary>
        public static DataRowEx Create(DataTableEx DataTable, HostViewModel hostVM, TemplateViewModel templateVM,
            RunningExecutableStatusModel model)
        {
            List<object> values = new List<object>();

            values.Add(true);

            values.Add(hostVM.Host.ToString());

            values.Add(templateVM.Name);

            // Start Time
            values.Add(model.StartTime);

            // Duration
            values.Add(new TimeSpan(DateTime.Now.Ticks - model.StartTime.Ticks));

            // An unknown schedule id still adds an empty string, so the row keeps one value per
            // position.
            ScheduleModel scheduleModel = MainViewModel.Instance.ScheduleVMs.GetObjectModel(model.ScheduleId);
            if (scheduleModel != null)
                values.Add(scheduleModel.Name);
            else
                values.Add(string.Empty);

            DataRowEx dataRow = new DataRowEx(DataTable, values);
            // The ids are kept as extended properties alongside the visible cells.
            dataRow.SetExtendedProperty("HostId", hostVM.Id);
            dataRow.SetExtendedProperty("TemplateId", templateVM.Id);

            return dataRow;
        }

        public RunningMonitorDataRowViewModel(ICollectionViewModel parentVM, HostViewModel hostVM, TemplateViewModel templateVM,
            RunningExecutableStatusModel model, List<DataColumnEx> columnModels, DataRowEx row) : base(parentVM, columnModels, row)
        {
            this.HostVM = hostVM;
            this.TemplateVM = templateVM;
            this.model = model;

            SetRow(row);
        }

        /// <summary>
        /// Clears the host and template references before base disposal; afterwards HostId and
        /// TemplateId fall back to 0.
        /// </summary>
        public override void Dispose()
        {
            if (HostVM != null)
                HostVM = null;

            if (TemplateVM != null)
                TemplateVM = null;

            base.Dispose();
        }

        public MonitorModel MonitorModel
        {
            // A new MonitorModel is built on every read from the current host and template models.
            get { return new MonitorModel(HostVM.Model, TemplateVM.Model); }
        }

        public override string PreviewMessage
        {
            get { return null; }
        }

        public uint HostId
        {
            get { return HostVM?.Id ?? 0; }
        }

        public uint TemplateId
        {
            get { return TemplateVM?.Id ?? 0; }
        }

        /// <summary>
        /// Replaces the stored status and rebuilds every cell through the static Create on the
        /// row's own table, so start time, duration and schedule name all come from the new run.
        /// </summary>
        public void OnMonitorAddedEvent(RunningExecutableStatusModel model)
        {
            this.model = model;
            this.SetRow(Create(this.Row.DataTable, this.HostVM, this.TemplateVM, model));
        }

        public void NotifyPropertiesChanged()
        {
            // Duration is the tick difference between now and the start time; a start 90 seconds
            // ago gives 00:01:30. Only this cell is updated, so repeated calls keep it current
            // without rebuilding the row.
            AddOrUpdate("DURATION", new TimeSpan(DateTime.Now.Ticks - model.StartTime.Ticks));
            NotifyPropertyChanged("DURATION");
        }

        #region Menu Item View Models
        /// <summary>
        /// A new collection is created on every get; the two null entries sit between the stop and
        /// history items, the property items and the copy item.
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                return new ObservableCollection<MenuItemModel>()
                {
                    new MenuItemModel(Resources.MENU_ITEM_SIGNAL_TO_STOP, "VectorStopMenuItemStyle", new AsyncCommand(SignalToStop)),
                    new MenuItemModel(Resources.MENU_ITEM_HISTORY, "VectorExploreMenuItemStyle", new Command(History)),
                    null,
                    new MenuItemModel(Resources.MENU_ITEM_HOST_PROPERTIES, "VectorPencilMenuItemStyle", new AsyncCommand(HostProperties)),
                    new MenuItemModel(Resources.TEMPLATE_PROPERTIES_TITLE, "VectorPencilMenuItemStyle", new Command(TemplateProperties)),
                    null,
                    new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(ParentVM.Copy), Resources.MENU_ITEM_COPY_SHORTCUT)
                };
            }
        }

        /// <summary>
        /// The stop signal is addressed by host and template ids, not by the run status.
        /// </summary>
        private Task SignalToStop()
        {
            return MainViewModel.Instance.SignalToStop(HostVM.Id, TemplateVM.Id);
        }

        private Task HostProperties()
        {
            return MainViewModel.Instance.ViewDoc(HostVM.Model);
        }

        private void TemplateProperties(object sender)
        {
            MainViewModel.Instance.ViewDoc(TemplateVM.Model);
        }

        private void History(object sender)
        {
            // History opens on a fresh HostViewModel with no parent, built from this row's
            // combined host and template model.
            MainViewModel.Instance.ViewHistory(new HostViewModel((TreeNodeViewModel)null, MonitorModel));
        }
        #endregion
    }
}
