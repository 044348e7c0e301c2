/*
 * Adds bulk and sorting helpers to ObservableCollection that apply one Add, Insert, Remove or Move
 * at a time, so each step raises its own CollectionChanged notification.
 */
using System.Collections.Generic;

namespace System.Collections.ObjectModel
{
    public static class ObservableCollectionExtensions
    {
        public static void AddRange(this ObservableCollection<string> collection, IEnumerable<string> newItemVMs)
        {
            foreach (var newItemVM in newItemVMs)
            {
                collection.Add(newItemVM);
            }
        }

        /// <summary>
        /// Removes at the same offset repeatedly because later items shift down. For example,
        /// offset 1 and length 2 on [a,b,c,d] removes b, then c, leaving [a,d].
        /// </summary>
        public static void RemoveRange(this ObservableCollection<string> collection, int offset, int length)
        {
            for (int i = 0; i < length; i++)
            {
                collection.RemoveAt(offset);
            }
        }

        public static void ReplaceRange(this ObservableCollection<string> collection, IEnumerable<string> newItemVMs)
        {
            // Clear raises a single Reset before the new items arrive one by one.
            collection.Clear();
            collection.AddRange(newItemVMs);
        }

        public static void RemoveRange<T>(this ObservableCollection<string> collection, IEnumerable<string> oldItemVMs)
        {
            foreach (var oldItemVM in oldItemVMs)
            {
                // Remove drops only the first equal string and ignores values that aren't present.
                collection.Remove(oldItemVM);
            }
        }

        public static void InsertRange(this ObservableCollection<string> collection, int offset, IEnumerable<string> newItemVMs)
        {
            foreach (var newItemVM in newItemVMs)
            {
                collection.Insert(offset, newItemVM);
            }
        }

        /// <summary>
        /// Sorts a copy, then moves items into place within the same collection instance. For
        /// example, [c,a,b] becomes [a,c,b] after Move(1,0), then [a,b,c] after Move(2,1). An
        /// already sorted collection raises no events.
        /// </summary>
        public static void Sort<T>(this ObservableCollection<T> collection, Comparison<T> comparison)
        {
            var sortableList = new List<T>(collection);
            sortableList.Sort(comparison);

            for (int i = 0; i < sortableList.Count; i++)
            {
                // Search from i for the first equal item; because earlier positions are already fixed,
                // duplicates still land in order.
                var oldIndex = i;
                while (!EqualityComparer<T>.Default.Equals(collection[oldIndex], sortableList[i]))
                {
                    oldIndex++;
                }
                if (oldIndex != i)
                {
                    collection.Move(oldIndex, i);
                }
            }
        }
    }
}
