/*
 * A generic base view model that keeps a collection of item view models in ItemVMs and works out
 * UI enable and visibility flags from how many items there are and which are selected. Selection,
 * copy and removal calls are passed on to the MyObservableCollection, and change notifications are
 * then raised for the flags that depend on them. Derived classes fill ItemVMs and can react to
 * selection through OnSelectedItemChanged. The flags hold no state and are recomputed on each
 * read, so bound controls only see new values after the matching NotifyPropertyChanged calls.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServerManagerLibrary
{
    abstract public class BaseCollectionViewModel<T> : BaseViewModel, IDeleteCollectionViewModel
        where T : IBaseViewModel
    {
        public bool EnableEdit
        {
            get
            {
                // With modal views, editing needs at least one selected item; otherwise any item
                // is enough. For example, with three items and none selected this returns false
                // when UseModalViews is true and true when it is false.
                if (UseModalViews)
                {
                    return ItemVMs.Where(x => x.IsSelected).Count() > 0;
                }
                return ItemVMs.Count > 0;
            }
        }

        public bool EnableCopy
        {
            get
            {
                return EnableEdit;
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
        public bool UseModalViews { get; set; } = true;

        public override void Dispose()
        {
            // The item collection is disposed before the base class so the items are released
            // while this view model is still intact.
            ItemVMs?.Dispose();
            base.Dispose();
        }

        public void ClearSelectedItems()
        {
            ItemVMs.ClearSelectedItems();
            // Only EnableCopy and EnableEdit are raised because they are the only flags that
            // depend on selection; the count-based flags do not change here.
            NotifyPropertyChanged("EnableCopy");
            NotifyPropertyChanged("EnableEdit");
        }

        public List<object> SelectedItems
        {
            get
            {
                return ItemVMs.SelectedItems;
            }
        }

        public object SelectedItem
        {
            get
            {
                List<object> selectedItems = ItemVMs.SelectedItems;
                if (selectedItems.Count > 0)
                {
                    // The first entry of the selection list is taken as the current item; with
                    // nothing selected the result is null.
                    return selectedItems[0];
                }
                return null;
            }
        }

        public void SelectItem(object sender)
        {
            ItemVMs.SelectItem(sender);
            // The collection records the selection for any sender, but the OnSelectedItemChanged
            // hook only runs when the sender is a T.
            if (sender is T)
            {
                T tViewModel = (T)sender;
                OnSelectedItemChanged(tViewModel);
            }
            NotifyPropertyChanged("EnableCopy");
            NotifyPropertyChanged("EnableEdit");
        }

        public override void Copy(object sender)
        {
            ItemVMs.Copy(sender);
        }

        /// <summary>
        /// Raises every count-dependent flag together with ItemVMs, so call it after any add,
        /// remove or clear that changes the number of items.
        /// </summary>
        protected void NotifiyPropertiesChanged()
        {
            NotifyPropertyChanged("ItemVMs");
            NotifyPropertyChanged("EnableEdit");
            NotifyPropertyChanged("EnableCopy");
            NotifyPropertyChanged("EnableClear");
            NotifyPropertyChanged("DisplayListBox");
            NotifyPropertyChanged("HideListBox");
        }

        public int EntryCount
        {
            get
            {
                // Yields 0 when ItemVMs is null instead of reading Count on it.
                return ItemVMs?.Count ?? 0;
            }
        }

        public virtual void Clear()
        {
            ItemVMs?.Clear();
            NotifiyPropertiesChanged();
        }

        public int IndexOf(object sender)
        {
            if (sender is T)
            {
                T tViewModel = (T)sender;
                return ItemVMs.IndexOf(tViewModel);
            }
            // A sender that is not a T gives -1, the same value used for an item that is not
            // found.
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

        public virtual void RemoveItem(object sender)
        {
            // Senders that are not a T are ignored. For a T, the notifications are raised even
            // when the item was not in the collection.
            if (sender is T)
            {
                T tViewModel = (T)sender;
                ItemVMs.Remove(tViewModel);
                NotifiyPropertiesChanged();
            }
        }

        public virtual void OnSelectedItemChanged(T selectedVM)
        {
        }

        /// <summary>
        /// Items are matched by Id rather than by reference. The result is the position of the
        /// first item with the same Id, or items.Count when none matches: for three items with no
        /// match the loop runs to the end and returns 3. A selectedItem that is not a T returns -1.
        /// </summary>
        protected int GetSelectedIndex(object selectedItem, System.Collections.IList items)
        {
            if (selectedItem is T)
            {
                T selectedVM = (T)selectedItem;
                int i = 0;
                // Each element is cast to T by the foreach, so a list holding other types throws
                // InvalidCastException.
                foreach (T vm in items)
                {
                    if (selectedVM != null
                        && vm.Id == selectedVM.Id)
                    {
                        break;
                    }
                    ++i;
                }
                return i;
            }
            return -1;
        }
    }
}
