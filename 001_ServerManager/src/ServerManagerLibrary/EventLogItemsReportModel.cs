/*
 * Wraps a collection of event-log report items and provides the three item factories that its
 * generic base class declares as overridable: one builds an item from a name and an
 * application-log flag, one reads it from a binary stream, and one copies an existing item. All
 * data handling and comparison beyond that is done by the base.
 */
using System;

namespace ServerManagerLibrary
{
    [Serializable]
    public class EventLogItemsReportModel : EventLogBaseModel<EventLogReportItemModel>
    {
        public EventLogItemsReportModel()
        {
        }
        public EventLogItemsReportModel(System.IO.BinaryReader br)
            : base(br)
        {
        }
        public EventLogItemsReportModel(EventLogItemsReportModel model)
            : 
            base(model)
            {
        }
        protected override EventLogReportItemModel CreateItemModel(string name, bool isApplicationLog)
        {
            return new EventLogReportItemModel(name, isApplicationLog);
        }

        protected override EventLogReportItemModel CreateItemModel(System.IO.BinaryReader br)
        {
            return new EventLogReportItemModel(br);
        }

        protected override EventLogReportItemModel CreateItemModel(EventLogReportItemModel model)
        {
            return new EventLogReportItemModel(model);
        }

        /// <summary>
        /// Two instances are equal only if the argument is also this type (or a subclass) and the
        /// base comparison succeeds.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is EventLogItemsReportModel && base.Equals(obj);
        }

        /// <summary>
        /// This override only delegates to the base, which keeps hashing consistent with the base
        /// part of Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
