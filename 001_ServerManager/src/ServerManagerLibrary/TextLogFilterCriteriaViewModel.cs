namespace ServerManagerLibrary
{
    /// <summary>
    /// A view-model for a Text-Log filter criteria.
    /// </summary>
    public class TextLogFilterCriteriaViewModel : BaseFilterCriteriaViewModel<TextLogFilterCriteriaModel>
    {
        #region Constructor

        /// <summary>
        /// The model is held as given, not copied, so edits through this view-model change the
        /// model directly.
        /// </summary>
        public TextLogFilterCriteriaViewModel(TextLogFilterCriteriaModel model) : base(model)
        {
        }

        #endregion // Constructor

        #region Pseudo-Properties

        /// <summary>
        /// The title for the properties child-box.
        /// </summary>
        public override string PropertiesTitle { get { return Resources.TEXTLOG_FILTER_CRITERIA_TITLE; } }

        #endregion // Pseudo-Properties
    }
}
