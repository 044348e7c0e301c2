/*
 * Supplies the syslog kind of criteria group view model. Its two factory overrides let the base
 * class build nested groups of this same kind, and criteria of the syslog kind.
 */
namespace ServerManagerLibrary
{
    public class SyslogComplexCriteriaGroupViewModel : CriteriaGroupViewModel
    {
        #region Properties

        public override CriteriaGroupViewModel CreateCriteriaGroupViewModel(BaseComplexFilterViewModel filterVM, BaseCriteriaGroup group)
        {
            return new SyslogComplexCriteriaGroupViewModel(filterVM, group);
        }
        #endregion

        public override BaseCriteriaViewModel CreateCriteriaViewModel(BaseComplexFilterViewModel filterVM, BaseCriteria criteria)
        {
            // The cast throws InvalidCastException when criteria is a BaseCriteria subtype other
            // than Criteria, so groups of this kind expect only Criteria items.
            return new SyslogComplexCriteriaViewModel(filterVM, (Criteria)criteria);
        }

        public SyslogComplexCriteriaGroupViewModel(BaseComplexFilterViewModel filterVM, BaseCriteriaGroup group) : base(filterVM, group)
        {
        }
    }
}
