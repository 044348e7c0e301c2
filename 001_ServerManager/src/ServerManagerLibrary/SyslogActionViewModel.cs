/*
 * Edits an action that sends a syslog message to a host, with facility, optional priority, port
 * and message. The model keeps the host as a name. The constructor defaults a new action to the
 * local machine name. InitializationComplete builds the SelectHostVM picker and selects the known
 * host of that name, and the picker's handler writes the chosen host's name back or clears it. The
 * indexer routes the picker's validation to Host, and the menu offers a test send.
 */
using System;
using System.Net;
using EvriVio;

namespace ServerManagerLibrary
{
	public class SyslogActionViewModel : BaseActionViewModel<SyslogActionModel>
	{
		#region Fields

		#endregion

		#region Properties

		public override string HelpTopic => "Action Syslog Properties";

		#region Collections

		/// <summary>
		/// Twenty-four facilities, each labeled with its enum name; the byte value is what
		/// FacilityTypeId stores.
		/// </summary>
		public PolymorphicType<Facility>[] AvailableFacilities
		{
			get
			{
				return new PolymorphicType<Facility>[]
				{
					new PolymorphicType<Facility>((byte)Facility.Auth, Facility.Auth.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Auth10, Facility.Auth10.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Auth13, Facility.Auth13.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Auth14, Facility.Auth14.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Clock, Facility.Clock.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Clock15, Facility.Clock15.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Daemon, Facility.Daemon.ToString()),
					new PolymorphicType<Facility>((byte)Facility.FTP, Facility.FTP.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Kern, Facility.Kern.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Local0, Facility.Local0.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Local1, Facility.Local1.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Local2, Facility.Local2.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Local3, Facility.Local3.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Local4, Facility.Local4.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Local5, Facility.Local5.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Local6, Facility.Local6.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Local7, Facility.Local7.ToString()),
					new PolymorphicType<Facility>((byte)Facility.LPR, Facility.LPR.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Mail, Facility.Mail.ToString()),
					new PolymorphicType<Facility>((byte)Facility.News, Facility.News.ToString()),
					new PolymorphicType<Facility>((byte)Facility.NTP, Facility.NTP.ToString()),
					new PolymorphicType<Facility>((byte)Facility.Syslog, Facility.Syslog.ToString()),
					new PolymorphicType<Facility>((byte)Facility.User, Facility.User.ToString()),
					new PolymorphicType<Facility>((byte)Facility.UUCP, Facility.UUCP.ToString()),
				};
			}
		}

		/// <summary>
		/// Eight priorities from Debug to Emergency, with labels from the resources.
		/// </summary>
		public PolymorphicType<Priority>[] AvailablePriorities
		{
			get
			{
				return new PolymorphicType<Priority>[]
				{
					new PolymorphicType<Priority>((byte)Priority.Debug, Resources.SYSLOG_PRI_DEBUG),
					new PolymorphicType<Priority>((byte)Priority.Info, Resources.SYSLOG_PRI_INFO),
					new PolymorphicType<Priority>((byte)Priority.Notice, Resources.SYSLOG_PRI_NOTICE),
					new PolymorphicType<Priority>((byte)Priority.Warning, Resources.SYSLOG_PRI_WARNING),
					new PolymorphicType<Priority>((byte)Priority.Error, Resources.SYSLOG_PRI_ERROR),
					new PolymorphicType<Priority>((byte)Priority.Critical, Resources.SYSLOG_PRI_CRITICAL),
					new PolymorphicType<Priority>((byte)Priority.Alert, Resources.SYSLOG_PRI_ALERT),
					new PolymorphicType<Priority>((byte)Priority.Emergency, Resources.SYSLOG_PRI_EMERGENCY),
				};
			}
		}

