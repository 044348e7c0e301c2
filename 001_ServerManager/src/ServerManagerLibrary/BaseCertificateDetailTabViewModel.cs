/*
 * Loads certificate details into the tab only once; later Load calls just clear the selection. The
 * first call runs the subclass LoadSubClass in the background with IsWaitingForResult set around
 * it, and the flag is cleared even if loading throws.
 */
using System;
using Newtonsoft.Json;
using System.Threading.Tasks;
using ITAShared;

namespace ServerManagerLibrary
{
	public abstract class BaseCertificateDetailTabViewModel :
		BaseCollectionTabItemViewModel<CertificateViewModel>
	{
		protected IMonitorViewModel vm;
		public BaseCertificateDetailTabViewModel(IBaseViewModel vm) :
			base(Resources.TAB_CERTIFICATE_DETAIL, vm)
		{
			TabContent = this;
			this.vm = (IMonitorViewModel)vm;
		}

		public override void Load()
		{
			LoadAsync().FireAndForget();
		}

		protected abstract Task LoadSubClass();

		private async Task LoadAsync()
		{
			if (ItemVMs.Count > 0)
			{
				ItemVMs.ClearSelectedItems();
				return;
			}
			IsWaitingForResult = true;
			try
			{
				await LoadSubClass();
			}
			finally
			{
				IsWaitingForResult = false;
			}
		}
	}
}
