using System;

namespace ServerManagerLibrary
{
	/// <summary>
	/// Lets a parent pick one configured data provider from the shared tree, storing only its id on
	/// the parent.
	/// </summary>
	public class SelectDataProviderViewModel : BaseSelectViewModel<DataProviderViewModel>, ISelectObject
	{
		private readonly IDataProviderViewModel vm;
		public IDataProviderViewModel ParentVM { get { return vm; } }

		public SelectDataProviderViewModel(IDataProviderViewModel vm)
		{
			this.vm = vm;

			// Runs at construction, so the tree subscription and item list exist as soon as the
			// object does.
			InitializationComplete();
		}

		public override void Dispose()
		{
			base.Dispose();

			// Must be removed because the shared singleton would otherwise keep this object alive
			// and keep calling it.
			MainViewModel.Instance.DataProviderVMs.OnTreeUpdated -= OnTreeUpdated;
		}

		public override void InitializationComplete()
		{
			// The guard keeps the event from being attached twice on repeat calls, while the item
			// list is still rebuilt each time.
			if (!Initialized)
			{
				base.InitializationComplete();

				MainViewModel.Instance.DataProviderVMs.OnTreeUpdated += OnTreeUpdated;
			}

			InitializeVMs();
		}

		/// <summary>
		/// Returns the display string of the selected Data Provider, or null when none is found.
		/// </summary>
		public override string Name { get{return MainViewModel.Instance.DataProviderVMs.GetObjectModel(vm.DataProviderId)?.ToString();} }

		/// <summary>
		/// Returns the tree view for all data providers.
		/// </summary>
		protected override TreeNodeViewModel GetRootTreeNodeViewModel()
		{
			return MainViewModel.Instance.GetDataProviderTree(false, false);
		}

		/// <summary>
		/// Resets the selected Data Provider of the parent view model to none (0).
		/// </summary>
		protected override void ClearSelectedItemFromParentViewModel()
		{
			vm.DataProviderId = 0;
		}

		public override UInt32? SelectedId
		{
			get
			{
				return vm.DataProviderId;
			}
			set
			{
				// Null and UInt32.MaxValue both mean no selection and are stored as 0.
				if (value == null || value == UInt32.MaxValue) { value = 0; }

				if (vm.DataProviderId != value.Value)
				{
					vm.DataProviderId = value.Value;
					OnPropertyChanged("SelectedId");
				}
			}
		}

		/// <summary>
		/// Opens the ObjectModelProperties dialog where you create a new Data Provider
		/// with a command reference because SelectDataProviderViewModel does not
		/// know how to open its own dialog.
		/// </summary>
		protected override void Create(object sender)
		{
			// This local hides the parent field; the new view model is for the empty provider
			// being created.
			DataProviderViewModel vm = new DataProviderViewModel(MainViewModel.Instance.DataProviderVMs, new DataProviderModel(), true);

			Commands.DisplayObjectModelProperties.Invoke(this);
			MainViewModel.Instance.ViewDoc(vm);
		}

		public override void Update(object sender)
		{
			DataProviderViewModel vm = SelectedItem as DataProviderViewModel;
			if (vm != null)
			{
				MainViewModel.Instance.ViewDoc(vm);
			}
		}

		/// <summary>
		/// When a change is made to the Data Provider Tree and sent back to the client, this method
		/// will be called. We can wait until the same view model OnTreeUpdated method is called
		/// instead of bothering with events and subscribing to the Data Provider Tree ViewModel. Once
		/// the update to the tree has been received, we know it's done and this way it always get refreshed.
		/// We do not need to rely on the calling class to make the refresh or do some extra work to get it
		/// into the proper sequence after save.
		/// </summary>
		protected void OnTreeUpdated()
		{
			try
			{
				InitializeVMs();
				NotifyPropertyChanged("Name");
				vm.NotifyPropertyChanged("SelectDataProviderVM");
			}
			catch (Exception ex)
			{
				Commands.DisplayException(ex);
			}
		}

		public override bool Validate()
		{
			if (!base.Validate()) { return false; }

			// An id of 0 means nothing is selected, which is an error here.
			if (vm.DataProviderId <= 0)
			{
				HasErrors = true;
				RaiseErrorsChanged(this, "SelectedId");
			}

			if (HasErrors)
			{
				// The flag is cleared after reporting, so the next call starts fresh.
				HasErrors = false;
				return false;
			}

			return true;
		}
	}
}
