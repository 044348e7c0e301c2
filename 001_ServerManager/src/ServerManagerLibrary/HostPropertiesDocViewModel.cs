/*
 * A document view model that edits one host, or several hosts together, through a set of tab view
 * models and a tool pane for template and report assignments. Each constructor builds a new
 * HostModel from every host passed in and pairs it with an AssignableHostModel wrapper.
 * InitializationComplete creates the tabs, which all share the Models list, and the assignment
 * tool. Save first validates the tabs, then sends the dirty host and its dirty assignment sets
 * through MainViewModel.Instance. Dispose releases the tabs and the tool, then clears every list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
	public class HostPropertiesDocViewModel : PropertiesDocViewModel, ISelectedTabViewModel
	{
		#region Fields
		/// <summary>
		/// Backs SelectedTabIndex. Validate moves it to the first tab that fails.
		/// </summary>
		int selectedTabIndex = 0;

		#region Commands
		/// <summary>
		/// Each read of this getter returns a new AsyncCommand bound to Save.
		/// </summary>
		public override ICommand SaveCommand
		{
			get
			{
				return new AsyncCommand(Save);
			}
		}

		public override ICommand DeleteCommand
		{
			get
			{
				return new AsyncCommand(DeletePrompt);
			}
		}
		#endregion Commands

		#region Bindings

		public override bool DisplayDelete
		{
			get
			{
				return true;
			}
		}

		public string ImageLargeStyle
		{
			get
			{
				return "HostsDocumentStyle";
			}
		}

		/// <summary>
		/// The two lists are filled in step, so the assignable entry at index i wraps the host at
		/// index i.
		/// </summary>
		public List<HostModel> Models { get; private set; } = new List<HostModel>();
		public List<AssignableHostModel> AssignableModels { get; private set; } = new List<AssignableHostModel>();
		public ObservableCollection<TabItemViewModel> TabItemViewModels { get; set; }
		public ObservableCollection<ToolItemViewModel> ToolViewModels { get; private set; }
		SelectHostAssignmentsToolItemViewModel SelectAssignmentsToolItemVM { get; set; }
		#endregion Bindings
		#endregion Fields
		#region Constructors

		/// <summary>
		/// Only the single-host constructor sets Title. For several hosts, Title stays at whatever
		/// the base class holds.
		/// </summary>
		public HostPropertiesDocViewModel(HostModel model)
		{
			HostModel hostModel = new HostModel(model);
			Models.Add(hostModel);
			AssignableModels.Add(new AssignableHostModel(hostModel));
			Title = model.ToString();
		}

		public HostPropertiesDocViewModel(List<HostModel> models)
		{
			foreach (HostModel model in models)
			{
				HostModel hostModel = new HostModel(model);
				Models.Add(hostModel);
				AssignableModels.Add(new AssignableHostModel(hostModel));
			}
		}

		~HostPropertiesDocViewModel()
		{
		}
		#endregion Constructors

		#region Methods

		/// <summary>
		/// Models and AssignableModels are null after this, so Id, Name and IsDirty must not be
		/// read once disposed.
		/// </summary>
		public override void Dispose()
		{
			if (TabItemViewModels != null)
			{
				foreach (TabItemViewModel tabItemViewModel in TabItemViewModels)
				{
					tabItemViewModel.Dispose();
				}
				TabItemViewModels = null;
			}

			ToolViewModels = null;

			SelectAssignmentsToolItemVM?.Dispose();
			SelectAssignmentsToolItemVM = null;

			Models = null;
			AssignableModels = null;


			base.Dispose();
		}

		/// <summary>
		/// The tabs are built only on the first call. The assignment tool is rebuilt on every call,
		/// and any earlier tool is disposed first.
		/// </summary>
		public override void InitializationComplete()
		{
			if (!Initialized)
			{
				base.InitializationComplete();

				ObservableCollection<TabItemViewModel> newTabItemViewModels = new ObservableCollection<TabItemViewModel> {
							new HostGeneralTabViewModel(this, Models),
							new HostWindowsTabViewModel(this, Models),
							new HostSftpTabViewModel(this, Models),
							new HostFtpTabViewModel(this, Models),
							new HostSnmpTabViewModel(this, Models),
							new HostWmiTabViewModel(this, Models),
							new HostContactTabViewModel(this, Models),
							new HostTemplateExclusionsTabViewModel(this, Models)
							};
				// Inventory and summary tabs exist only when exactly one host is edited. Several
				// hosts get only the eight shared tabs above.
				if (Models.Count == 1)
				{
					newTabItemViewModels.Add(new HostInventoryTabViewModel(new HostViewModel(null, Models[0], false)));
					newTabItemViewModels.Add(new HostSummaryTabViewModel(Models[0]));
					// This runs unawaited, so the tabs appear at once and the log summary tab may
					// be appended later.
					InitializeAsync().FireAndForget();
				}
				TabItemViewModels = newTabItemViewModels;
				NotifyPropertyChanged(nameof(TabItemViewModels));
			}

			SelectAssignmentsToolItemVM?.Dispose();
			SelectAssignmentsToolItemVM = new SelectHostAssignmentsToolItemViewModel(AssignableModels);
			SelectAssignmentsToolItemVM.InitializationComplete();
			ToolViewModels = new ObservableCollection<ToolItemViewModel>() { SelectAssignmentsToolItemVM };
			NotifyPropertyChanged(nameof(ToolViewModels));
		}

		async Task InitializeAsync()
		{
			if (Models.Count != 1) return;

			// The log summary tab is added only when the host's security event log maps to a
			// nonzero template id that TemplateVMs still holds.
			uint templateId = await MainViewModel.Instance.GetTemplatelId(new LogRepositoryLogViewModel(null, LogTypes.Host, Models[0], I18NResources.EVENT_LOG_SECURITY));
			if (templateId > 0 && MainViewModel.Instance.TemplateVMs.GetObjectModel(templateId) != null)
				TabItemViewModels.Add(new HostLogSummaryTabViewModel(Models[0]));
		}

		/// <summary>
		/// Resets both lists to the single given pair. The tabs and the tool are not rebuilt here.
		/// </summary>
		public void InitializationComplete(AssignableHostModel assignableHostModel)
		{
			Models.Clear();
			Models.Add(assignableHostModel.Model);
			AssignableModels.Clear();
			AssignableModels.Add(assignableHostModel);
		}
		#endregion Methods

		#region Bindings
		#region Common
		/// <summary>
		/// With several hosts, Id is 0, Name is the "all" text, and the detail title and subtitle
		/// are null.
		/// </summary>
		public override uint Id { get { return Models.Count != 1 ? 0 : Models[0].Id; } }
		public string Name { get { return Models.Count != 1 ? Resources.PARENTHESIS_ALL : Models[0].LongDisplay; } }
		public string DetailTitle { get { return Models.Count != 1 ? null : Models[0].LongDisplay; } }
		public string DetailSubTitle { get { return Models.Count != 1 ? null : Resources.HOST_DETAIL_SUB_TITLE; } }
		#endregion Common

		#region Selected Tab Item
		public int SelectedTabIndex
		{
			get { return selectedTabIndex; }
			set
			{
				if (value != selectedTabIndex)
				{
					selectedTabIndex = value;
					OnPropertyChanged("SelectedTabIndex");
				}
			}
		}
		#endregion Selected Tab Item


		/// <summary>
		/// The document counts as dirty when any host or any assignment wrapper is dirty.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				foreach (HostModel model in Models)
				{
					if (model.IsDirty) return true;
				}
				foreach (AssignableHostModel model in AssignableModels)
				{
					if (model.IsDirty) return true;
				}
				return false;
			}
		}
		#endregion Bindings

		#region Commands
		#region Save
		/// <summary>
		/// Stops at the first tab that fails. For example, if the third tab fails, SelectedTabIndex
		/// becomes 2, so that tab is shown.
		/// </summary>
		public override bool Validate()
		{
			int index = 0;
			if (TabItemViewModels != null)
			{
				foreach (TabItemViewModel tabViewModel in TabItemViewModels)
				{
					if (!tabViewModel.Validate())
					{
						SelectedTabIndex = index;
						return false;
					}
					index++;
				}
			}
			return true;
		}

		/// <summary>
		/// Only one host can be saved; more than one throws. The host is updated before its
		/// assignments. Each of the four assignment sets is sent only when it is non-null and
		/// dirty. The wrapper's flag is then cleared so IsDirty no longer reports it.
		/// </summary>
		public override async Task Save()
		{
			if (Models.Count > 1) throw new NotImplementedException();
			if (!Validate()) throw new Exception(Resources.VALIDATION_ERRORS);

			if (Models[0].IsDirty)
			{
				await MainViewModel.Instance.UpdateModel(Models[0]);
			}

			foreach (AssignableHostModel model in AssignableModels)
			{
				if (model.IsDirty)
				{
					if(model.TemplatesModel != null && model.TemplatesModel.IsDirty)
						await MainViewModel.Instance.AssignTemplatesToHost(model.Model, model.TemplatesModel, false);
					if (model.TemplateGroupsModel != null && model.TemplateGroupsModel.IsDirty)
						await MainViewModel.Instance.AssignTemplateGroupsToHost(model.Model, model.TemplateGroupsModel);
					if (model.ReportsModel != null && model.ReportsModel.IsDirty)
						await MainViewModel.Instance.AssignReportsToHost(model.Model, model.ReportsModel, false);
					if (model.ReportGroupsModel != null && model.ReportGroupsModel.IsDirty)
						await MainViewModel.Instance.AssignReportGroupsToHost(model.Model, model.ReportGroupsModel);
					model.IsDirty = false;
				}
			}
			Title = Models[0].ToString();
			NotifyPropertiesChanged();
		}
		#endregion Save

		#region Delete
		/// <summary>
		/// With several hosts selected, nothing is deleted.
		/// </summary>
		public async Task DeletePrompt()
		{
			if(Models.Count == 1)
				await MainViewModel.Instance.DeletePrompt(new HostViewModel(null, Models[0], false));
		}
		#endregion Delete

		#endregion Commands
		#region PropertyChanged
		/// <summary>
		/// DetailTitle follows LongDisplay, which a saved host update may change. DetailSubTitle is
		/// raised alongside it.
		/// </summary>
		void NotifyPropertiesChanged()
		{
			NotifyPropertyChanged(nameof(DetailTitle));
			NotifyPropertyChanged(nameof(DetailSubTitle));
		}
		#endregion PropertyChanged

		/// <summary>
		/// Shows the host's long display text, or the "all" text when several hosts are edited.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
