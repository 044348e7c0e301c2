/*
 * Supplies the SNMP trap kind of criteria group view model. Its two factory overrides let the base
 * class build nested groups of this same kind, and criteria of the SNMP trap kind.
 */
namespace ServerManagerLibrary
{
    public class SnmpTrapComplexCriteriaGroupViewModel :CriteriaGroupViewModel
    {
        #region Properties

        public override CriteriaGroupViewModel CreateCriteriaGroupViewModel(BaseComplexFilterViewModel filterVM, BaseCriteriaGroup group)
        {
            return new SnmpTrapComplexCriteriaGroupViewModel(filterVM, group);
        }
        #endregion

        public override BaseCriteriaViewModel CreateCriteriaViewModel(BaseComplexFilterViewModel filterVM, BaseCriteria criteria)
        {
            // The cast throws InvalidCastException when criteria is a BaseCriteria subtype other
            // than Criteria, so groups of this kind expect only Criteria items.
            return new SnmpTrapComplexCriteriaViewModel(filterVM, (Criteria)criteria);
        }

        public SnmpTrapComplexCriteriaGroupViewModel(BaseComplexFilterViewModel filterVM, BaseCriteriaGroup group) : base(filterVM, group)
        {
        }
    }
}
