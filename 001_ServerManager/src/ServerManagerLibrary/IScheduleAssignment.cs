/*
 * Extends IAssignment<ScheduleModel> with a way to list the uint schedule ids it references and a
 * way to replace them from a dictionary that maps uint id to ScheduleModel.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public interface IScheduleAssignment : IAssignment<ScheduleModel>
    {
        IEnumerable<uint> GetReferencedScheduleIds();

        void ReplaceReferencedScheduleIds(Dictionary<uint, ScheduleModel> kvps);
    }
}
