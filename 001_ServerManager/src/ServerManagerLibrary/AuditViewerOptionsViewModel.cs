/*
 * Configures the shared log-viewer options for audit data: paging by days and a filter selector
 * bound to the audit log type.
 */
using System.Runtime.CompilerServices;
using Obvozo.ServerManager.Cron;
using Obvozo.ServerManager.Resources;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Layout;
using XPlatformShared.Licensing;

namespace ServerManagerLibrary
{
    public class AuditViewerOptionsViewModel : BaseLogViewerOptionsViewModel
    {
        public AuditViewerOptionsViewModel()
        {
            IsDaysPerPage = true;
            SelectFilterVM = new SelectFilterViewModel(this, LogTypes.Audit);
        }
    }
}
