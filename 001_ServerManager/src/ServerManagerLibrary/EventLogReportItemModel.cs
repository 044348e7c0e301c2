/*
 * Serializable event log item model that only forwards its name-and-flag, copy and BinaryReader
 * constructors to EventLogBaseItemModel and adds no state of its own.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class EventLogReportItemModel : EventLogBaseItemModel
    {
        public EventLogReportItemModel(string name, bool isApplicationLog)
            : base(name, isApplicationLog)
        {
        }

        public EventLogReportItemModel(EventLogReportItemModel model)
            : base(model)
        {
        }

        public EventLogReportItemModel(BinaryReader br)
            : base(br)
        {
        }
    }
}
