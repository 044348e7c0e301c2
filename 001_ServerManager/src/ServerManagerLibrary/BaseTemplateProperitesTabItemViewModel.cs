/*
 * Base for template property tabs that edit one or several template/model pairs side by side.
 * Construction builds the verbose log view model and, for subclasses that support testing, a tool
 * item wired to TestCommand. InitializationComplete later creates the host selector and listens
 * for its changes. Testing runs against either the selected host or the main view model's service
 * host, marks both the parent and this tab as busy, and reports progress to VerboseVM. Validation
 * errors come from asking each model in turn.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using XPlatformShared;
using XPlatformShared.Protocols;
using Newtonsoft.Json;
using ITAShared;

namespace ServerManagerLibrary
{
	public abstract class BaseTemplateProperitesTabItemViewModel<T> :
		TabItemViewModel,
		IKeyParameters,
		IHelpTopic,
		IDataErrorInfo
		where T : BaseModel
	{
		protected List<TemplateModel> TemplateModels;
		protected List<T> Models { get; private set; }
		protected ISelectHostsViewModel ISelectHostsVM { get; private set; }

		public SelectHostViewModel SelectHostVM { get; private set; }

		/// <summary>
		/// Testing is offered only when exactly one model is being edited.
		/// </summary>
		public bool DisplayTest
		{
			get
			{
				return Models.Count == 1;
			}
		}

		public abstract string HelpTopic
		{
			get;
		}

		/// <summary>
		/// A new command object is returned on every read.
		/// </summary>
		public IAsyncCommand TestCommand
		{
			get
			{
				return new AsyncCommand(Test);
			}
		}

		public BaseVerboseViewModel VerboseVM
		{
			get; set;
		}

		protected ITemplateViewModel IParentVM { get; private set; }

		public ObservableCollection<ToolItemViewModel> ToolViewModels
		{
			get; private set;
		}

		public bool AutoAssign { get; set; } = true;

		private TemplateTestToolItemViewModel
			TemplateTestToolItemVM;

		public BaseTemplateProperitesTabItemViewModel(string tabCaption,
			ITemplateViewModel parentVM,
			TemplateModel templateModel,
			T model) :
				base(tabCaption)
		{
			IParentVM = parentVM;
			ISelectHostsVM = parentVM;
			TemplateModels = new List<TemplateModel>()
			{
				templateModel
			};
			Models = new List<T>()
			{
				model
			};
			InitializeToolWindowVMs();
		}

		public BaseTemplateProperitesTabItemViewModel(string tabCaption,
			ITemplateViewModel parentVM,
			List<TemplateModel> templateModels,
			List<T> models) :
				base(tabCaption)
		{
			IParentVM = parentVM;
			ISelectHostsVM = parentVM;
			TemplateModels = templateModels;
			Models = models;
			InitializeToolWindowVMs();
		}

		public override void Dispose()
		{
			IParentVM = null;
			ISelectHostsVM = null;
			if (SelectHostVM != null)
			{
				SelectHostVM.PropertyChanged -= OnSelectHostVMPropertyChanged;
				SelectHostVM.Dispose();
			}
			VerboseVM?.Dispose();
			base.Dispose();
		}

		public override void InitializationComplete()
		{
			base.InitializationComplete();
			// Created lazily and only once; the handler added here is removed again in Dispose.
			if (SelectHostVM == null)
			{
				SelectHostVM = new SelectHostViewModel(0);
				SelectHostVM.PropertyChanged += OnSelectHostVMPropertyChanged;
				SelectHostVM.InitializationComplete();
				NotifyPropertyChanged(nameof(SelectHostVM));
			}
		}

		private void InitializeToolWindowVMs()
		{
			VerboseVM = new BaseVerboseViewModel();
			// Only subclasses implementing ITemplateTestPropertiesViewModel get the test tool
			// item; for the others, ToolViewModels stays null.
			if (this is ITemplateTestPropertiesViewModel)
			{
				ToolViewModels =
					new ObservableCollection<ToolItemViewModel>();

				TemplateTestToolItemVM = new TemplateTestToolItemViewModel
				{
					VerboseVM = VerboseVM,
					TestCommand = TestCommand
				};
				ToolViewModels.Add(
					TemplateTestToolItemVM);
			}
		}

		public virtual void OnSelectHostVMPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// With AutoAssign on, picking a host adds it to the parent's assigned host list
			// straight away.
			if (e.PropertyName == nameof(SelectHostVM.SelectedId))
			{
				if (AutoAssign)
				{
					var hostModel = SelectHostVM.SelectedModel;
					if (hostModel != null)
					{
						ISelectHostsVM.SelectHostsVM.Add(
							new HostViewModel(null, hostModel, false));
					}
				}
				NotifyPropertyChanged(nameof(SelectHostVM));
			}
		}

		protected bool IsNew
		{
			get
			{
				// Decided by the first template alone: the tab is new when that template's Id is
				// 0, and also when there are no templates.
				foreach (var iTemplate in TemplateModels)
				{
					return iTemplate.Id == 0;
				}
				return true;
			}
		}

		private TemplateModel TemplateModel
		{
			get
			{
				if (TemplateModels == null || TemplateModels.Count <= 0)
				{
					return null;
				}
				return TemplateModels[0];
			}
		}

		public virtual bool DisplayHost
		{
			get
			{
				return true;
			}
		}

		protected bool UseSelectedHost
		{
			get; set;
		}

		public virtual async Task Test()
		{
			try
			{
				if (IParentVM.IIsWaitingForResultVM.IsWaitingForResult)
				{
					return;
				}
				if (!Validate())
				{
					throw new Exception(
						Resources.VALIDATION_ERRORS);
				}
				HostModel hostModel;
				// The host comes from the selector when the tab shows it or UseSelectedHost is
				// set; otherwise the test runs on the main view model's service host.
				if (DisplayHost || UseSelectedHost)
				{
					hostModel = SelectHostVM.SelectedModel;
					if (hostModel == null)
					{
						throw new Exception(
							Resources.VALIDATION_ERROR_HOST);
					}
				}
				else
				{
					hostModel = MainViewModel.Instance.ServiceHost;
				}

				IParentVM.IIsWaitingForResultVM.IsWaitingForResult = true;
				try
				{
					if (await Test(hostModel))
					{
						// The offer to assign the tested host is made only when the host selector
						// is shown and the host is not yet in the template's list.
						if (DisplayHost)
						{
							var iModel = ISelectHostsVM.SelectHostsVM.Model;
							if (iModel != null)
							{
								if (!iModel.ContainsId(hostModel.Id))
								{
									if (Commands.AskQuestionWithKvps.Invoke(Resources.PROMPT_ASSIGN_HOST_TO_TEMPLATE,
															 new Dictionary<string, object>
															 {
																{ Resources.HOST, hostModel},
																{ Resources.TEMPLATE, TemplateModel?.Name},
															 }))
									{
										ISelectHostsVM.SelectHostsVM.Add(
										new HostViewModel(
											null, hostModel, false));
									}
								}
							}
						}
					}
				}
				finally
				{
					IParentVM.IIsWaitingForResultVM.IsWaitingForResult = false;
				}
			}
			catch (Exception ex)
			{
				Commands.DisplayException.Invoke(ex);
			}
		}

		public async Task<bool> Test(HostModel hostModel)
		{
			// Guards on this tab's own busy flag, which is separate from the parent's, and returns
			// false without testing when the flag is set.
			if (IsWaitingForResult)
			{
				return false;
			}
			IsWaitingForResult = true;
			try
			{
				VerboseVM?.Clear(this);
				// Only the first template is tested and its result returned; with no templates,
				// the result is false.
				foreach (var templateModel in TemplateModels)
				{
					return await MainViewModel.Instance.Test(hostModel, templateModel, VerboseVM.OnProgress);
				}
				return false;
			}
			finally
			{
				IsWaitingForResult = false;
			}
		}

		public async Task Cancel()
		{
			await MainViewModel.Instance.Cancel(this);
		}

		public uint[] GetKeyParameters()
		{
			// The key is [selected host Id, first template Id], or null until both a host and a
			// template exist.
			if (SelectHostVM.SelectedId != null && TemplateModel != null)
			{
				return new uint[]{
					 SelectHostVM.SelectedId.Value,
					TemplateModel.Id };
			}
			return null;
		}

		public virtual string this[string columnName]
		{
			get
			{
				foreach (var iModel in Models)
				{
					var error = iModel[columnName];
					if (error != null)
					{
						return error;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Always returns one entry, which is null when the property has no error.
		/// </summary>
		public override System.Collections.IEnumerable GetErrors(string propertyName)
		{
			return new List<string>
			{
				this[propertyName]
			};
		}
	}
}
