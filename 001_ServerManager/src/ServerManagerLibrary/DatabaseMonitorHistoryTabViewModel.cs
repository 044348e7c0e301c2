/*
 * History tab for a database monitor that draws up to two charts from stored results: connection
 * time and command time. A result adds a point to a chart only when that timing has a value. A
 * chart is shown only if it received at least one point, so a history with only connection timings
 * yields only the connection chart. Nothing is drawn unless the tab belongs to a monitor whose
 * template is a database monitor.
 */
namespace ServerManagerLibrary
{
    public class DatabaseMonitorHistoryTabViewModel : BaseHistoryChartsTabViewModel<DatabaseMonitorResultModel>
    {
        public DatabaseMonitorHistoryTabViewModel(IMonitorViewModel vm) : base(vm)
        {
            // Preselects date-range option 2 when the tab is created.
            DateRangeId = 2;
        }

        ~DatabaseMonitorHistoryTabViewModel()
        {
            
        }
        
        protected override void Update(SResultModel[] srms)
        {
            // Cleared before the checks, so an early return leaves the tab empty.
            ItemVMs.Clear();
            var vm = TabContent as IMonitorViewModel;
            if (vm == null)
            {
                return;
            }
            if (!(vm.Template.TypeModel is DatabaseMonitorModel model))
            {
                return;
            }

            // Both charts are built up front with fixed indexes 0 and 1, and are added to ItemVMs
            // only if they receive data.
            ChartViewModel cvm1 = new ChartViewModel(Resources.CONNECTION_TIME, 0, YTimeSpanFormatter, null, null) { YAxixTitle = Resources.TIME_SPAN ?? "" };
            ChartViewModel cvm2 = new ChartViewModel(Resources.COMMAND_TIME, 1, YTimeSpanFormatter, null, null) { YAxixTitle = Resources.TIME_SPAN ?? "" };
            
            bool Added1 = false;
            bool Added2 = false;
            foreach (var srm in srms)
            {
                if (srm.ResultModel is DatabaseMonitorResultModel databaseMonitorResultModel)
                {
                    if (databaseMonitorResultModel.ConnectionTimeSpan.HasValue)
                    {
                        Added1 = true;
                        // Points are placed at the result model's own StartTime.
                        VariableModel vmm1 = new VariableModel(Resources.CONNECTION_TIME, 
                            databaseMonitorResultModel.ConnectionTimeSpan.Value);
                        cvm1.Add(databaseMonitorResultModel.StartTime, vmm1);
                    }
                    if (databaseMonitorResultModel.CommandTimeSpan.HasValue)
                    {
                        Added2 = true;
                        VariableModel vmm2 = new VariableModel(Resources.COMMAND_TIME, databaseMonitorResultModel.CommandTimeSpan.Value);
                        cvm2.Add(databaseMonitorResultModel.StartTime, vmm2);
                    }
                }
            }

            // The connection chart is always added before the command chart when both have data.
            if (Added1)
            {
                ItemVMs.Add(cvm1);
            }

            if (Added2)
            {
                ItemVMs.Add(cvm2);
            }

            InitializeLayout();
        }
    }
}
