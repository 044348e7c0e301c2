/*
 * Specializes the generic criteria group view model for event-log filters. Its two overrides build
 * child groups and criteria as event-log subclasses, so nesting keeps the event-log variant.
 */
namespace ServerManagerLibrary
{
    public class EventLogComplexCriteriaGroupViewModel : CriteriaGroupViewModel
    {
        public EventLogComplexCriteriaGroupViewModel(BaseComplexFilterViewModel filterVM, BaseCriteriaGroup group) : base(filterVM, group)
        {

        }

        public override CriteriaGroupViewModel CreateCriteriaGroupViewModel(BaseComplexFilterViewModel filterVM, BaseCriteriaGroup group)
        {
            // Returning this same subclass, not the base type, lets groups nested inside groups
            // keep offering event-log criteria.
            return new EventLogComplexCriteriaGroupViewModel(filterVM, group);
        }

        public override BaseCriteriaViewModel CreateCriteriaViewModel(BaseComplexFilterViewModel filterVM, BaseCriteria criteria)
        {
            // The explicit cast throws InvalidCastException if the criteria passed is a
            // BaseCriteria that is not a Criteria.
            return new EventLogComplexCriteriaViewModel(filterVM, (Criteria)criteria);
        }
    }
}
