/*
 * Shows the service's status on the dashboard as eight label and value rows. The constructor marks
 * the view as waiting for data. Each SetModel call either builds the rows in one ReplaceRange or,
 * once they exist, updates their values in place by position, and then clears the waiting flag.
 * Dispose empties and drops the collection, and later SetModel calls detect this and do nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

using XPlatformShared.Helpers;
using XPlatformShared.Commands;
using XPlatformShared.Conversions;

namespace ServerManagerLibrary
{
    public class DashboardServiceStatusViewModel : BaseViewModel
    {
        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<Pending>")]
        [SuppressMessage("Usage", "CA1819:Properties should not return arrays", Justification = "<Pending>")]
        public MyObservableCollection<MetaDataRow> MetaData { get; private set; } = new MyObservableCollection<MetaDataRow>();

        /// <summary>
        /// Get the IsEnabled flag.
        /// </summary>
        public bool IsEnabled { get; private set; } = true;

        public ICommand EditCommand
        {
            get
            {
                return new Command(Update);
            }
        }

        /// <summary>
        /// Gets the Title.
        /// </summary>
        public string Title
        {
            get
            {
                return Resources.DASHBOARD_SERVICE_STATUS_TITLE;
            }
        }

        /// <summary>
        /// Gets the ImageStyle.
        /// </summary>
        public string ImageStyle
        {
            get
            {
                return "ServiceLabelStyle";
            }
        }

        public DashboardServiceStatusViewModel()
        {
            // Stays set until SetModel first applies a model.
            IsWaitingForResult = true;
        }

        /// <summary>
        /// Disposes resources.
        /// </summary>
        public override void Dispose()
        {
            Exception = null;

            // After the collection is set to null, SetModel treats the view as disposed.
            MetaData?.Clear();
            MetaData = null;

            base.Dispose();
        }

        /// <summary>
        /// Sets the data to display.
        /// </summary>
        /// <param name="model">The DashboardModel.</param>
        public void SetModel(DashboardModel model)
        {
            if(model == null)
            {
                return;
            }

            if (MetaData == null)
            {
                // The view has been disposed of.
                return;
            }

            // A count of 0 or 1 counts as not yet built, so all eight rows are replaced together;
            // a first call on the empty list creates them.
            if (MetaData.Count <= 1)
            {
                MetaData.ReplaceRange(new[]
                {
                    new MetaDataRow(Resources.DASHBOARD_LOGON_AS, model.UserName),
                    new MetaDataRow(Resources.DASHBOARD_STARTED_AT, model.StartedAt.ToShortDisplayString()),
                    new MetaDataRow(Resources.DASHBOARD_HOST_COUNT, model.HostCount),                        
                    new MetaDataRow(Resources.DASHBOARD_TIGGER_COUNT, model.HostTriggerCount),                        
                    new MetaDataRow(Resources.DASHBOARD_EXECUTING_MONITOR_COUNT, model.NumberOfExecutingMonitors),
                    new MetaDataRow(Resources.DASHBOARD_EXECUTING_REPPORT_COUNT, model.NumberOfExecutingReports),
                    new MetaDataRow(Resources.DASHBOARD_EMAIL_COUNT, model.NumberOfEmailsFired),
                    new MetaDataRow(Resources.VERSION, model.Version),
                });
            }
            else
            {
                // In-place updates depend on the row order built above, so adding or reordering a
                // row means changing both lists. The existing row objects are kept and only their
                // values change.
                int index = 0;
                MetaData[index++].SetValue(model.UserName);
                MetaData[index++].SetValue(model.StartedAt.ToShortDisplayString());
                MetaData[index++].SetValue(model.HostCount);
                MetaData[index++].SetValue(model.HostTriggerCount);
                MetaData[index++].SetValue(model.NumberOfExecutingMonitors);
                MetaData[index++].SetValue(model.NumberOfExecutingReports);
                MetaData[index++].SetValue(model.NumberOfEmailsFired);
                MetaData[index++].SetValue(model.Version);
            }

            // Reached only after a model has been applied; a null model or a disposed view leaves
            // the flag unchanged.
            IsWaitingForResult = false;
        }

        public void Update(object sender)
        {
            // The edit command opens the service logon-as document and does not use the sender.
            MainViewModel.Instance.ViewServiceLogonAsDocument();
        }
    }
}
