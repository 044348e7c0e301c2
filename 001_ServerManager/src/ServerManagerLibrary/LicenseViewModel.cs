/*
 * Wraps a shared license object for display in the view-model layer, taking its text from the
 * license's own ToString.
 */
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public class LicenseViewModel : BaseViewModel
    {
        public XPlatformShared.License License { get; set; }
        public LicenseViewModel(XPlatformShared.License license)
        {
            License = license;
        }
        public override string ToString()
        {
            return License.ToString();
        }
    }
}
