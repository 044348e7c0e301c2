/*
 * Properties tab that shows a monitor's CPU metadata as a table. InitializationComplete creates
 * the table view model in a waiting state and starts InitializeAsync without awaiting it. That
 * method fetches the monitor's status and unwraps the collection result's entry under the empty
 * key. If that entry is a CPU result with metadata, the metadata becomes the table. Any other
 * outcome shows a one-row error table, and both paths clear the waiting flag.
 */
using System.Threading.Tasks;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class CpuPropertiesTabViewModel : TabItemViewModel
    {
        /// <summary>
        /// Kept so the async load can ask for this monitor's status after construction.
        /// </summary>
        IMonitorViewModel MonitorVM;
        public DataTableViewModel DataTableVM { get; set; }
        public CpuPropertiesTabViewModel(IMonitorViewModel vm) : base(Resources.PROPERTIES, vm)
        {
            MonitorVM = vm;
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            DataTableVM = new DataTableViewModel(Resources.CPU_PROPERTIES);
            DataTableVM.IsWaitingForResult = true;
            NotifyPropertyChanged("DataTableVM");
            // The table is filled later, so bindings see the waiting state first.
            InitializeAsync().FireAndForget();
        }

        private async Task InitializeAsync()
        {
            var response = await MainViewModel.Instance.GetStatus(MonitorVM);
            // The status is expected to be a collection result, with the CPU result stored under
            // the empty-string key.
            if (response.SResultModel.ResultModel is BaseCollectionResultModel srm)
            { 
                var srm2 = srm.Get(string.Empty);
                if (srm2 != null)
                { 
                    if (srm2.ResultModel is CpuMonitorResultModel cpm)
                    {
                        if (cpm.MetaData != null)
                        {
                            string tableName = null;
                            // When present, the NAME entry titles the table and is removed from
                            // the metadata so it does not show up among the table's entries.
                            if(cpm.MetaData.ContainsKey("NAME"))
                            {
                                tableName = cpm.MetaData["NAME"] as string;
                                cpm.MetaData.Remove("NAME");
                            }
                            // A missing, non-string or empty name falls back to the default CPU
                            // properties title.
                            if(string.IsNullOrEmpty(tableName))
                            {
                                tableName = Resources.CPU_PROPERTIES;
                            }
                            DataTableVM.DataTable = cpm.MetaData.ToDataTable(tableName);
                            DataTableVM.IsWaitingForResult = false;
                            return;
                        }
                    }
                }
            }

            // Fallback when any step above fails: a single ERROR column holding a no-results
            // message.
            var dt = new DataTableEx(string.Empty);
            dt.AddColumn("ERROR", Resources.ERROR, DataTableDataTypes.STRING, true);
            dt.AddRow(0, Resources.ERROR_NO_RESULTS);
            DataTableVM.DataTable = dt;

            DataTableVM.IsWaitingForResult = false;
        }
    }
}
