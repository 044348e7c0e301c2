/*
 * Builds view models for a group of complex filter criteria, choosing each criterion's view model
 * from the type of the filter's parent. CreateCriteriaGroupViewModel returns this same class, so
 * nested groups keep the same choice.
 */
using System;

namespace ServerManagerLibrary
{
    public class GenericComplexCriteriaGroupViewModel : CriteriaGroupViewModel
    {
        public GenericComplexCriteriaGroupViewModel(BaseComplexFilterViewModel filterVM, BaseCriteriaGroup group) : base(filterVM, group)
        {
        }

        /// <summary>
        /// Nested groups get this same class, so their criteria are also chosen by parent filter
        /// type.
        /// </summary>
        public override CriteriaGroupViewModel CreateCriteriaGroupViewModel(
            BaseComplexFilterViewModel filterVM,
            BaseCriteriaGroup group)
        {
            return new GenericComplexCriteriaGroupViewModel(filterVM, group);
        }

        public override BaseCriteriaViewModel CreateCriteriaViewModel(BaseComplexFilterViewModel filterVM, BaseCriteria criteria)
        {
            // The criterion's kind is set by the parent's filter type, not by the criterion
            // itself. Each branch casts to GenericComplexCriteria, which throws
            // InvalidCastException for any other criteria type.
            switch (filterVM.Model.Parent.Type)
            {
                case FilterTypes.DirectoryService:
                    return new DirectoryServiceComplexCriteriaViewModel(filterVM, (GenericComplexCriteria)criteria);
                case FilterTypes.Process:
                    return new ProcessComplexCriteriaViewModel(filterVM, (GenericComplexCriteria)criteria);
                case FilterTypes.HttpResponse:
                    return new HttpResponseComplexCriteriaViewModel(filterVM, (GenericComplexCriteria)criteria);
                // For any other filter type, the caller gets null instead of a view model.
                default:
                    return null;
            }
        }
    }
}
