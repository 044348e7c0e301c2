/*
 * Observable collection of view models that adds selection tracking, clipboard copy, delete
 * forwarding, disposal of its items, and bulk add, remove, insert, replace and sort helpers.
 * Selection lives on the items' own IsSelected flags, and the selection getters rescan the list on
 * every read. Multi-item helpers end with one Reset notification. The AddRange overloads skip
 * per-item events by writing to the inner Items list, while the remove and insert helpers still
 * raise an event for each item. Property notices go through PropertyChangedEx.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Text;
using System.Linq;
using System.ComponentModel;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    [DebuggerDisplay("Count = {Count}")]
    public class MyObservableCollection<T> : ObservableCollection<T>, IDisposable, INotifyPropertyChangedViewModel, IDeletableCollectionViewModel, ICollectionViewModel 
        where T: IBaseViewModel
    {
        ///////////////////////////////////////////////////////
        //  System Events
        public event PropertyChangedEventHandler PropertyChangedEx;

        #region " Commands "

        /// <summary>
        /// A new Command wrapping Copy is built on every read of this property.
        /// </summary>
        public ICommand CopyCommand
        {
            get
            {
                return new Command(this.Copy);
            }
        }

        #endregion

        #region " Members "

        /// <summary>
        /// Optional target that Delete forwards to; Dispose sets it back to null.
        /// </summary>
        public IDeletableCollectionViewModel DeletableCollectionVM { get; set; }

        #endregion

        #region " Construction "

        public MyObservableCollection() : base() { }
        public MyObservableCollection(IEnumerable<T> collection) : base(collection) { }
        public MyObservableCollection(List<T> list) : base(list) { }

        #endregion

        #region " IDisposable Implementation "

        /// <summary>
        /// Disposes each item first, then clears the list (which raises a Reset) and drops the
        /// delete target.
        /// </summary>
        public void Dispose()
        {
            foreach (T item in this)
                item.Dispose();
            this.Clear();
            this.DeletableCollectionVM = null;
        }

        #endregion

        #region " INotifyPropertyChangedViewModel "

        ////////////////////////////////////////////
        // Notify

        public void NotifyPropertyChanged(string propertyName)
        {
            // Raises only PropertyChangedEx, so listeners on the base PropertyChanged event never
            // receive these names.
            PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
            this.PropertyChangedEx?.Invoke(this, args);
        }

        //////////////////////////////////
        // Selection

        public List<object> SelectedItems
        {
            get
            {
                // Rebuilt by a full scan on each read, in collection order, so the result is a
                // snapshot.
                List<object> retval = new List<object>();
                foreach (var item in this)
                    if (item.IsSelected)
                        retval.Add(item);
                return retval;
            }
        }

        public T SelectedItem
        {
            get
            {
                // Returns the first selected item in collection order, or default(T) if none is
                // selected; with items at 2 and 5 selected, the one at 2 wins.
                List<object> selectedObjects = this.SelectedItems;
                if (selectedObjects != null && selectedObjects.Count > 0 && selectedObjects[0] is T)
                    return (T)selectedObjects[0];

                return default(T);
            }
        }

        public void SelectItem(object sender)
        {
            // Other items stay selected, so several can be selected at once; a sender that is not
            // a view model is ignored, but the notice still fires.
            IBaseViewModel baseVM = sender as IBaseViewModel;
            if (baseVM != null)
                baseVM.IsSelected = true;

            this.NotifyPropertyChanged("SelectedItem");
        }

        public void ClearSelectedItems()
        {
            foreach (T item in this)
                item.IsSelected = false;

            this.NotifyPropertyChanged("SelectedItem");
        }

        #region " Copy "

        public void Copy(object sender)
        {
            // Writes one line per selected item using its ToString; with nothing selected, an
            // empty string is passed on.
            StringBuilder sb = new StringBuilder();
            foreach (object item in this.SelectedItems)
                sb.AppendLine(item.ToString());

            Commands.Copy(sb.ToString());
        }

        #endregion

        #endregion

        #region " IDeletableCollectionViewModel "

        ////////////////////////////////////////////
        // IDeletableCollectionViewModel

        public void Delete()
        {
            this.DeletableCollectionVM?.Delete();
        }

        #endregion

        #region " Collection Helpers "
        public void AddRange(List<T> items)
        {
            // Three or fewer items go through Add, so listeners get normal per-item events; larger
            // batches write to Items silently, and one Reset tells views to rebuild.
            if (items.Count <= 3)
            {
                foreach (T someItem in items)
                    this.Add(someItem);
            }
            else
            {
                // Base-class guard that stops a change while a CollectionChanged handler is still
                // running.
                this.CheckReentrancy();
                foreach (T someItem in items)
                    this.Items.Add(someItem);
                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public void AddRange(IEnumerable<T> items)
        {
            // This overload always writes directly and raises one Reset, even for an empty
            // sequence.
            this.CheckReentrancy();
            foreach (T someItem in items)
                this.Items.Add(someItem);
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void ReplaceRange(List<T> newItemVMs)
        {
            this.Clear();
            this.AddRange(newItemVMs);
        }

        public void ReplaceRange(IEnumerable<T> newItemVMs)
        {
            this.Clear();
            this.AddRange(newItemVMs);
        }

        public void RemoveRange(List<T> oldItemVMs)
        {
            // A single item uses a plain Remove; otherwise each Remove raises its own event and a
            // Reset follows, even when the list is empty.
            if (oldItemVMs.Count == 1)
            {
                base.Remove(oldItemVMs[0]);
            }
            else
            {
                this.CheckReentrancy();
                foreach (T someItem in oldItemVMs)
                    base.Remove(someItem);
                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public void RemoveRange(IEnumerable<T> oldItemVMs)
        {
            this.CheckReentrancy();
            foreach (T someItem in oldItemVMs)
                base.Remove(someItem);
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void RemoveRange(int offset, int length)
        {
            // Removing at the same offset works because later items shift down; for [a,b,c,d,e]
            // with offset 1 and length 3, this removes b, c and d and leaves [a,e]. A range past
            // the end makes RemoveAt throw.
            if (length == 1)
                this.RemoveAt(offset);
            else
            {
                this.CheckReentrancy();
                for (int i = 0; i < length; i++)
                    this.RemoveAt(offset);
                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public void InsertRange(int offset, List<T> newItemVMs)
        {
            // Null or empty input returns without raising any notification.
            if (newItemVMs == null || newItemVMs.Count == 0)
                return;

            if (newItemVMs.Count == 1)
            {
                this.Insert(offset, newItemVMs[0]);
            }
            else
            {
                this.CheckReentrancy();
                // Incrementing the offset keeps the input order; inserting [x,y] at 2 puts x at 2
                // and y at 3.
                foreach (T someItem in newItemVMs)
                    this.Insert(offset++, someItem);
                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public void InsertRange(int offset, IEnumerable<T> newItemVMs)
        {
            this.CheckReentrancy();
            foreach (T someItem in newItemVMs)
                this.Insert(offset++, someItem);
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void Sort(Comparison<T> comparison)
        {
            // Sorts a copy, then moves the live items into place one slot at a time, so the same
            // instances stay in the collection.
            List<T> sortedList = new List<T>(this.Items);
            sortedList.Sort(comparison);

            bool orderChanged = false;
            for (int i = 0; i < sortedList.Count; i++)
            {
                // Search from i for the first equal item, so duplicates are not taken back out of
                // the slots already filled.
                int listIndex = i;
                while (!EqualityComparer<T>.Default.Equals(this.Items[listIndex], sortedList[i]))
                    listIndex++;
                if (listIndex != i)
                {
                    // Two int arguments resolve to the base Move(oldIndex, newIndex), not the
                    // Move(int, T) overload below. Traced on [c,a,b]: slot 0 pulls a from 1,
                    // giving [a,c,b]; slot 1 pulls b from 2, giving [a,b,c].
                    this.Move(listIndex, i);
                    orderChanged = true;
                }
            }

            // Each Move has already raised its own event; the Reset is added only when at least
            // one item moved.
            if (orderChanged)
            {
                this.CheckReentrancy();
                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public void Move(int newPosition, T itemVM)
        {
            // An item that is not in the collection is ignored without error.
            int oldIndex = this.IndexOf(itemVM);
            if (oldIndex != -1)
                this.Move(oldIndex, newPosition);
        }

        #endregion
    }
}
