/*
 * Fetches the single SSL certificate for the host and template and shows it as one
 * CertificateViewModel. The SSLCertificateMonitorModel itself supplies the expiration settings.
 * Any other type model leaves the list empty.
 */
#region Using Directives

using System.Threading.Tasks;

#endregion

namespace ServerManagerLibrary
{
    public class SSLCertificateDetailTabViewModel : BaseCertificateDetailTabViewModel
    {
        #region Constructors

        public SSLCertificateDetailTabViewModel(IBaseViewModel vm)
            : base(vm)
        {
        }

        #endregion

        #region Overrides

        protected override async Task LoadSubClass()
        {
            var typeModel = vm.Template.TypeModel as SSLCertificateMonitorModel;
            if (typeModel != null)
            {
                X509Certificate2Model certificateModel = await MainViewModel.Instance.GetSSLCertificate(vm.Host, vm.Template);
                ItemVMs.Add(new CertificateViewModel(this, typeModel, certificateModel));
            }
        }

        #endregion
    }
}
