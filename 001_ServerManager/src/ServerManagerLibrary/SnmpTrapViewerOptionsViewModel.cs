/*
 * Options for the SNMP trap viewer, defaulting to days-per-page paging with an SNMP trap filter
 * selector.
 */
using XPlatformShared;

namespace ServerManagerLibrary
{
    public class SnmpTrapViewerOptionsViewModel : BaseLogViewerOptionsViewModel
    {
        public SnmpTrapViewerOptionsViewModel()
        {
            IsDaysPerPage = true;
            SelectFilterVM = new SelectFilterViewModel(this, LogTypes.SnmpTrap);
        }
    }
}