		public SelectHostViewModel SelectHostVM { get; set; }
		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// Only a new action with no host gets the name from Dns.GetHostName; a saved host is left
		/// as it is.
		/// </summary>
		public SyslogActionViewModel(ActionModel actionModel, SyslogActionModel model)
			: base(actionModel, model)
		{
			// default to the current host...
			if (actionModel.IsNew && String.IsNullOrEmpty(model.Host))
			{
				model.Host = Dns.GetHostName();
			}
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
			if (!Initialized)
			{
				// The picker starts with id 0, and its handler is attached before the host is
				// preselected, so a SelectedId change made here runs the handler too. Base
				// initialization runs last, after the picker exists.
				this.SelectHostVM = new SelectHostViewModel(0);
				this.SelectHostVM.PropertyChanged += OnSelectHostVMPropertyChanged;
				this.SelectHostVM.InitializationComplete();
				NotifyPropertyChanged("SelectHostVM");

				// set the selected host, if found (#546)...
				HostModel host = MainViewModel.Instance.HostVMs.GetObjectModel(Model.Host);
				// The lookup is by name among the known hosts. When none matches, for example a
				// machine name never added as a host, the picker is not set.
				if (host != null)
				{
					this.SelectHostVM.SelectedId = host.Id;
				}

				base.InitializationComplete();
			}
		}

		/// <summary>
		/// Reacts only to SelectedId. A positive id stores the selected host's Name, and anything
		/// else clears the host. Errors are shown through Commands.DisplayException.
		/// </summary>
		private void OnSelectHostVMPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			try
			{
				if (args.PropertyName == "SelectedId")
				{
					if (SelectHostVM.SelectedId > 0)
					{
						Model.Host = SelectHostVM.SelectedModel.Name;
					}
					else
					{	// no selection, do not allow local host either...
						Model.Host = null;
					}
					this.NotifyPropertyChanged("SelectHostVM");
				}
			}
			catch (Exception e)
			{
				Commands.DisplayException.Invoke(e);
			}
		}

		#region Accessors

		#region AO

		/// <summary>
		/// Port, facility and priority write straight to the model without comparing or raising a
		/// change.
		/// </summary>
		public ushort Port
		{
			get { return Model.Port; }
			set
			{
				Model.Port = value;
			}
		}

		public int FacilityTypeId
		{
			get { return (int)Model.Facility; }
			set
			{
				// The int is narrowed to byte before the cast, so only its low eight bits reach
				// the model.
				Model.Facility = (Facility)(byte)value;
			}
		}

		public int PriorityTypeId
		{
			get { return (int)Model.Priority; }
			set
			{
				Model.Priority = (Priority)(byte)value;
			}
		}

		public bool SetPriority
		{
			get { return Model.SetPriority; }
			set
			{
				if (Model.SetPriority != value)
				{
					Model.SetPriority = value;
					NotifyPropertyChanged("SetPriority");
				}
			}
		}

		public string Message
		{
			get { return Model.Message; }
			set
			{
				if (Model.Message != value)
				{
					Model.Message = value;
					NotifyPropertyChanged("Message");
				}
			}
		}

		#endregion

		#endregion

		#region Helpers

		/// <summary>
		/// Errors for the picker are looked up under the model's Host field.
		/// </summary>
		public override String this[String columnName]
		{
			get
			{
				if (columnName == "SelectHostVM")
				{	// SelectHostVM in xaml should have been "Host"
					columnName = "Host";
				}
				return base[columnName];
			}
		}

		/// <summary>
		/// Checks host, port and message in turn, stopping at the first failure; the base Validate
		/// is not called.
		/// </summary>
		public override Boolean Validate()
		{
			if (!Model.IsHostValid()) return false;
			if (!Model.IsPortValid()) return false;
			if (!Model.IsMessageValid()) return false;
			return true;
		}

		/// <summary>
		/// Built anew on each read, with a single item that runs Test through an AsyncCommand.
		/// </summary>
		public override System.Collections.ObjectModel.ObservableCollection<MenuItemModel> MenuItemVMs
		{
			get
			{
				return new System.Collections.ObjectModel.ObservableCollection<MenuItemModel>
				{
					new MenuItemModel(Resources.MENU_ITEM_TEST_SYSLOG_MESSAGE, "VectorRefreshMenuItemStyle",
						new AsyncCommand(() => this.Test()))
				};
			}
		}

		#endregion

		#endregion
	}
}
