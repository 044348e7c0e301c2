/*
 * Tab that shows a host's inventory as a collection of data-table view models. Load starts an
 * unawaited fetch of the stored inventory, the refresh command asks MainViewModel for fresh data,
 * and both replace DataTableVMs with a new collection. IsWaitingForResult stops one of them from
 * starting while the other is still running.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
	public class HostInventoryTabViewModel : TabItemViewModel
	{
		private readonly HostViewModel hostVM;

		#region Interface

		public MyObservableCollection<DataTableViewModel> DataTableVMs { get; private set; }

		public ICommand RefreshCommand
		{
			get { return new AsyncCommand(RefreshAsync); }
		}

		public string Title
		{
			get
			{
				return Resources.HOST_INVENTORY_META_DATA_TITLE;
			}
		}

		#endregion

		public HostInventoryTabViewModel(HostViewModel hostVM)
			: base(Resources.TAB_INVENTORY, hostVM)
		{
			this.TabContent = hostVM;

			this.hostVM = hostVM;
		}

		public override void Load()
		{
			// Not awaited; LoadAsync resets the busy flag in its finally block even when the fetch
			// throws.
			LoadAsync().FireAndForget();
		}

		private async Task LoadAsync()
		{
			if (IsWaitingForResult)
			{
				return;
			}

			try
			{
				IsWaitingForResult = true;

				var dts = await MainViewModel.Instance.GetInventoryEx(hostVM);

				CreateTableViewModel(dts);
			}
			finally
			{
				IsWaitingForResult = false;
			}
		}

		private async Task RefreshAsync()
		{
			if (IsWaitingForResult)
			{
				return;
			}

			try
			{
				IsWaitingForResult = true;

				var dts = await MainViewModel.Instance.RefreshInventory(hostVM);

				CreateTableViewModel(dts);
			}
			finally
			{
				IsWaitingForResult = false;
			}
		}

		private void CreateTableViewModel(DataTableEx[] dts)
		{
			// A new collection replaces the old one instead of being refilled in place, so the
			// change is announced once through the DataTableVMs notification.
			DataTableVMs = new MyObservableCollection<DataTableViewModel>();

			foreach (var dt in dts)
			{
				DataTableVMs.Add(new DataTableViewModel(dt));
			}

			NotifyPropertyChanged("DataTableVMs");
		}
	}
}
