/*
 * Properties document for an SNMP trap repository log: it hides the download command behind a null
 * one, turns off the download button and watches the trap log through MainViewModel when asked.
 */
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class SnmpTrapRepositoryLogDocViewModel : BaseLogRepositoryPropertiesViewModel
    {
        public new ICommand DownloadCommand { get { return null; } }

        public string DetailTitle
        {
            get
            {
                return Resources.SNMP_TRAP_PROPERTIES_SUBTITLE;
            }
        }

        public SnmpTrapRepositoryLogDocViewModel(LogRepositoryLogViewModel vm) : base(vm)
        {
            Text = string.Format("{0} - {1}", VM, Resources.SNMP_TRAP_PROPERTIES_SUBTITLE);
            DisplayDownloadToolbarButton = false;
        }

        protected override void Watch(object sender)
        {
            MainViewModel.Instance.WatchSnmpTrap(VM, true);
        }
    }
}
