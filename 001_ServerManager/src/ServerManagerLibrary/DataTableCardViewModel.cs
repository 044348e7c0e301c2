/*
 * Holds a data table result shown as a card and turns each table row into a
 * DynamicDataRowViewModel in ItemVMs. The card starts in the waiting state. Each SetModel call
 * rebuilds the row items or updates them in place, raises Display and DisplayError, and then
 * leaves the waiting state. OnComplete is invoked only when the first model is stored.
 */
using System;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    using XPlatformShared.Data;

    public class DataTableCardViewModel : BaseCollectionViewModel<DynamicDataRowViewModel>, IComplete, IDataTable
    {
        public Action OnComplete { get; set; }

        public DataTableEx DataTable { get; private set; }
        /// <summary>
        /// Table from the latest SetModel call, compared with the next one to choose between a
        /// rebuild and an in-place update. DataTable keeps the first table.
        /// </summary>
        private DataTableEx shownTable;
        public bool SyncFromState { get; set; } = true;

        public bool IsEnabled { get; private set; } = true;

        public DataTableCardViewModel(string title, string imageStyle)
        {
            IsWaitingForResult = true;
            Title = title;
            ImageStyle = imageStyle;
        }

        public override void Dispose()
        {
            // Drops the callback and the tables before base disposal, so the disposed card keeps
            // no references to them.
            OnComplete = null;
            DataTable = null;
            Exception = null;
            base.Dispose();
        }

        public string Title { get; private set; }
        public string ImageStyle { get; private set; }

        /// <summary>
        /// The first model is stored and OnComplete fires only once. Rows are rebuilt when this is
        /// the previously shown instance or its columns or rows differ from it; otherwise they are
        /// updated in place by index.
        /// </summary>
        public void SetModel(DataTableEx dt)
        {
            if (DataTable == null)
            {
                DataTable = dt;
                OnComplete?.Invoke();
            }
            var previous = shownTable;
            shownTable = dt;
            if (previous == null || previous == dt || previous.EqualsColumnsAndRows(dt) == false)
            {
                List<DynamicDataRowViewModel> items = new List<DynamicDataRowViewModel>();
                foreach (var row in dt.Rows)
                {
                    items.Add(new DynamicDataRowViewModel(this, dt.Columns, row));
                }
                ItemVMs.ReplaceRange(items);
            }
            else
            {
                // Relies on ItemVMs holding an item for each row of dt, left by the earlier
                // rebuild.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    ItemVMs[i].SetRow(dt.Rows[i]);
                }
            }
            NotifyPropertyChanged("Display");
            NotifyPropertyChanged("DisplayError");
            IsWaitingForResult = false;
        }
    }
}
