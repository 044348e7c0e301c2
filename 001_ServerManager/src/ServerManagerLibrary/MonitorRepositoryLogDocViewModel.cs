/*
 * Shows the data properties of a monitor's log: the summary table comes from the monitor metadata
 * for the log's model and its template. The download button and watching are both turned off, and
 * Watch is overridden to do nothing.
 */
using System.Threading.Tasks;
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class MonitorRepositoryLogDocViewModel : BaseLogRepositoryPropertiesViewModel
    {
        public string DetailTitle
        {
            get
            {
                return Resources.MONITOR_DATA_PROPERTIES;
            }
        }

        public MonitorRepositoryLogDocViewModel(LogRepositoryLogViewModel vm) : base(vm)
        {
            Text = string.Format("{0} - {1}", VM, Resources.MONITOR_DATA_PROPERTIES);
            DisplayDownloadToolbarButton = false;
            DisplayWatch = false;
        }

        protected override Task<TableMetaDataModel> RefreshSummaryAsync()
        {
            return MainViewModel.Instance.GetMonitorMetaData(VM.Model, VM.TemplateModel);           
        }

        protected override void Watch(object sender)
        {
        }
    }
}
