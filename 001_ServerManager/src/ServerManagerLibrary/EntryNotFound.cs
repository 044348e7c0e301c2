/*
 * Placeholder entry for a missing log entry: the not-found text serves as message and summary,
 * there is no log, and the time is the current time.
 */
using System;
namespace ServerManagerLibrary
{
    public class EntryNotFound : BaseEntry
    {
        public override string Message => Resources.LOG_ENTRY_NOT_FOUND;
        public override string Log => null;
        public override DateTime DateTime => DateTime.Now;
        public override string SummaryMessage => Message;
    }
}
