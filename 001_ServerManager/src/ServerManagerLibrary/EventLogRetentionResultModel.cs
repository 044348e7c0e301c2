/*
 * Tags a key-based result as an event log retention item; building it, reading it from a binary
 * stream and copying it are all passed straight to BaseKeyResultModel.
 */
using System.IO;

namespace ServerManagerLibrary
{
    public class EventLogRetentionResultModel : BaseKeyResultModel
    {
        public override ResultTypes ResultType
        {
            get { return ResultTypes.EventLogRetentionItem; }
        }

        public EventLogRetentionResultModel()
        {
        }

        public EventLogRetentionResultModel(string log) : base(log) { }

        public EventLogRetentionResultModel(BinaryReader br) : base(br) { }

        public EventLogRetentionResultModel(EventLogRetentionResultModel model) : base(model) { }

        /// <summary>
        /// Uses the copy constructor, so the copy keeps this concrete type even when the caller
        /// only holds a ResultModel.
        /// </summary>
        public override ResultModel CreateCopy()
        {
            return new EventLogRetentionResultModel(this);
        }

    }
}
