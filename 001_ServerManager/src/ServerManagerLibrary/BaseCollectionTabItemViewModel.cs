/*
 * A generic tab view model that holds a list of item view models of type T and exposes flags
 * derived from it for binding: edit/copy enabled, clear enabled, and list shown or hidden.
 * Selection is stored on each item's IsSelected, and SelectedItems and SelectedItem find it by
 * scanning the list in order. Clear raises notifications for the whole batch of derived flags,
 * while SelectItem and ClearSelectedItems refresh only the edit and copy flags. Dispose disposes
 * every item and then nulls ItemVMs, so afterwards EntryCount returns 0 while other members that
 * read ItemVMs throw.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ServerManagerLibrary
{
	public class BaseCollectionTabItemViewModel<T> : TabItemViewModel, ICollectionViewModel, IGroupByViewModel where T : IBaseViewModel
	{
		public bool EnableEdit
		{
			get
			{
				return ItemVMs.Where(x => x.IsSelected).Count() > 0;
			}
		}

		public bool EnableCopy
		{
			get
			{
				return ItemVMs.Where(x => x.IsSelected).Count() > 0;
			}
		}

		public bool EnableClear
		{
			get
			{
				return ItemVMs.Count > 0;
			}
		}

		public bool DisplayListBox
		{
			get
			{
				return ItemVMs.Count > 0;
			}
		}

		public bool HideListBox
		{
			get
			{
				return !DisplayListBox;
			}
		}

		public MyObservableCollection<T> ItemVMs { get; private set; } = new MyObservableCollection<T>();

		public BaseCollectionTabItemViewModel(string tabCaption)
			: base(tabCaption)
		{
		}

		public BaseCollectionTabItemViewModel(string tabCaption, IBaseViewModel vm)
			: base(tabCaption, vm)
		{
		}

		public override void Dispose()
		{
			foreach (var itemVM in ItemVMs)
			{
				itemVM.Dispose();
			}

			ItemVMs = null;

			base.Dispose();
		}

		/// <summary>
		/// Other items stay selected, so several can be selected together; senders that are not T
		/// are ignored, but the edit and copy flags are still re-notified.
		/// </summary>
		public void SelectItem(object sender)
		{
			if (sender is T t)
			{
				t.IsSelected = true;
				OnSelectedItemChanged(t);
			}

			NotifyPropertyChanged(nameof(EnableEdit));
			NotifyPropertyChanged(nameof(EnableCopy));
		}

		public List<object> SelectedItems
		{
			get
			{
				List<object> vms = new List<object>();

				foreach (var vm in ItemVMs)
				{
					if (vm.IsSelected)
					{
						vms.Add(vm);
					}
				}

				return vms;
			}
		}

		public void ClearSelectedItems()
		{
			foreach (var vm in ItemVMs)
			{
				vm.IsSelected = false;
			}

			NotifyPropertyChanged(nameof(EnableEdit));
			NotifyPropertyChanged(nameof(EnableCopy));
		}

		public override void Copy(object sender)
		{
			StringBuilder strBldr = new StringBuilder();

			// Each selected item's ToString is followed by a newline, in list order; with nothing
			// selected an empty string is copied.
			foreach (var vm in SelectedItems)
			{
				strBldr.AppendLine(vm.ToString());
			}

			Commands.Copy(strBldr.ToString());
		}

		protected void NotifiyPropertiesChanged()
		{
			NotifyPropertyChanged(nameof(ItemVMs));
			NotifyPropertyChanged(nameof(EnableEdit));
			NotifyPropertyChanged(nameof(EnableCopy));
			NotifyPropertyChanged(nameof(EnableClear));
			NotifyPropertyChanged(nameof(DisplayListBox));
			NotifyPropertyChanged(nameof(HideListBox));
		}

		public int EntryCount
		{
			get
			{
				// The null-conditional covers the state after Dispose, which sets ItemVMs to null.
				return ItemVMs?.Count ?? 0;
			}
		}

		public virtual void Clear()
		{
			ItemVMs.Clear();
			NotifiyPropertiesChanged();
		}

		public object SelectedItem
		{
			get
			{
				foreach (var vm in ItemVMs)
				{
					if (vm.IsSelected)
					{
						return vm;
					}
				}

				return null;
			}
		}

		public int IndexOf(object sender)
		{
			if (sender is T vm)
			{
				return ItemVMs.IndexOf(vm);
			}

			return -1;
		}

		public int Count
		{
			get
			{
				return ItemVMs.Count;
			}
		}

		public IBaseViewModel GetItem(int index)
		{
			return ItemVMs[index];
		}
		/// <summary>
		/// Only T instances are removed, and no property-changed notifications are raised here.
		/// </summary>
		public virtual void RemoveItem(object sender)
		{
			if (sender is T item)
			{
				ItemVMs.Remove(item);
			}
		}

		public virtual void OnSelectedItemChanged(T selectedVM)
		{
		}

		/// <summary>
		/// Items are matched by Id, not by reference. If none matches, the result is items.Count
		/// rather than -1: three items and no match give 3. An element that is not T throws while
		/// being cast in the loop.
		/// </summary>
		protected int GetSelectedIndex(object selectedItem, System.Collections.IList items)
		{
			if (selectedItem is T t)
			{
				int index = 0;

				foreach (T vm in items)
				{
					if (t != null && vm.Id == t.Id)
					{
						break;
					}
					else
					{
						index++;
					}
				}

				return index;
			}
			else
			{
				return -1;
			}
		}

		public bool DisplayGroupBy
		{
			get
			{
				return true;
			}
		}

		private bool isGroupByToolbarEnabled;

		public bool IsGroupByToolbarEnabled
		{
			get
			{
				return isGroupByToolbarEnabled;
			}
			set
			{
				if (isGroupByToolbarEnabled != value)
				{
					isGroupByToolbarEnabled = value;

					OnPropertyChanged(nameof(IsGroupByToolbarEnabled));
				}
			}
		}

		private string groupByTitle;

		public string GroupByTitle
		{
			get
			{
				return groupByTitle;
			}
			set
			{
				if (groupByTitle != value)
				{
					groupByTitle = value;

					NotifyPropertyChanged(nameof(GroupByTitle));
				}
			}
		}
	}
}
