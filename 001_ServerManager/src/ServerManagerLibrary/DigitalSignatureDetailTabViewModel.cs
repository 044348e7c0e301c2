/*
 * Loads the digital signature certificates for the detail tab's host and template. Each one is
 * added to ItemVMs as a CertificateViewModel that shares the template's IExpirationDays settings.
 * If the template's type model does not implement IExpirationDays, nothing is fetched and the list
 * stays empty.
 */
#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;

#endregion

namespace ServerManagerLibrary
{
    public class DigitalSignatureDetailTabViewModel : BaseCertificateDetailTabViewModel
    {
        #region Constructors

        public DigitalSignatureDetailTabViewModel(IBaseViewModel vm)
            : base(vm)
        {
        }

        #endregion

        #region BaseCertificateDetailTabViewModel

        protected override async Task LoadSubClass()
        {
            var typeModel = vm.Template.TypeModel as IExpirationDays;
            if (typeModel != null)
            {
                List<X509Certificate2Model> certificates = await MainViewModel.Instance.GetDigitalSignatures(vm.Host, vm.Template);
                foreach (var certificateModel in certificates)
                {
                    // Items are added one at a time, in the order the fetch returned them.
                    ItemVMs.Add(new CertificateViewModel(this, typeModel, certificateModel));
                }
            }
        }

        #endregion
    }
}
