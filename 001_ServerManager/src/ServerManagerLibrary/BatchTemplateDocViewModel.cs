/*
 * Document for editing several templates together. The constructor drops duplicate template ids,
 * sorts the remaining templates by their text, and creates one properties view model per template.
 * With more than one template, it also builds a combined view model over all of them and lists it
 * first. Save, IsDirty and Delete work through the combined view when it exists and through the
 * single template otherwise. SelectedIndex chooses which entry is shown and initializes it on
 * first selection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace ServerManagerLibrary
{
	public class BatchTemplateDocViewModel :
		PropertiesDocViewModel
	{
		private readonly TemplatePropertiesDocViewModel allVM;
		private int selectedIndex;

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
				return new AsyncCommand(Delete);
			}
		}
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
				return "TemplateDocumentStyle";
			}
		}

		private readonly List<TemplatePropertiesDocViewModel> vms =
			new List<TemplatePropertiesDocViewModel>();

		public System.Collections.ObjectModel.ObservableCollection<
			TemplatePropertiesDocViewModel> SelectedTemplateVMs
		{
			get;
			set;
		} =
		new System.Collections.ObjectModel.ObservableCollection<
			TemplatePropertiesDocViewModel>();

		public BatchTemplateDocViewModel(List<TemplateViewModel> templateVMs)
		{
			var templateModelsById = new Dictionary<uint, TemplateModel>();
			foreach (var templateVM in templateVMs)
			{
				// The first view model for an id wins; later duplicates are skipped.
				if (!templateModelsById.ContainsKey(templateVM.Id))
				{
					templateModelsById.Add(templateVM.Id, templateVM.Model);
				}
			}

			foreach (var templateModel
				in templateModelsById.Values.OrderBy(x => x.ToString()))
			{
				vms.Add(new TemplatePropertiesDocViewModel(templateModel,
					null));
			}

			Title = Resources.BATCH_TEMPLATE_PROPERTIES_TITLE;
			if (vms.Count > 1)
			{
				var templateModels = new List<TemplateModel>();
				foreach (var vm in vms)
				{
					templateModels.Add(vm.Models[0]);
				}

				allVM = new TemplatePropertiesDocViewModel(templateModels);
				// The combined entry sits at index 0, so the per-template entry vms[i] is at index
				// i + 1 of SelectedTemplateVMs.
				SelectedTemplateVMs.Add(allVM);
			}
			foreach (var vm in vms)
			{
				SelectedTemplateVMs.Add(vm);
			}
		}

		public override void Dispose()
		{
			base.Dispose();
			allVM?.Dispose();
			foreach (var vm in vms)
			{
				vm.Dispose();
			}
		}

		public override void InitializationComplete()
		{
			if (!Initialized)
			{
				base.InitializationComplete();
			}
			allVM?.InitializationComplete();
			if (allVM != null)
			{
				for (int i = 0; i < vms.Count; i++)
				{
					// Pairs each template with the combined view's assignable model at the same
					// position, which relies on both lists being in the same order.
					vms[i].InitializationComplete(allVM.AssignableModels[i]);
				}
			}
			else if (SelectedTemplateVMs.Count > 0)
			{
				SelectedTemplateVMs[0].InitializationComplete();
			}
		}

		public string DetailTitle
		{
			get
			{
				return $"{ vms[0].Models[0].TypeModel.DisplayType } - " +
					$"{ Resources.BATCH_TEMPLATE_PROPERTIES_TITLE }";
			}
		}

		public override bool IsDirty
		{
			get
			{
				if (allVM == null)
				{
					return vms[0].IsDirty;
				}
				return allVM.IsDirty;
			}
		}

		public async override System.Threading.Tasks.Task Save()
		{
			if (allVM != null)
			{
				// Starts at 1 to match the combined entry at index 0: with three templates, an
				// invalid second template selects index 2. Templates saved before the invalid one
				// stay saved.
				var index = 1;
				foreach (var vm in vms)
				{
					if (vm.IsDirty)
					{
						if (!vm.Validate())
						{
							selectedIndex = index;
							NotifyPropertyChanged(nameof(SelectedIndex));
							NotifyPropertyChanged(nameof(SelectedVM));
							throw new System.Exception(
								Resources.VALIDATION_ERRORS);
						}
						await vm.Save();
					}
					index++;
				}
			}
			else
			{
				await vms[0].Save();
			}
		}
		private async System.Threading.Tasks.Task Delete()
		{
			try
			{
				var iSelected = SelectedVM;
				var templateDocVM = iSelected as TemplatePropertiesDocViewModel;
				if (templateDocVM != null && templateDocVM.Models.Count == 1)
				{
					await templateDocVM.DeletePrompt();
					var templateVM
					= MainViewModel.Instance.TemplateVMs.GetObjectModel(templateDocVM.Id);
					// If the template is no longer found in the main template list, its entry is
					// dropped and index 0 is shown.
					if (templateVM == null)
					{
						vms.Remove(templateDocVM);
						SelectedTemplateVMs.Remove(templateDocVM);
						SelectedIndex = 0;
					}
				}
				else if (Commands.AskQuestion(
					Resources.DELETE_CONFIRM + "\r\n\r\n" +
					StringUtil.ToListString(vms)))
				{
					// Deleted items are collected first and removed after the loop, because vms
					// cannot change while it is being enumerated.
					List<TemplatePropertiesDocViewModel> itemsToRemove = null;
					foreach (var item in vms)
					{
						if (item.Models.Count == 1)
						{
							var templateVM =
								new TemplateViewModel(null,
								item.Models[0], false);
							await templateVM.Delete(item);
							if (itemsToRemove == null)
							{
								itemsToRemove = new List<TemplatePropertiesDocViewModel>();
							}
							itemsToRemove.Add(item);
						}
					}
					if (itemsToRemove != null)
					{
						foreach (var item in itemsToRemove)
						{
							vms.Remove(item);
						}
					}
				}
				// The document closes once no template is left.
				if (vms.Count == 0)
				{
					MainViewModel.Instance.CloseDocumentView(this);
				}
			}
			catch (System.Exception ex)
			{
				Commands.DisplayException.Invoke(ex);
			}
		}

		public int SelectedIndex
		{
			get
			{
				return selectedIndex;
			}
			set
			{
				if (selectedIndex != value)
				{
					// The tab index of the previously selected entry is carried over to the newly
					// selected one.
					var lastTabIndex = 0;
					if (SelectedVM != null)
					{
						lastTabIndex = SelectedVM.SelectedTabIndex;
					}

					selectedIndex = value;
					SelectedVM?.InitializationComplete();
					NotifyPropertyChanged(nameof(SelectedIndex));
					NotifyPropertyChanged(nameof(SelectedVM));

					if (SelectedVM != null)
					{
						SelectedVM.SelectedTabIndex = lastTabIndex;
					}
				}
			}
		}

		public ISelectedTabViewModel SelectedVM
		{
			get
			{
				// Out-of-range indexes, including -1, give null.
				if (selectedIndex < 0 || selectedIndex >= SelectedTemplateVMs.Count)
				{
					return null;
				}
				return SelectedTemplateVMs[selectedIndex];
			}
		}
	}
}
