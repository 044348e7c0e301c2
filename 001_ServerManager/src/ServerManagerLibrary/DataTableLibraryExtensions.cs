/*
 * Copies a view model's flag into the matching row of a table, and builds an empty table for a
 * date range. The flag helpers find the row by the view model's position in its collection, so the
 * table's rows must be in the same order as that collection; nothing is written if the table has
 * no FLAG column or the item is not in the collection.
 */
using System;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public static class DataTableLibraryExtensions
    {
        public static void SetFlag(this DataTableEx dt, MyObservableCollection<DataRowViewModel> itemVMs, DataRowViewModel itemVM)
        {
            DataColumnEx colFlag = dt.GetColumnFromKey("FLAG");

            if (colFlag != null)
            {
                int index = itemVMs.IndexOf(itemVM);

                if (index > -1)
                {
                    // Row index and collection index are assumed to match: an item at position 3
                    // in itemVMs updates row 3 of the table.
                    dt.Rows[index].Cells[colFlag.Index] = itemVM.Flag;
                }
            }
        }

        public static void SetFlag<T>(this DataTableEx dt, MyObservableCollection<T> itemVMs, T itemVM) where T : IDataRowViewModel
        {
            DataColumnEx colFlag = dt.GetColumnFromKey("FLAG");

            if (colFlag != null)
            {
                int index = itemVMs.IndexOf(itemVM);

                if (index > -1)
                {
                    // Same position-based update as the non-generic overload, for any view model
                    // that exposes a Flag.
                    dt.Rows[index].Cells[colFlag.Index] = itemVM.Flag;
                }
            }
        }

        public static DataTableEx CreateDateRangeDataTable(string name, ColumnsModel columnsModel, DateCriteriaModel dcModel)
        {
            DataTableEx dt = new DataTableEx(name);
            // The date criteria's string form is stored on the table itself before the column
            // layout is copied in, so the table carries its range.
            dt.SetExtendedProperty("DATE_RANGE", dcModel.ToString());
            columnsModel.CopyDataTableDefinition(dt);
            return dt;
        }
    }
}
