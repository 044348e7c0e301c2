/*
 * Properties document for a syslog repository log that adds priority and facility summaries, a
 * null download command and a syslog watch.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class SyslogRepositoryLogDocViewModel : BaseLogRepositoryPropertiesViewModel
    {
        public new ICommand DownloadCommand { get { return null; } }
        public SyslogPrioritySummaryViewModel PrioritySummaryVM { get; set; } = new SyslogPrioritySummaryViewModel();
        public SyslogFacilitySummaryViewModel FacilitySummaryVM { get; set; } = new SyslogFacilitySummaryViewModel();

        public SyslogRepositoryLogDocViewModel(LogRepositoryLogViewModel vm) : base(vm)
        {
            Text = string.Format("{0} - {1}", VM, Resources.SYSLOG_PROPERTIES_SUBTITLE);
            DisplayDownloadToolbarButton = false;
        }

        public string DetailTitle
        {
            get
            {
                return Resources.SYSLOG_PROPERTIES_SUBTITLE;
            }
        }

        /// <summary>
        /// Starts both summary refreshes without awaiting them and returns a completed task at
        /// once. The two run side by side, and the finished task does not mean the summaries are
        /// loaded.
        /// </summary>
        protected override Task RefreshInternalAsync()
        {
            PrioritySummaryVM.RefreshAsync(VM.Model).FireAndForget();
            FacilitySummaryVM.RefreshAsync(VM.Model).FireAndForget();
            return Task.CompletedTask;          
        }

        protected override void Watch(object sender)
        {
            MainViewModel.Instance.WatchSyslog(VM, true);
        }
    }
}
