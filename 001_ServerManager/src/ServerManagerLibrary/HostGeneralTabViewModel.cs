/*
 * General host tab that edits the name, description, alias and agent flags of one or more hosts,
 * and builds child view models for execution settings, day and time exclusions and schedule
 * selection. Each child receives the matching sub-model of every host, so an edit made through it
 * reaches all of them. Setters ignore null from mixed-state controls and otherwise assign the
 * value to each host, and the name can be edited only when a single host is open.
 */
using System;
using System.Collections.Generic;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
	public class HostGeneralTabViewModel : BaseHostTabViewModel, IScheduleViewModel
	{
		#region IHelpTopic Overrides

		public override string HelpTopic
		{
			get
			{
				return "Host Properties";
			}
		}

		#endregion

		#region Interface

		public SelectScheduleViewModel SelectScheduleVM { get; set; }

		public IExecutionEnabledViewModel ExecutionEnabledVM { get; protected set; }

		public DayTimeExclusionsViewModel ExclusionsVM { get; private set; }

		#endregion

		#region Constructors
		public HostGeneralTabViewModel(IIsWaitingForResultViewModel parentVM, HostModel hostModel)
			: base(Resources.TAB_GENERAL, parentVM, hostModel)
		{
		}

		public HostGeneralTabViewModel(IIsWaitingForResultViewModel parentVM, List<HostModel> models)
			: base(Resources.TAB_GENERAL, parentVM, models)
		{
		}
		#endregion

		#region Overrides

		public override void InitializationComplete()
		{
			base.InitializationComplete();

			{
				// Each child view model is followed by a notification, so a view already bound to
				// the still-null property picks up the new instance.
				List<ExecutionEnabledModel> itemModels = new List<ExecutionEnabledModel>();

				foreach (var t in models)
				{
					itemModels.Add(t.ExecutionEnabledModel);
				}

				ExecutionEnabledVM = new ExecutionEnabledViewModel(itemModels);

				NotifyPropertyChanged("ExecutionEnabledVM");
			}
			
			{
				List<ListModel<DayTimeXItemModel>> itemModels = new List<ListModel<DayTimeXItemModel>>();

				foreach (var t in models)
				{
					itemModels.Add(t.DayTimeXModel);
				}

				ExclusionsVM = new DayTimeExclusionsViewModel(itemModels);

				NotifyPropertyChanged("ExclusionsVM");
			}

			// SelectScheduleVM is created last and receives this tab as its IScheduleViewModel.
			SelectScheduleVM = new SelectScheduleViewModel(this);

			NotifyPropertyChanged("SelectScheduleVM");
		}
		#endregion

		public bool? Enabled
		{
			set
			{
				if (value != null)
				{
					foreach (var m in models)
					{
						m.Enabled = (bool)value;
					}

					OnPropertyChanged(nameof(Enabled));
				}
			}
		}

		#region Properties
		public bool NameEnabled
		{
			get
			{
				// True only for a single host, matching the Name setter, which ignores edits when
				// several hosts are open.
				return models.Count == 1;
			}
		}

		public string Name
		{
			set
			{
				// Null input is ignored instead of clearing the name.
				if (value == null)
					return;

				//Don't change multiple names to the same name.
				if (models.Count > 1)
					return;

				models[0].Name = value;

				OnPropertyChanged(nameof(Name));
			}
		}

		public string Description
		{
			set
			{
				if (value == null)
					return;

				foreach (var model in models)
				{
					model.Description = value;
				}

				OnPropertyChanged("Description");
			}
		}

		public string Alias
		{
			set
			{
				if (value == null)
					return;

				foreach (var model in models)
				{
					model.Alias = value;
				}

				OnPropertyChanged("Alias");
			}
		}

		public bool? IsManagedByAutoConfig
		{
			set
			{
				if (value == null)
					return;

				foreach (var model in models)
				{
					model.IsManagedByAutoConfig = (bool)value;
				}

				OnPropertyChanged(nameof(IsManagedByAutoConfig));
			}
		}

		public bool? IsAgentInstallEnabled
		{
			set
			{
				if (value == null)
					return;

				foreach (var model in models)
				{
					model.IsAgentInstallEnabled = (bool)value;
				}

				OnPropertyChanged(nameof(IsAgentInstallEnabled));
			}
		}

		public bool? AgentKeepAlive
		{
			set
			{
				if (value == null)
					return;

				foreach (var model in models)
				{
					model.AgentKeepAlive = (bool)value;
				}

				OnPropertyChanged(nameof(AgentKeepAlive));
			}
		}

		public bool? IsDocker
		{
			set
			{
				if (value == null)
					return;

				foreach (var model in models)
				{
					model.IsDocker = (bool)value;
				}

				OnPropertyChanged(nameof(IsDocker));
			}
		}

		public UInt32? ScheduleId
		{
			set
			{
				// A null value becomes 0 through GetValueOrDefault and is still written to every
				// host, unlike the other setters here, which skip null.
				UInt32 scheduleId = value.GetValueOrDefault();

				foreach (var model in models)
				{
					model.AgentScheduleId = scheduleId;
				}

				OnPropertyChanged("ScheduleId");
				// SelectScheduleVM is announced again so that views bound to it refresh after the
				// schedule changes.
				NotifyPropertyChanged("SelectScheduleVM");
			}
		}
		#endregion

		#region IScheduleViewModel
		/// <summary>
		/// Always reports true; this tab offers no way to switch scheduling off.
		/// </summary>
		public bool? ScheduleEnabled
		{
			get
			{
				return true;
			}
		}
		#endregion
	}
}
