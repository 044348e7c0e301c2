/*
 * Extends IDataRowViewModel with read-only log row fields, including a nullable Time, and with
 * duplicate tracking.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public interface ILogDataRowViewModel : IDataRowViewModel
    {
        System.DateTime? Time { get; }
        string Host { get; }
        string Log { get; }
        int EventId { get; }
        string Source { get; }
        string Priority { get; }
        string Facility { get; }
        string CorrelationId { get; }
        string TrapOid { get; }
        string Oid { get; }
        int DuplicateCount { get; }
        /// <summary>
        /// Duplicates is the only settable member and holds other rows of this same interface. It
        /// sits beside a read-only DuplicateCount and two methods that clear or insert the count.
        /// </summary>
        List<ILogDataRowViewModel> Duplicates { get; set;}

        void ClearDuplicateCount();
        void InsertDuplicateCount();
    }
}
