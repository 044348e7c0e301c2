/*
 * Fetches the certificates in the Windows certificate store named by the template's model on the
 * detail tab's host. Each one is wrapped in a CertificateViewModel that uses the model's
 * expiration settings. Any other type model leaves the list empty.
 */
#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;

#endregion

namespace ServerManagerLibrary
{
    public class WindowsSSLCertificateDetailTabViewModel : BaseCertificateDetailTabViewModel
    {
        #region Constructors

        public WindowsSSLCertificateDetailTabViewModel(IBaseViewModel vm)
            : base(vm)
        {
        }

        #endregion

        #region Overrides

        protected override async Task LoadSubClass()
        {
            var typeModel = vm.Template.TypeModel as WindowsSSLCertificateMonitorModel;
            if (typeModel != null)
            {
                X509Certificate2Model[] certificateModels = await MainViewModel.Instance.GetWindowsSSLCertificates(vm.Host, typeModel.Store);

                // Certificates are collected first, so ItemVMs receives one AddRange instead of
                // one add per certificate.
                var temp = new List<CertificateViewModel>();
                foreach (var certificateModel in certificateModels)
                {
                    temp.Add(new CertificateViewModel(this, typeModel, certificateModel));
                }

                ItemVMs.AddRange(temp);
            }
        }

        #endregion
    }
}
