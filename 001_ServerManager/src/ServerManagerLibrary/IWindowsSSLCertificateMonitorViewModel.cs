/*
 * Contracts for a certificate monitor view model, which offers an exclusions selector, its model
 * and a copy action. A second contract, internal to the assembly because it has no modifier, wraps
 * an X509Certificate2Model.
 */
using System.Security.Cryptography.X509Certificates;

namespace ServerManagerLibrary
{
    public interface IWindowsSSLCertificateMonitorViewModel
    {
        SelectExclusionsViewModel SelectExclusionsVM { get; }
        WindowsSSLCertificateMonitorModel Model { get; }
        void Copy(object sender);
    }

    interface IX509Certificate2Model
    {
        X509Certificate2Model Model { get; }
    }
}
