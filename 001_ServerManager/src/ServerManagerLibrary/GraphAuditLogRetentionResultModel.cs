/*
 * Marks a key-based result as a graph audit log retention item and leaves all data handling,
 * stream reading and copying to BaseKeyResultModel.
 */
using System.IO;

namespace ServerManagerLibrary
{
    public class GraphAuditLogRetentionResultModel : BaseKeyResultModel
    {
        public override ResultTypes ResultType
        {
            get { return ResultTypes.GraphAuditLogRetentionItem; }
        }

        public GraphAuditLogRetentionResultModel()
        {
        }

        public GraphAuditLogRetentionResultModel(string log) : base(log) { }

        public GraphAuditLogRetentionResultModel(BinaryReader br) : base(br) { }

        public GraphAuditLogRetentionResultModel(GraphAuditLogRetentionResultModel model) : base(model) { }

        /// <summary>
        /// Uses the copy constructor, so callers holding a ResultModel get a
        /// GraphAuditLogRetentionResultModel back.
        /// </summary>
        public override ResultModel CreateCopy()
        {
            return new GraphAuditLogRetentionResultModel(this);
        }
    }
}
