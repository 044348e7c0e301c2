using Newtonsoft.Json;

namespace ServerManagerLibrary
{
    /// <summary>
    /// The view-model for a complex query for TextLogEntry filters.
    /// </summary>
    public class TextLogComplexFilterViewModel : BaseComplexFilterViewModel
    {
        #region Constructor
        public TextLogComplexFilterViewModel(TextLogComplexFilterModel model) : base(model)
        {
        }

        #endregion // Constructor

        #region Methods

        /// <summary>
        /// Create a new view-model for this complex criteria group.
        /// </summary>
        public override CriteriaGroupViewModel CreateCriteriaGroupViewModel(BaseComplexFilterViewModel filterVM, BaseCriteriaGroup group)
        {
            // Groups are wrapped in the text-log group view-model so their children come back
            // through this filter's factory methods.
            return new TextLogComplexCriteriaGroupViewModel(filterVM, group);
        }

        /// <summary>
        /// Create a new view-model for this complex criteria.
        /// </summary>
        public override BaseCriteriaViewModel CreateCriteriaViewModel(BaseComplexFilterViewModel filterVM, BaseCriteria criteria)
        {
            // The cast assumes every criteria reaching here was made by CreateCriteria below; any
            // other BaseCriteria subtype throws InvalidCastException.
            return new TextLogComplexCriteriaViewModel(filterVM, (Criteria)criteria);
        }

        /// <summary>
        /// Create a new model for this complex criteria.
        /// </summary>
        protected override BaseCriteria CreateCriteria(BaseCriteriaGroup parent)
        {
            // Complex text-log filters build their leaf criteria as plain Criteria, which
            // CreateCriteriaViewModel expects.
            return new Criteria(parent);
        }

        #endregion // Methods
    }
}
