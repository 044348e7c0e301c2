/*
 * Shows one server registration under a license. It reads host, address and MAC from the model,
 * and the key from the wrapped license. NodeCount is copied from the model once and can then be
 * edited. The set-node-count and unregister commands pass this object back to the owning licenses
 * document, which does the work.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ZalroTro;

namespace ServerManagerLibrary
{
    public class RegisteredServerViewModel : BaseViewModel
    {
        private readonly RegistrationItem model;
        private LicensesDocViewModel documentVM;
        private LicenseViewModel licenseVM;

        public RegisteredServerViewModel(LicensesDocViewModel documentVM, LicenseViewModel licenseVM, RegistrationItem model)
        {
            this.documentVM = documentVM;
            this.licenseVM = licenseVM;
            this.model = model;
            // From here on, edits change only this property and leave model.NodeCount as it was.
            NodeCount = model.NodeCount;
        }
        /// <summary>
        /// After this, Key returns null because of the null-conditional access on licenseVM.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            documentVM = null;
            licenseVM = null;
        }
        public string Key
        {
            get { return licenseVM?.License.Key; }
        }
        public string Host
        {
            get { return model.Host; }
        }
        public string IPAddress
        {
            get { return model.LocalIp; }
        }
        public string MACAddress
        {
            get { return model.Mac; }
        }
        public int NodeCount { get; set; }
        public ICommand SetNodeCountCommand
        {
            get { return new AsyncCommand(SetNodeCount); }
        }
        private async Task SetNodeCount()
        {
            await documentVM?.SetNodeCount(this);
        }
        public ICommand UnregisterCommand
        {
            get { return new AsyncCommand(Unregister); }
        }
        private async Task Unregister()
        {
            await documentVM?.Unregister(this);
        }
        public override string ToString()
        {
            return $"{Host}, {IPAddress}, {MACAddress}, {NodeCount}";
        }
    }
}
