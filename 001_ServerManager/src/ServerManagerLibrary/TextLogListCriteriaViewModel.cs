namespace ServerManagerLibrary
{
    /// <summary>
    /// The view-model for the simple criteria to query for in a TextLogEntry.
    /// (The list of criterias is required to match)
    /// </summary>
    public class TextLogListCriteriaViewModel : BaseTextLogCriteriaCollectionViewModel, ISimpleFilterListCriteriaViewModel
    {
        #region Constructor

        /// <summary>
        /// All loading and the empty-criteria seeding happen in the base constructor; this type
        /// only marks the list layout.
        /// </summary>
        public TextLogListCriteriaViewModel(TextLogSimpleFilterModel model) : base(model)
        {
        }

        #endregion // Constructor
    }
}
