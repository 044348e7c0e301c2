/*
 * Edits an action that starts, stops or restarts a service on a chosen host.
 * InitializationComplete fills in a default host for new actions, builds the SelectHostVM picker
 * and seeds Services with the saved service. When the picker's SelectedId changes, the handler
 * stores the host id and GetServices reloads that host's services asynchronously. SelectedItem,
 * ServiceKey and ServiceName keep the model's Key and Name in step, and the indexer redirects
 * validation queries from bound names to model field names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
	public class ServiceActionViewModel : BaseActionViewModel<ServiceActionModel>
	{
		#region Fields

		#endregion

		#region Properties
		public override string HelpTopic => "Action Service Properties";

		#region Collections

		/// <summary>
		/// A new array on each read, offering the three action kinds; their byte values are what
		/// ExecutableActionTypeId stores.
		/// </summary>
		public PolymorphicType<ExecutableActionTypes>[] AvailableExecutableActionTypes
		{
			get
			{
				return new PolymorphicType<ExecutableActionTypes>[]
				{
					new PolymorphicType<ExecutableActionTypes>((byte)ExecutableActionTypes.Start, Resources.ACTION_EXECUTABLE_START),
					new PolymorphicType<ExecutableActionTypes>((byte)ExecutableActionTypes.Stop, Resources.ACTION_EXECUTABLE_STOP),
					new PolymorphicType<ExecutableActionTypes>((byte)ExecutableActionTypes.Restart, Resources.ACTION_EXECUTABLE_RESTART)
				};
			}
		}

		public SelectHostViewModel SelectHostVM { get; set; }

		public MyObservableCollection<ServiceViewModel> Services { get; set; }

		#endregion

		#endregion

		#region Constructors
		public ServiceActionViewModel(ActionModel actionModel, ServiceActionModel model)
			: base(actionModel, model)
		{
		}

		public ServiceActionViewModel(ActionPropertiesDocViewModel parentVM, ServiceActionModel model)
			: base(parentVM, model)
		{
		}
		#endregion

		#region Methods

		public override void Dispose()
		{
			this.SelectHostVM?.Dispose();
			base.Dispose();
		}

		public override void InitializationComplete()
		{
			base.InitializationComplete();

			// auto-set the host id...
			if (this.ActionModel.IsNew && (!Model.HostId.HasValue || Model.HostId.Value == 0))
			{
				// use the monitored server id, if any...
				var serviceHost = MainViewModel.Instance.ServiceHost;
				// Reached only for a new action whose HostId is null or 0; with no service host
				// the id stays unset.
				if (serviceHost != null)
				{	// service server will be created in SelectHostVM...
					Model.HostId = serviceHost.Id;
				}
			}

			// The null checks make repeated calls harmless, because the picker, its subscription
			// and the Services list are built only once.
			if (SelectHostVM == null)
			{
				// GetValueOrDefault passes 0 when HostId is null. The handler is attached before
				// the picker's own initialization, so a SelectedId change raised there also
				// reaches OnSelectHostVMPropertyChanged.
				this.SelectHostVM = new SelectHostViewModel(Model.HostId.GetValueOrDefault());
				this.SelectHostVM.PropertyChanged += (obj, args) => OnSelectHostVMPropertyChanged(obj, args);
				this.SelectHostVM.InitializationComplete();
				NotifyPropertyChanged("SelectHostVM");
			}
			// add the service, mostly for auto-config mapped props...
			if (this.Services == null)
			{
				this.Services = new MyObservableCollection<ServiceViewModel>();

				// Seeding with the saved key and name lets SelectedItem resolve before the host's
				// service list arrives.
				if (Model.IsKeyValid())
				{   // add the current item...
					var item = new ServiceModel(Model.Key, Model.Name);
					this.Services.Add(new ServiceViewModel(item));
				}

				NotifyPropertyChanged("Services");
				NotifyPropertyChanged("SelectedItem");
			}
		}


		/// <summary>
		/// Handles only SelectedId. It copies the id to the model and starts loading that host's
		/// services when the id is not null. Exceptions from GetServices end up in its returned
		/// Task, not in this catch.
		/// </summary>
		private void OnSelectHostVMPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			try
			{
				if (args.PropertyName == "SelectedId")
				{
					Model.HostId = SelectHostVM.SelectedId;
					NotifyPropertyChanged("SelectHostVM");

					if (Model.HostId != null)
					{
						// force the data to load...
						this.GetServices(Model.HostId).FireAndForget();
					}
				}
			}
			catch (Exception e)
			{
				Commands.DisplayException.Invoke(e);
			}
		}


		/// <summary>
		/// Callers pass a non-null id, since Value is read directly. The awaited list is wrapped in
		/// view models first and handed to ReplaceRange in one step.
		/// </summary>
		private async Task GetServices(uint? hostId)
		{
			var list = await MainViewModel.Instance.GetServices(hostId.Value);

			// #447, have to build the list here for creating the ViewModels as the MyObservableCollection does
			// propertyChanged listening via InitializeItem and the BeginInvoke is happening on the non-UI thread
			// and the co-currency manager thinks it's the UI thread when it shouldn't and fails.
			var services = new List<ServiceViewModel>();
			foreach (var item in list)
			{
				services.Add(new ServiceViewModel(item));
			}
			this.Services.ReplaceRange(services);

			// If the saved key is not among the loaded services, a placeholder built from the
			// saved key and name is put first so SelectedItem still resolves.
			if (!string.IsNullOrEmpty(this.ServiceKey) && !this.ServicesContains(this.ServiceKey))
			{
				this.Services.Insert(0, new ServiceViewModel(new ServiceModel(this.ServiceKey, this.ServiceName)));
			}

			NotifyPropertyChanged("Services");
			NotifyPropertyChanged("SelectedItem");
		}

		/// <summary>
		/// Linear, case-sensitive match on Key.
		/// </summary>
		private bool ServicesContains(string key)
		{
			foreach (var item in this.Services)
			{
				if (item.Key == key)
				{
					return true;
				}
			}
			return false;
		}

		#region Accessors


		/// <summary>
		/// True for Start and Restart; ExecutableActionTypeId raises its change.
		/// </summary>
		public bool IsStarting
		{
			get { return Model.ExecutableActionType == ExecutableActionTypes.Start || Model.ExecutableActionType == ExecutableActionTypes.Restart; }
		}

		#region AO

		/// <summary>
		/// Also raises SelectHostVM so bindings and validation tied to the picker refresh.
		/// </summary>
		public bool IsHostSet
		{
			get { return Model.IsHostSet; }
			set
			{
				if (Model.IsHostSet != value)
				{
					Model.IsHostSet = value;
					this.OnPropertyChanged("IsHostSet");
					this.NotifyPropertyChanged("SelectHostVM");
				}
			}
		}


		/// <summary>
		/// Resolves the entry whose Key matches ServiceKey, or null if there is none or Services is
		/// not built yet. A null coming from the binding is ignored, leaving the saved key in
		/// place.
		/// </summary>
		public ServiceViewModel SelectedItem
		{
			get
			{
				if (this.Services == null)
					return null;

				foreach (ServiceViewModel item in this.Services)
				{
					if (item.Key == this.ServiceKey)
						return item;
				}
				return null;
			}
			set
			{
				if (value == null)
					return;	// should not change...

				if (this.ServiceKey != value.Key)
				{
					this.ServiceKey = value.Key;
					this.OnPropertyChanged("SelectedItem");
				}
			}
		}

		/// <summary>
		/// Writes the key unconditionally, then copies the name of the first matching service and
		/// returns early. ServiceKey's change is therefore raised only when no match is found and
		/// the name is cleared. Needs Services to exist, which InitializationComplete ensures.
		/// </summary>
		public string ServiceKey
		{
			get { return Model.Key; }
			set
			{
				Model.Key = value;

				// sync the name...
				foreach (var item in this.Services)
				{
					if (item.Key == Model.Key)
					{
						ServiceName = item.Name;
						return;
					}
				}
				this.OnPropertyChanged("ServiceKey");

				// if not found, set to null...
				ServiceName = null;
			}
		}

		public string ServiceName
		{
			get { return Model.Name; }
			set
			{
				if (Model.Name != value)
				{
					Model.Name = value;
					OnPropertyChanged("ServiceName");
				}
			}
		}

		public string Arguments
		{
			get { return Model.Arguments; }
			set
			{
				if (Model.Arguments != value)
				{
					Model.Arguments = value;
					OnPropertyChanged("Arguments");
				}
			}
		}

		/// <summary>
		/// Compares and stores only the low byte of the value; a change also raises IsStarting.
		/// </summary>
		public int ExecutableActionTypeId
		{
			get { return (int)Model.ExecutableActionType; }
			set
			{
				if ((byte)Model.ExecutableActionType != (byte)value)
				{
					Model.ExecutableActionType = (ExecutableActionTypes)(byte)value;
					this.OnPropertyChanged("ExecutableActionTypeId");
					this.NotifyPropertyChanged("IsStarting");
				}
			}
		}
		#endregion
		#endregion

		#region Helpers

		/// <summary>
		/// Maps bound names to model field names before asking the base for an error: SelectHostVM
		/// becomes HostId, and Services or SelectedItem becomes Key.
		/// </summary>
		public override String this[String columnName]
		{
			get
			{
				if (columnName == "SelectHostVM")
				{	// SelectHostVM in xaml should have been "HostId"
					columnName = "HostId";
				}
				if (columnName == "Services" || columnName == "SelectedItem")
				{	// both "Services" && "SelectedItem" are bound, ref: #158,#845
					columnName = "Key";
				}
				return base[columnName];
			}
		}


		/// <summary>
		/// Runs the base checks first, then the host and the service key, stopping at the first
		/// failure.
		/// </summary>
		public override Boolean Validate()
		{
			if (!base.Validate())
				return false;

			if (!Model.IsHostValid()) return false;

			if (!Model.IsKeyValid()) return false;

			return true;
		}

		/// <summary>
		/// Built anew on each read: Execute runs through an AsyncCommand, ExecuteVerbose through a
		/// plain Command.
		/// </summary>
		public override System.Collections.ObjectModel.ObservableCollection<MenuItemModel> MenuItemVMs
		{
			get
			{
				return new System.Collections.ObjectModel.ObservableCollection<MenuItemModel>(
					new List<MenuItemModel>()
					{
						new MenuItemModel(Resources.MENU_ITEM_EXECUTE, "VectorRefreshMenuItemStyle",
							new AsyncCommand(() => this.Execute())),
						new MenuItemModel(Resources.MENU_ITEM_EXECUTE_VERBOSE, "VectorRefreshMenuItemStyle",
							new Command(ExecuteVerbose)),
					});
			}
		}
		#endregion

		#endregion
	}
}
