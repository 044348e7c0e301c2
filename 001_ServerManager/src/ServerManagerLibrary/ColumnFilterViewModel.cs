/*
 * Presents column filters and column options for binding. A ColumnFilterViewModel keeps one item
 * view model per distinct item string, in both ItemVMs and a lookup dictionary. Toggling an item
 * writes straight to its item model, and applying the filter is passed to the parent
 * IColumnFilterViewModel. ColumnOptionsViewModel builds its items only when InitializationComplete
 * runs, and each item reads and writes its flag through the parent to the model by name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
	/// <summary>
	/// Base for row view models that carry an image style string; each derived type supplies its
	/// own read-only Level.
	/// </summary>
	public abstract class BaseLevelRowViewMModel : BaseViewModel
	{
		public string ImageStyle { get; set; }
		public abstract XPlatformShared.Level Level { get; }
	}

	public class ColumnFilterItemViewModel : BaseViewModel
	{
		private ColumnFilterItemModel model;

		public ColumnFilterItemViewModel(ColumnFilterItemModel model)
		{
			this.model = model;
		}

		#region Properties
		public string Text { get { return model.Text; } }
		public string ImageStyle { get { return model.ImageStyle; } }
		/// <summary>
		/// Writes straight to the wrapped model and raises the notice only when the value differs,
		/// so setting an item to its current state stays silent.
		/// </summary>
		public bool IsEnabled {
			get { return model.Enabled; }
			set
			{
				if (model.Enabled != value)
				{
					model.Enabled = value;
					OnPropertyChanged("IsEnabled");
				}
			}
		}
		#endregion

		public override string ToString()
		{
			return string.Format("{0}, {1}", Text, IsEnabled);
		}
	}

	public class ColumnFilterViewModel : BaseViewModel
	{
		private ColumnFilterModel Model;
		private IColumnFilterViewModel parentVM;

		#region Properties
		public string Key { get { return Model.Key; } }
		public string Text { get { return Model.Text; } }
		public MyObservableCollection<ColumnFilterItemViewModel> ItemVMs { get; private set; } = new MyObservableCollection<ColumnFilterItemViewModel>();
		// Provides a fast lookup for the items, built once instead of searching the list for each lookup.
		private Dictionary<string, ColumnFilterItemViewModel> dict = new Dictionary<string, ColumnFilterItemViewModel>();
		/// <summary>
		/// Each read builds a new Command; SelectAll and DeSelectAll ignore their sender.
		/// </summary>
		public Command SelectAllCommand { get { return new Command(SelectAll); } }
		public Command DeSelectAllCommand { get { return new Command(DeSelectAll); } }
		#endregion

		public ColumnFilterViewModel(IColumnFilterViewModel parentVM, ColumnFilterModel model)
		{
			this.parentVM = parentVM;
			this.Model = model;

			// Only the first model item with a given Text gets a view model, and later ones with
			// the same Text are skipped; here the dictionary is keyed by Text, while Add keys it
			// by Key and Update by the item's string form.
			foreach (var child in model.Items)
			{
				if (!dict.ContainsKey(child.Text))
				{
					var itemVM = new ColumnFilterItemViewModel(child);
					dict.Add(child.Text, itemVM);
					this.ItemVMs.Add(itemVM);
				}
			}
		}

		public Task ApplyFilterAsync()
		{
			return parentVM.ApplyFilterAsync();
		}

		public void Add(ColumnFilterItemModel m)
		{
			if (!dict.ContainsKey(m.Key)) // To add a new one, you know it's not enabled so no need to set it
			{
				var itemVM = new ColumnFilterItemViewModel(m);
				dict.Add(m.Key, itemVM);
				ItemVMs.Add(itemVM);
			}
		}

		// Only adds the items that aren't already known to the model and the view model.
		public void Update<T>(IEnumerable<T> items)
		{
			// Only the ASSIGNED_TO column gives its new items an image style; every other column
			// leaves ImageStyle null.
			string imageStyle = null;
			if (Key == "ASSIGNED_TO") { imageStyle = "AssignedToStyle"; }

			foreach (var item in items)
			{
				// Each item's ToString text is both key and display text, so Update over 3, 5, 3
				// adds "3" and "5" once each and skips the repeat.
				var key = item.ToString();
				if (!dict.ContainsKey(key)) // To add a new one, you know it's not enabled so no need to set it
				{
					var itemModel = new ColumnFilterItemModel { Key = key, Text = key, ImageStyle = imageStyle };
					// The new item is registered with the column's model too, so the model and the
					// view model hold the same items.
					Model.Add(itemModel, true);
					var itemVM = new ColumnFilterItemViewModel(itemModel);
					dict.Add(key, itemVM);
					ItemVMs.Add(itemVM);
				}
			}
		}

		public void SelectAll(object sender)
		{
			foreach (var itemVM in ItemVMs)
			{
				itemVM.IsEnabled = true;
			}
		}

		public void DeSelectAll(object sender)
		{
			foreach (var itemVM in ItemVMs)
			{
				itemVM.IsEnabled = false;
			}
		}

		public override string ToString()
		{
			return Key + ", " + Text;
		}
	}

	public class ColumnOptionsViewModel : BaseViewModel
	{
		private ColumnOptionsModel model;

		#region Properties
		public System.Collections.ObjectModel.ObservableCollection<ColumnOptionsItemViewModel> ItemVMs { get; private set; }
			= new System.Collections.ObjectModel.ObservableCollection<ColumnOptionsItemViewModel>();

		#endregion 

		public ColumnOptionsViewModel(ColumnOptionsModel model)
		{
			this.model = model;
		}

		/// <summary>
		/// Clears first so a repeated call rebuilds the list rather than duplicating it, with one
		/// item per key in the model's Models.
		/// </summary>
		public override void InitializationComplete()
		{
			base.InitializationComplete();

			ItemVMs.Clear();
			foreach (var kvp in model.Models)
			{
				ItemVMs.Add(new ColumnOptionsItemViewModel(this, kvp.Key));
			}
		}

		public void SetValue(ColumnOptionsItemViewModel itemVM, bool value)
		{
			model.SetColumnOption(itemVM.Name, value);
		}

		public bool GetValue(string key) { return model.GetColumnOption(key); }
	}

	public class ColumnOptionsItemViewModel : BaseViewModel
	{
		private ColumnOptionsViewModel parentVM;

		#region Properties
		public string Name { get; private set; }
		/// <summary>
		/// Stores nothing itself: reads and writes go through the parent to the model's option for
		/// Name, and the setter notifies even when the value is unchanged.
		/// </summary>
		public bool Value
		{
			get
			{
				return parentVM.GetValue(Name);
			}
			set
			{
				parentVM.SetValue(this, value);
				OnPropertyChanged("Value");
			}
		}
		#endregion

		public ColumnOptionsItemViewModel(ColumnOptionsViewModel parentVM, string key)
		{
			this.parentVM = parentVM;
			Name = key;
		}
	}
}
