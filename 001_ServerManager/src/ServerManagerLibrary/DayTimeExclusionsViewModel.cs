/*
 * Holds a list of day and time exclusion entries. Adding and editing both open the exclusion
 * dialog through Commands.ConfigureExclusion, which returns a filled view model or null on cancel.
 * AddItems turns each entry of that result into DayTimeXItemModel items, and AddItem skips
 * duplicates. Editing first deletes the selected entry and then adds its replacements.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace ServerManagerLibrary
{
	public class DayTimeExclusionsViewModel : BaseSelectListModelViewModel<ExclusionViewModel, DayTimeXItemModel>, IDeletableCollectionViewModel
	{
		#region command model
		/// <summary>
		/// A new Command is built on each read, so bindings get a fresh instance every time.
		/// </summary>
		public ICommand EditCommand { get { return new Command(Edit); } }
		#endregion
		#region display logic
		public string ImageStyle { get { return "ScheduleExclusionImageLabelStyle"; } }
		#endregion
		#region ctor
		public DayTimeExclusionsViewModel(ListModel<DayTimeXItemModel> model) : base(model) { }
		public DayTimeExclusionsViewModel(List<ListModel<DayTimeXItemModel>> models) : base(models, false) { }
		#endregion
		protected override ExclusionViewModel CreateViewModel(DayTimeXItemModel model, bool displayCheckBox)
		{
			return new ExclusionViewModel(this, model);
		}

		/// <summary>
		/// user wishes to add a new exclusion
		/// </summary>
		public override void Add(object sender)
		{
			try
			{
				// configure a new schedule
				DayTimeExclusionsViewModel vm = Commands.ConfigureExclusion(this);

				// exit if user cancled the config dialog
				if (vm == null) { return; }

				AddItems(vm);
			}
			catch (System.Exception e) { Commands.DisplayException(e); }
		}

		/// <summary>
		/// user wishes to edit an existing schedule
		/// </summary>
		public void Edit(object sender)
		{
			try
			{
				// Only the first selected item is edited, since the loop returns right after
				// handling it.
				foreach(var vm in ItemVMs)
				{
					if(vm.IsSelected)
					{
						// configure an existing schedule
						DayTimeExclusionsViewModel newVM = Commands.ConfigureExclusion(vm);

						// exit if user cancled the config dialog
						if (newVM == null) { return; }

						// remove the original
						Delete(vm);
						// If the dialog is cancelled, the return above runs before Delete, so the
						// original entry stays.
						AddItems(newVM);
						return;
					}

				}
			}
			catch (System.Exception e) { Commands.DisplayException(e); }
		}

		private void AddItems(DayTimeExclusionsViewModel  newVM)
		{
			List<DayTimeXItemModel> items = new List<DayTimeXItemModel>();
			foreach (var model in newVM.ItemVMs)
			{
				// Day-of-week mode makes one single-day item per checked day, so checking Monday
				// and Friday gives two items.
				if (model.IsExcludeDaysOfTheWeek)
				{
					items = new List<DayTimeXItemModel>();
					if (model.IsSunday) { items.Add(new DayTimeXItemModel(System.DayOfWeek.Sunday)); }
					if (model.IsMonday) { items.Add(new DayTimeXItemModel(System.DayOfWeek.Monday)); }
					if (model.IsTuesday) { items.Add(new DayTimeXItemModel(System.DayOfWeek.Tuesday)); }
					if (model.IsWednesday) { items.Add(new DayTimeXItemModel(System.DayOfWeek.Wednesday)); }
					if (model.IsThursday) { items.Add(new DayTimeXItemModel(System.DayOfWeek.Thursday)); }
					if (model.IsFriday) { items.Add(new DayTimeXItemModel(System.DayOfWeek.Friday)); }
					if (model.IsSaturday) { items.Add(new DayTimeXItemModel(System.DayOfWeek.Saturday)); }
				}
				else if (model.IsExcludeTimeOfDay)
				{
					// Both the start and end time must have values, or this entry adds nothing;
					// DayTimeXModel builds the item list from the range.
					if (model.SelectFromTimeOfDayVM.Value.HasValue) if (model.SelectToTimeOfDayVM.Value.HasValue)
							{
								var dto = new DayTimeXModel(model.SelectFromTimeOfDayVM.Value.Value, model.SelectToTimeOfDayVM.Value.Value);
								items = dto.Items;
							}
				}
				else
				{
					// Other entries make one item that takes its days from the entry's model and
					// its hours and minutes from the first model of each time selector.
					if (model.SelectFromTimeOfDayVM.Value.HasValue)
						if (model.SelectToTimeOfDayVM.Value.HasValue)
						{
							var from = model.SelectFromTimeOfDayVM.Models[0];
							var to = model.SelectToTimeOfDayVM.Models[0];
							var item = new DayTimeXItemModel
							{
								BeginDay = model.Model.BeginDay,
								BeginHour = from.Hour,
								BeginMinute = from.Minute,
								EndDay = model.Model.EndDay,
								EndHour = to.Hour,
								EndMinute = to.Minute
							};
							items.Add(item);
						}
				}

				// Every item passes through AddItem, which drops any item already present.
				foreach (var item in items) { AddItem(item); }
			}
		}

		private void AddItem(DayTimeXItemModel itemModel)
		{
			// adding to the service is currently limited to one schedule item per selection
			if (Models.Count > 0 && !Models[0].Contains(itemModel))
			{
				base.AddItem(new ExclusionViewModel(this, itemModel));
			}
		}

		#region IDeletableCollectionViewModel
		/// <summary>
		/// Removes every currently selected item.
		/// </summary>
		public void Delete()
		{
			foreach (var vm in SelectedItems)
			{
				RemoveItem(vm);
			}
		}
		#endregion

		#region menu instances
		/// <summary>
		/// The menu and its commands are rebuilt on each read.
		/// </summary>
		public override ObservableCollection<MenuItemModel> MenuItemVMs
		{
			get
			{
				return new ObservableCollection<MenuItemModel>()
				{
					new MenuItemModel(Resources.MENU_ITEM_PROPERTIES,"VectorPencilMenuItemStyle",EditCommand),
					new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle", DeleteCommand),
					new MenuItemModel(Resources.MENU_ITEM_COPY,"VectorCopyMenuItemStyle",CopyCommand,Resources.MENU_ITEM_COPY_SHORTCUT)
				};
			}
		}
		#endregion
	}
}
