/*
 * Ties a Graph audit log monitor to its owning template log collection and connects the generic
 * base model to the concrete item type through three factory overrides. Filter and action id lists
 * are built by flattening the ids of every item in ItemModels. Reference checks, reference removal
 * and action id replacement go through the signInsModel, auditLogsModel and identityRiskModel
 * members instead. Parent is assigned only after the base constructor returns, so it is still null
 * while base(br) or base(model) runs.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class GraphAuditLogMonitorModel : GraphAuditLogBaseModel<GraphAuditLogMonitorItemModel>, IFilterAssignment, IActionAssignment
    {
        // NonSerialized because circular reference causes stack overflow
        [NonSerialized]
        public BaseTemplateLogCollectionModel Parent;

        private const byte VERSION_0 = 0x00;

        #region Constructors

        /// <summary>
        /// Leaves Parent null, so a caller using this constructor has to assign the public Parent
        /// field itself.
        /// </summary>
        public GraphAuditLogMonitorModel()
            : base()
        {
        }

        public GraphAuditLogMonitorModel(BaseTemplateLogCollectionModel parent)
            : base()
        {
            Parent = parent;
        }

        /// <summary>
        /// The base constructor reads all of the stream. No serialization override appears in this
        /// class, so it adds nothing to the binary form.
        /// </summary>
        public GraphAuditLogMonitorModel(BaseTemplateLogCollectionModel parent, BinaryReader br)
            : base(br)
        {
            Parent = parent;
        }

        /// <summary>
        /// Copies through base(model) but takes the given parent rather than model.Parent, so the
        /// copy can belong to a different collection.
        /// </summary>
        public GraphAuditLogMonitorModel(BaseTemplateLogCollectionModel parent, GraphAuditLogMonitorModel model)
            : base(model)
        {
            Parent = parent;
        }

        /// <summary>
        /// These three overrides let the base class create items of this monitor's item type: from
        /// a log type, from a stream, or as a copy of an existing item.
        /// </summary>
        protected override GraphAuditLogMonitorItemModel CreateItemModel(GraphAuditLogTypes type)
        {
            return new GraphAuditLogMonitorItemModel(type);
        }

        protected override GraphAuditLogMonitorItemModel CreateItemModel(BinaryReader br)
        {
            return new GraphAuditLogMonitorItemModel(br);
        }

        protected override GraphAuditLogMonitorItemModel CreateItemModel(GraphAuditLogMonitorItemModel model)
        {
            return new GraphAuditLogMonitorItemModel(model);
        }
        #endregion

        #region Methods

        #region IFilterAssignment Members
        /// <summary>
        /// Lazily yields each item's filter ids in item order. An id used by several items is
        /// yielded once for each use.
        /// </summary>
        public IEnumerable<uint> GetReferencedFilterIds()
        {
            foreach (GraphAuditLogMonitorItemModel itemModel in ItemModels)
                foreach (uint filterId in itemModel.GetReferencedFilterIds())
                    yield return filterId;
        }

        public void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            foreach (GraphAuditLogMonitorItemModel itemModel in ItemModels)
                itemModel.ReplaceReferencedFilterIds(kvps);
        }

        /// <summary>
        /// Stops at the first of the three sub-models that references the filter.
        /// </summary>
        public bool References(FilterModel model)
        {
            if (signInsModel.References(model))
                return true;

            if (auditLogsModel.References(model))
                return true;

            if (identityRiskModel.References(model))
                return true;

            return false;
        }

        /// <summary>
        /// Calls all three sub-models unconditionally, so each one drops its own references.
        /// </summary>
        public void RemoveReferences(FilterModel model)
        {
            signInsModel.RemoveReferences(model);
            auditLogsModel.RemoveReferences(model);
            identityRiskModel.RemoveReferences(model);
        }
        #endregion

        #region IActionAssignment Members
        public IEnumerable<uint> GetReferencedActionIds()
        {
            foreach (GraphAuditLogMonitorItemModel itemModel in ItemModels)
                foreach (uint id in itemModel.GetReferencedActionIds())
                    yield return id;
        }

        /// <summary>
        /// Replacement goes through the three sub-models, while GetReferencedActionIds above reads
        /// the ids from ItemModels.
        /// </summary>
        public void ReplaceReferencedActionIds(Dictionary<uint, ActionModel> kvps)
        {
            signInsModel.ReplaceReferencedActionIds(kvps);
            auditLogsModel.ReplaceReferencedActionIds(kvps);
            identityRiskModel.ReplaceReferencedActionIds(kvps);
        }

        public bool References(ActionModel model)
        {
            if (signInsModel.References(model))
                return true;

            if (auditLogsModel.References(model))
                return true;

            if (identityRiskModel.References(model))
                return true;

            return false;
        }

        public void RemoveReferences(ActionModel model)
        {
            signInsModel.RemoveReferences(model);
            auditLogsModel.RemoveReferences(model);
            identityRiskModel.RemoveReferences(model);
        }
        #endregion

        #endregion
    }
}
