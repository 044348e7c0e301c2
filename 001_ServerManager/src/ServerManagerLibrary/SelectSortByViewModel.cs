/*
 * Sort-by option for a selection list that is never a separator and whose text is its Name.
 */
using Newtonsoft.Json;

namespace ServerManagerLibrary
{
    public class SelectSortByViewModel : SortByViewModel
    {
        public SelectSortByViewModel(ICollectionViewModel parentVM, SortByModel model) : base(parentVM, model)
        {
        }

        public bool IsSeparator
        {
            get { return false; }
        }

        /// <summary>
        /// Returns Name so a list showing this item without a template shows its name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
