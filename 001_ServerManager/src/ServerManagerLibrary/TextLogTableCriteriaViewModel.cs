namespace ServerManagerLibrary
{
    /// <summary>
    /// The view-model for the simple criteria in a table to query for in a TextLogEntry.
    /// (The table of criterias is required to match)
    /// </summary>
    public class TextLogTableCriteriaViewModel : BaseTextLogCriteriaCollectionViewModel, ISimpleFilterTableCriteriaViewModel
    {
        #region Constructor

        /// <summary>
        /// Shares the base seeding logic; only the table layout differs from the list view-model.
        /// </summary>
        public TextLogTableCriteriaViewModel(TextLogSimpleFilterModel model) : base(model)
        {
        }

        #endregion // Constructor
    }
}
