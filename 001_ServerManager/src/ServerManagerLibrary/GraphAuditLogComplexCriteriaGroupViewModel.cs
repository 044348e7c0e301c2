/*
 * Builds view models for audit log filter criteria. Each group, including nested ones, creates
 * another group of the same class. Every criterion is wrapped in
 * GraphAuditLogComplexCriteriaViewModel. That view model offers a fixed, name-sorted list of the
 * criterion kinds it supports.
 */
using System.Linq;

namespace ServerManagerLibrary
{
    public class GraphAuditLogComplexCriteriaGroupViewModel : CriteriaGroupViewModel
    {
        public GraphAuditLogComplexCriteriaGroupViewModel(BaseComplexFilterViewModel filterVM, BaseCriteriaGroup group) : base(filterVM, group)
        {
        }

        public override CriteriaGroupViewModel CreateCriteriaGroupViewModel(
            BaseComplexFilterViewModel filterVM,
            BaseCriteriaGroup group)
        {
            return new GraphAuditLogComplexCriteriaGroupViewModel(filterVM, group);
        }

        /// <summary>
        /// No check is made on filter type here, unlike the generic group. The cast throws
        /// InvalidCastException if the criterion is not a Criteria.
        /// </summary>
        public override BaseCriteriaViewModel CreateCriteriaViewModel(BaseComplexFilterViewModel filterVM, BaseCriteria criteria)
        {
            return new GraphAuditLogComplexCriteriaViewModel(filterVM, (Criteria)criteria);
        }
    }
    public class GraphAuditLogComplexCriteriaViewModel : CriteriaViewModel
    {
        /// <summary>
        /// Builds a new array of eight entries on every read, so callers can change the result
        /// without affecting later reads. Each entry pairs an enum value, stored as int, with a
        /// display label.
        /// </summary>
        public static PolymorphicType<CriteriaType>[] AvailableCriteriaTypes
        {
            get
            {
                var items = new[]
                {
                    new PolymorphicType<CriteriaType>((int) CriteriaType.Log, Resources.LOG),
                    new PolymorphicType<CriteriaType>((int) CriteriaType.TimeOfDay, Resources.TIME_OF_DAY_LABEL),
                    new PolymorphicType<CriteriaType>((int) CriteriaType.DayOfWeek, Resources.DAY_OF_WEEK_LABEL),
                    new PolymorphicType<CriteriaType>((int) CriteriaType.Status, Resources.STATUS),
                    new PolymorphicType<CriteriaType>((int) CriteriaType.CorrelationId, Resources.CORRELATION_ID),
                    new PolymorphicType<CriteriaType>((int) CriteriaType.Json, "JSON"),
                    new PolymorphicType<CriteriaType>((int) CriteriaType.Flag, Resources.FLAG),
                    new PolymorphicType<CriteriaType>((int) CriteriaType.Avp, Resources.FILTER_COMPLEX_AVP_NAME),
                };
                // Sorting is by display label, so the order follows the resource text and can
                // change with the language. The enum order is not used.
                return items.OrderBy(x => x.Name).ToArray();
            }
        }

        public GraphAuditLogComplexCriteriaViewModel(BaseComplexFilterViewModel filterVM, Criteria criteria) : base(filterVM, criteria)
        {
        }
    }
}
