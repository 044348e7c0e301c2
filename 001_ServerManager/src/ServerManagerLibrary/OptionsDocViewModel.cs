/*
 * Shows an options document with email, security, web proxy and misc tabs, loading its settings
 * from MainViewModel.Instance and writing them back on save. The constructor builds the four tab
 * view models in order. InitializationComplete starts an unawaited load that fetches each model
 * and passes it to its tab's SetModel. Save validates first, then sends the four models in turn,
 * and sends the temp path only if its tab marked it dirty.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
	public class OptionsDocViewModel : TabDocumentViewModel, IIsWaitingForResultViewModel
	{
		public OptionsTreeNodeViewModel VM { get; set; }
		/// <summary>
		/// Each read of this property creates a new AsyncCommand that wraps Save.
		/// </summary>
		public ICommand SaveCommand => new AsyncCommand(Save);
		public string ImageLargeStyle => "OptionsDocStyle";

		public string DetailTitle => Resources.OPTIONS;

		public string DetailSubTitle
		{
			get
			{
				return Resources.OPTIONS_DETAIL_SUB_TITLE;
			}
		}

		public OptionsModel Model = new OptionsModel();
		public EmailOptionsExModel EmailModel = new EmailOptionsExModel();
		public AppSettingsModel AppSettingsModel = new AppSettingsModel();
		public HtmlTemplatesModel HtmlTemplatesModel = new HtmlTemplatesModel();
		private readonly EmailPropertiesTabItemViewModel emailTabItemVM;
		private readonly SecurityPropertiesTabItemViewModel securityPropertiesTabItemVM;
		private readonly WebProxyTabItemViewModel webProxyTabItemVM;
		private readonly MiscPropertiesTabItemViewModel miscPropertiesTabItemVM;

		public OptionsDocViewModel()
		{
			this.Text = Resources.OPTIONS;
			this.emailTabItemVM = new EmailPropertiesTabItemViewModel(new EmailPropertiesViewModel(this));
			this.TabItemViewModels.Add(emailTabItemVM);
			this.securityPropertiesTabItemVM = new SecurityPropertiesTabItemViewModel(new SecurityPropertiesViewModel());
			this.TabItemViewModels.Add(securityPropertiesTabItemVM);
			this.webProxyTabItemVM = new WebProxyTabItemViewModel(new WebProxyViewModel());
			this.TabItemViewModels.Add(webProxyTabItemVM);
			this.miscPropertiesTabItemVM = new MiscPropertiesTabItemViewModel(new MiscPropertiesViewModel());
			this.TabItemViewModels.Add(miscPropertiesTabItemVM);
			// Sets the backing field so the email tab, added first at index 0, starts selected.
			this.selectedTabIndex = 0;
		}

		~OptionsDocViewModel()
		{
		}

		public override void InitializationComplete()
		{
			base.InitializationComplete();
			// The load is not awaited; its exceptions are caught inside Initialize and shown
			// through Commands.DisplayException.
			Initialize().FireAndForget(null);
			
		}

		private async Task Initialize()
		{
			// A call made while a load is still running returns at once, so only one load runs at
			// a time.
			if (this.IsWaitingForResult)
				return;
			this.IsWaitingForResult = true;

			try
			{
				await GetModelFromServer();
				this.IsWaitingForResult = false;
			}
			catch (Exception ex)
			{
				this.IsWaitingForResult = false;
				Commands.DisplayException(ex);
			}
		}

		/// <summary>
		/// The getter returns true if any tab is dirty, but the setter writes to the tree node VM,
		/// so the two read and write different state.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				foreach (TabItemViewModel tabItemVM in this.TabItemViewModels)
				{
					if (tabItemVM.IsDirty)
						return true;
				}
				return false;
			}
			set
			{
				this.VM.IsDirty = value;
			}
		}





		private async Task GetModelFromServer()
		{
			this.EmailModel = await MainViewModel.Instance.GetEmailOptions();
			this.emailTabItemVM.VM.SetModel(this.EmailModel);
			this.AppSettingsModel = await MainViewModel.Instance.GetAppSettings();
			this.securityPropertiesTabItemVM.VM.SetModel(AppSettingsModel);
			// Model must arrive before the web proxy tab's SetModel, and the misc tab is set last
			// because it needs Model, the templates and the temp path.
			this.Model = await MainViewModel.Instance.GetOptions();
			this.HtmlTemplatesModel = await MainViewModel.Instance.GetHtmlTemplates();
			this.webProxyTabItemVM.VM.SetModel(this.Model.WebProxyModel);
			var tempPath = await MainViewModel.Instance.GetTempPath();
			this.miscPropertiesTabItemVM.VM.SetModel(this.Model, this.HtmlTemplatesModel, tempPath);
		}

		public override async Task Save()
		{
			// When this fails, Validate has already selected the first invalid tab.
			if (!Validate())
				throw new Exception(Resources.VALIDATION_ERRORS);

			await MainViewModel.Instance.SetEmailOptions(this.EmailModel);
			await MainViewModel.Instance.SetAppSettings(this.AppSettingsModel);
			await MainViewModel.Instance.SetOptions(Model);
			await MainViewModel.Instance.SetHtmlTemplates(this.HtmlTemplatesModel);

			// The dirty flag is cleared only after SetTempPath returns; if that call throws, the
			// flag stays set.
			if (this.miscPropertiesTabItemVM.VM.TempPathVM.IsDirty)
			{
				await MainViewModel.Instance.SetTempPath(this.miscPropertiesTabItemVM.VM.TempPathVM.Path);
				this.miscPropertiesTabItemVM.VM.TempPathVM.IsDirty = false;
			}


		}

		public void SelectTab( TabItemViewModel tabItemVM )
		{
			// IndexOf returns -1 for a tab not in the list, and that leaves the selection
			// unchanged.
			int index = this.TabItemViewModels.IndexOf(tabItemVM);
			if (index > -1)
				this.SelectedTabIndex = index;
		}

		public override bool Validate( )
		{
			// Base validation runs first, then the tabs are checked in order, and the first
			// failing tab ends the check.
			if (!base.Validate())
				return false;
			foreach (var tabItemVM in this.TabItemViewModels)
			{
				if (!tabItemVM.Validate())
				{
					this.SelectTab(tabItemVM);
					return false;
				}
			}
			return true;
		}

	}
}
