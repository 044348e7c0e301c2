/*
 * Gives one event-log filter criterion the list of criteria kinds it can switch between, each
 * paired with a resource-string label. System.Linq is needed for the sorting done when that list
 * is built.
 */
using System.Linq;

namespace ServerManagerLibrary
{
    public class EventLogComplexCriteriaViewModel : CriteriaViewModel
    {
        /// <summary>
        /// The getter builds a new array on every read, so two reads never return the same
        /// instance, and edits to a returned array are not kept.
        /// </summary>
        public PolymorphicType<CriteriaType>[] AvailableCriteriaTypes
        {
            get
            {
                // Twelve entries, one per offered CriteriaType, including Grouped and
                // ComplexFilter. The final OrderBy on Name means the displayed order follows the
                // sorted names rather than the order written here.
                return new PolymorphicType<CriteriaType>[]
                {
                    new PolymorphicType<CriteriaType>(CriteriaType.Grouped, Resources.FILTER_COMPLEX_GROUPED_AVP_NAME, null),
                    new PolymorphicType<CriteriaType>(CriteriaType.Host, Resources.HOST, null),
                    new PolymorphicType<CriteriaType>(CriteriaType.Logs, Resources.LOG, null),
                    new PolymorphicType<CriteriaType>(CriteriaType.Message, Resources.MESSAGE, null),
                    new PolymorphicType<CriteriaType>(CriteriaType.EventID, Resources.EVENT, null),
                    new PolymorphicType<CriteriaType>(CriteriaType.EventType, Resources.LEVEL, null),
                    new PolymorphicType<CriteriaType>(CriteriaType.Category, Resources.CATEGORY, null),
                    new PolymorphicType<CriteriaType>(CriteriaType.Source, Resources.SOURCE, null),
                    new PolymorphicType<CriteriaType>(CriteriaType.Flagged, Resources.FLAG, null),
                    new PolymorphicType<CriteriaType>(CriteriaType.TimeOfDay, Resources.TIME_OF_DAY_LABEL, null),
                    new PolymorphicType<CriteriaType>(CriteriaType.DayOfWeek, Resources.DAY_OF_WEEK_LABEL, null),
                    new PolymorphicType<CriteriaType>(CriteriaType.ComplexFilter, Resources.FILTER_COMPLEX_AVP_NAME, null)
                }.OrderBy(x => x.Name).ToArray();
            }
        }

        /// <summary>
        /// Adds no state of its own; the filter and criteria are handed straight to the base view
        /// model.
        /// </summary>
        public EventLogComplexCriteriaViewModel(BaseComplexFilterViewModel filterVM, Criteria criteria) : base(filterVM, criteria)
        {

        }
    }
}
