/*
 * Keeps the per-column filters of a data table as a list and finds a column's filter by key.
 */
using System.IO;

namespace ServerManagerLibrary
{
    public class DataTableFilterModel : ListModel<ColumnFilterModel>
    {
        #region construction and initialization
        public DataTableFilterModel() : base()
        {
        }

        public DataTableFilterModel(BinaryReader br) : base(br)
        {
        }
        #endregion construction and initialization

        #region accessors
        /// <summary>
        /// Searches the list in order and returns the first filter whose key matches, or null when
        /// none does.
        /// </summary>
        public ColumnFilterModel Get(string key)
        {
            foreach (ColumnFilterModel model in Items)
            {
                if (model.Key == key)
                {
                    return model;
                }
            }

            return null;
        }
        #endregion accessors
    }
}
