/*
 * Shows the column layout and sort definitions of a summary report group's options in read-only
 * form. Nothing is built in the constructor; both child view models are created in
 * InitializationComplete, and Dispose disposes whichever of them exist.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class BaseSummaryReportTemplateOptionsViewModel : BaseViewModel
    {
        #region Private Fields
        /// <summary>
        /// Source options whose ColumnsModel feeds both child view models.
        /// </summary>
        private readonly SummaryReportGroupOptionsModel model;
        #endregion

        #region Public Properties
        public ColumnsViewModelEx ColumnsVM { get; private set; }
        public SortByDefinitionsViewModel SortBysVM { get; private set; }
       
        #endregion
        #region Constructors
        public BaseSummaryReportTemplateOptionsViewModel(SummaryReportGroupOptionsModel model)
        {
            this.model = model;
        }
        #endregion

        #region Public Methods
        public override void Dispose()
        {
            // Null-conditional because the child view models exist only after
            // InitializationComplete has run.
            ColumnsVM?.Dispose();
            SortBysVM?.Dispose(); 
            base.Dispose();
        }
        public override void InitializationComplete()
        {
            base.InitializationComplete();
            // ReadOnly
            ColumnsVM = new ColumnsViewModelEx(model.ColumnsModel) { IsReadOnly = true };
            NotifyPropertyChanged("ColumnsVM");
            InitializeSortByAndGroupBys();
        }
        /// <summary>
        /// Sort definitions are built from the same ColumnsModel and its SortBys.
        /// </summary>
        private void InitializeSortByAndGroupBys()
        {
            // Disposes any previous instance before a new one replaces it.
            SortBysVM?.Dispose();
            List<ColumnsModel> viewColumns = new List<ColumnsModel>();
            viewColumns.Add(model.ColumnsModel);
            if (viewColumns.Count > 0)
            {
                SortBysVM = new SortByDefinitionsViewModel(viewColumns[0], viewColumns[0].SortBys);
            }
            else
            {
                SortBysVM = null;
            }
            NotifyPropertyChanged("SortBysVM");
        }
        #endregion
    }
}
