/*
 * Extends IAssignment<FilterModel> with a way to list the uint filter ids it references and a way
 * to replace them from a dictionary that maps uint id to FilterModel.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public interface IFilterAssignment : IAssignment<FilterModel>
    {
        IEnumerable<uint> GetReferencedFilterIds();

        void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps);
    }
}
