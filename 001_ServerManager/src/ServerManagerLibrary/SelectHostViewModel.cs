/*
 * Two host selectors built over MainViewModel's host tree. SelectHostsViewModel picks several
 * hosts into FkIdsModel lists through a tree that may show check boxes. SelectHostViewModel holds
 * one selected host id and resolves its model and name through HostVMs. It subscribes to tree
 * updates once during initialization, unsubscribes on dispose, and offers commands to create a
 * host or to configure the selected one.
 */
using System;
using System.Collections.Generic;
using XPlatformShared;

namespace ServerManagerLibrary
{
	#region SelectHostsViewModel

	public class SelectHostsViewModel : BaseSelectObjectTreeNodeViewModel<HostViewModel>,
		ICreateModalViewModel
	{
		public SelectHostsViewModel(FkIdsModel model, string name)
			: base(MainViewModel.Instance.HostVMs, model, name)
		{
			ImageStyle = "HostsImageLabelStyle";
			AutoSize = false;
		}

		public SelectHostsViewModel(List<FkIdsModel> models, string name)
			: base(MainViewModel.Instance.HostVMs, models, name)
		{
			ImageStyle = "HostsImageLabelStyle";
			AutoSize = false;
		}

		protected override TreeNodeViewModel GetRootTreeNodeViewModel()
		{
			// displayCheckBox comes from the base class and decides whether the tree shows check
			// boxes.
			return MainViewModel.Instance.GetHostTree(displayCheckBox, false);
		}
	}

	#endregion

	#region SelectHostViewModel

	public class SelectHostViewModel : BaseSelectViewModel<HostViewModel>, ISelectObject
	{
		#region Fields
		UInt32? selectedId;
		#endregion

		#region Constructors

		public SelectHostViewModel()
		{
		}

		public SelectHostViewModel(UInt32 selectedId)
		{
			this.selectedId = selectedId;
		}

		#endregion

		#region Overrides

		public override void Dispose()
		{
			base.Dispose();

			// Unsubscribing removes the reference to this instance that HostVMs holds through the
			// OnTreeUpdated handler.
			MainViewModel.Instance.HostVMs.OnTreeUpdated -= OnTreeUpdated;
		}

		public override void InitializationComplete()
		{
			// The subscription happens only once, but InitializeVMs runs on every call.
			if (!Initialized)
			{
				base.InitializationComplete();

				MainViewModel.Instance.HostVMs.OnTreeUpdated += OnTreeUpdated;
			}

			InitializeVMs();
		}

		protected override TreeNodeViewModel GetRootTreeNodeViewModel()
		{
			return MainViewModel.Instance.GetHostTree(false, false);
		}

		protected override void ClearSelectedItemFromParentViewModel()
		{
			// Clears to 0, not null; Update treats 0 as no selection.
			selectedId = 0;
		}

		#endregion

		#region Interface

		public override string Name
		{
			get
			{
				// Null when no host matches selectedId or when the object found is not a
				// HostModel.
				return (MainViewModel.Instance.HostVMs.GetObjectModel(selectedId) as HostModel)?.ToString();
			}
		}

		public HostModel SelectedModel
		{
			get 
			{
				return MainViewModel.Instance.HostVMs.GetObjectModel(selectedId) as HostModel;
			}
		}

		public override UInt32? SelectedId
		{
			get
			{
				return selectedId;
			}
			set
			{
				if (selectedId != value)
				{
					selectedId = value;

					var t = SelectedItem;
				}
			}
		}

		public void SelectLocalhost()
		{
			var host = MainViewModel.Instance.ServiceHost;

			// Without a ServiceHost the current selection stays unchanged.
			if (host != null)
			{
				SelectedId = host.Id;
			}
		}

		#endregion

		#region Commands

		protected override void Create(object sender)
		{
			try
			{
				HostViewModel hostVM = Commands.CreateHostEx.Invoke(null) as HostViewModel;

				if (hostVM != null)
				{
					SelectedItem = hostVM;
				}
			}
			catch (Exception e)
			{
				Commands.DisplayException.Invoke(e.Message);
			}
		}

		public override void Update(object sender)
		{
			try
			{
				// Skips a null or 0 id; the host is wrapped in a new HostViewModel with no parent
				// before ConfigureHost receives it.
				if (SelectedId > 0)
				{
					HostModel model =
						MainViewModel.Instance.HostVMs.GetObjectModel(SelectedId) as HostModel;

					HostViewModel hostVM = new HostViewModel(null, model, false);

					Commands.ConfigureHost.Invoke(hostVM);
				}
			}
			catch (Exception e)
			{
				Commands.DisplayException.Invoke(e.Message);
			}
		}

		protected void OnTreeUpdated()
		{
			try
			{
				InitializeVMs();

				// Name is raised again because the host behind selectedId may have a different
				// name in the updated tree.
				NotifyPropertyChanged("Name");
			}
			catch (Exception e)
			{
				Commands.DisplayException.Invoke(e);
			}
		}

		#endregion
	}

	#endregion
}
