/*
 * Options tab that exposes AgentServerModel fields as bindable properties. The delegated getters
 * return a default while Model is null, and most setters do nothing then. SetModel installs the
 * model and raises notifications so bound controls reread. It dereferences SelectScheduleVM, which
 * only InitializationComplete creates, so InitializationComplete must run before SetModel. The tab
 * passes itself to SelectScheduleViewModel.
 */
namespace ServerManagerLibrary
{
	/// <summary>
	/// AgentServerPropertiesTabViewModel
	/// </summary>
	public class AgentServerPropertiesTabViewModel : TabItemViewModel,
		IScheduleViewModel,
		IHelpTopic
	{
		#region Read-Only Properties 

		/// <summary>
		/// IdMethodsTypes
		/// </summary>
		public PolymorphicType<HostIdMethodTypes>[] IdMethodsTypes => new PolymorphicType<HostIdMethodTypes>[]
			{
				new PolymorphicType<HostIdMethodTypes>(
					(byte)HostIdMethodTypes.DNS,
					Resources.HOST_ID_METHOD_DNS,
					null
				),
				new PolymorphicType<HostIdMethodTypes>(
					(byte)HostIdMethodTypes.fDNS,
					Resources.HOST_ID_METHOD_DNSFQDN,
					null
				),
				new PolymorphicType<HostIdMethodTypes>(
					(byte)HostIdMethodTypes.IP,
					Resources.HOST_ID_METHOD_IP,
					null
				),
				new PolymorphicType<HostIdMethodTypes>(
					(byte)HostIdMethodTypes.LocalDN,
					Resources.HOST_ID_METHOD_LOCAL_DN,
					null
				),
				new PolymorphicType<HostIdMethodTypes>(
					(byte)HostIdMethodTypes.LocalfDN,
					Resources.HOST_ID_METHOD_LOCAL_FQDN,
					null
				),
				new PolymorphicType<HostIdMethodTypes>(
					(byte)HostIdMethodTypes.LocalIP,
					Resources.HOST_ID_METHOD_LOCAL_IP,
					null
				)

			};



		public string HelpTopic => "Agent Server";

		#endregion



		#region Read-Write Properties

		/// <summary>
		/// AgentServerModel
		/// </summary>
		public AgentServerModel Model { get; set; }

		/// <summary>
		/// Null until InitializationComplete runs.
		/// </summary>
		public SelectScheduleViewModel SelectScheduleVM { get; set; }

		#endregion

		#region Constructor

		/// <summary>
		/// AgentServerPropertiesTabViewModel
		/// </summary>
		public AgentServerPropertiesTabViewModel() :
			base(Resources.OPTIONS)
		{

		}

		/// <summary>
		/// SetModel
		/// </summary>
		public void SetModel(AgentServerModel model)
		{
			Model = model;
			// Throws NullReferenceException if called before InitializationComplete. ScheduleId
			// itself is not re-notified here.
			SelectScheduleVM.NotifyPropertyChanged("Name");
			NotifyPropertyChanged("Enabled");
			NotifyPropertyChanged("Install");
			NotifyPropertyChanged("SaveAll");
			NotifyPropertyChanged("IdMethodTypeId");
		}

		/// <summary>
		/// InitializationComplete
		/// </summary>
		public override void InitializationComplete()
		{
			base.InitializationComplete();
			SelectScheduleVM = new SelectScheduleViewModel(this);
			NotifyPropertyChanged("SelectScheduleVM");
		}

		#endregion

		#region Read-Write Delegated Properties 


		/// <summary>
		/// Enabled
		/// </summary>
		public bool Enabled
		{
			get
			{
				// False while no model is set, so an unloaded tab shows the option as off.
				return Model != null && Model.Enabled;
			}

			set
			{
				// Writes and notifies only on a real change; with no model the value is dropped.
				if (Model != null && Model.Enabled != value)
				{
					Model.Enabled = value;

					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Install
		/// </summary>
		public bool Install
		{
			get
			{
				return Model != null && Model.Install;
			}

			set
			{
				if (Model != null && Model.Install != value)
				{
					Model.Install = value;

					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// SaveAll
		/// </summary>
		public bool SaveAll
		{
			get
			{
				return Model != null && Model.SaveAll;
			}

			set
			{
				if (Model != null && Model.SaveAll != value)
				{
					Model.SaveAll = value;

					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Method
		/// </summary>
		public int IdMethodTypeId
		{
			get
			{
				// Without a model the selector shows LocalfDN. The enum is read as a byte,
				// matching the byte ids used in IdMethodsTypes.
				return Model != null
					? (byte)Model.IdMethodType
					: (byte)HostIdMethodTypes.LocalfDN;
			}

			set
			{
				// Unlike the bool setters, this writes and notifies even when the value is
				// unchanged.
				if (Model != null)
				{
					Model.IdMethodType = (HostIdMethodTypes)(byte)value;

					OnPropertyChanged();
				}
			}
		}
		#region Schedule

		/// <summary>
		/// ScheduleId
		/// </summary>
		public uint? ScheduleId
		{
			get
			{
				// With no model this returns 0, not null.
				return Model != null
					? Model.AgentScheduleId
					: 0;
			}

			set
			{
				if (Model != null)
				{
					// A cleared selection (null) is stored as 0.
					Model.AgentScheduleId = value ?? 0;

					OnPropertyChanged();
					// Also re-notifies the selector, so it reflects the new schedule.
					NotifyPropertyChanged("SelectScheduleVM");
				}
			}
		}

		/// <summary>
		/// ScheduleEnabled
		/// </summary>
		public bool? ScheduleEnabled => true;

		#endregion

		#endregion

		#region Override Functions

		/// <summary>
		/// IsDirty
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				return Model?.IsDirty ?? false;
			}

			set
			{
				// Only clearing is passed on; setting true is ignored. Model is dereferenced
				// without a check, so clearing before SetModel throws.
				if (!value)
				{
					Model.IsDirty = false;
				}
			}
		}

		#endregion
	}
}
