/*
 * Holds the list of excluded certificates, backed by one or several
 * ListModel<X509Certificate2Model> instances. CreateViewModel wraps each certificate in a
 * WindowsSSLCertificateViewModel tied to the monitor tab that owns this list. Add is overridden to
 * do nothing, so entries come in through AddItem calls from that tab.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace ServerManagerLibrary
{
    public class SelectExclusionsViewModel : BaseSelectListModelViewModel<WindowsSSLCertificateViewModel, X509Certificate2Model>
    {
        private readonly IWindowsSSLCertificateMonitorViewModel parent;

        #region Constructors

        public SelectExclusionsViewModel(IWindowsSSLCertificateMonitorViewModel parent, ListModel<X509Certificate2Model> model)
            : base(model, true)
        {
            this.parent = parent;
        }

        public SelectExclusionsViewModel(IWindowsSSLCertificateMonitorViewModel parent, List<ListModel<X509Certificate2Model>> models)
            : base(models, true)
        {
            this.parent = parent;
        }

        #endregion

        #region Overrides

        public override void Add(object sender)
        {
        }

        protected override WindowsSSLCertificateViewModel CreateViewModel(X509Certificate2Model model, bool displayCheckBox)
        {
            // The parent is passed on so each item view model can reach the monitor tab.
            return new WindowsSSLCertificateViewModel(parent, model, displayCheckBox);
        }

        #endregion
    }
}
