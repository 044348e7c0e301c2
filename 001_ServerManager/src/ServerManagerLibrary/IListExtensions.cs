/*
 * Sorts an untyped list in place by bubble sort, and picks which list item to select next. The
 * sort casts each element to IComparable. The selection helper looks at the first selected item.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public static class IListExtensions
    {
        public static void BubbleSort(this IList o)
        {
            for (int i = o.Count - 1; i >= 0; i--)
            {
                for (int j = 1; j <= i; j++)
                {
                    object o1 = o[j - 1];
                    object o2 = o[j];
                    // An element that does not implement IComparable throws InvalidCastException
                    // here.
                    if (((IComparable)o1).CompareTo(o2) > 0)
                    {
                        // Removing o1 and inserting it at j moves it one place later, past o2. For
                        // [3,1,2]: j=1 gives [1,3,2], then j=2 gives [1,2,3].
                        o.Remove(o1);
                        o.Insert(j, o1);
                    }
                }
            }
        }

        public static ListItemViewModel GetNextListItemToSelect(this IList<ListItemViewModel> vms)
        {
            for (int i = 0; i < vms.Count; i++)
            {
                if (vms[i].IsSelected)
                {
                    // Select the next item
                    if (i + 1 < vms.Count)
                    {
                        return vms[i + 1];
                    }
                    // Select the previous item
                    else if (i + 1 == vms.Count && i > 0)
                    {
                        return vms[i - 1];
                    }
                }
            }
            return null;
        }
    }
}
