/*
 * Combines three audit-log sub-models (sign-ins, audit logs and identity risk) into one
 * consolidation model whose items are GraphAuditLogConsolidationItemModel instances, made by the
 * CreateItemModel overrides for new, stream-read and copied items. Every reference query and
 * update for templates, filters and actions is passed to the three sub-models in the fixed order
 * sign-ins, audit logs, identity risk. The query methods return true as soon as one sub-model
 * matches. The ID enumerations chain each sub-model's IDs without removing duplicates, so the same
 * filter or action ID can appear more than once.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class GraphAuditLogConsolidationModel : GraphAuditLogBaseModel<GraphAuditLogConsolidationItemModel>, IFilterAssignment, IAssignment<FilterModel>, IActionAssignment, IAssignment<ActionModel>, ITemplateReferencesModel
    {
        /**************************************************************/
        #region Constructors
        public GraphAuditLogConsolidationModel() { }
        /// <summary>
        /// Adds no state of its own, so reading from the stream is left to the base constructor.
        /// </summary>
        public GraphAuditLogConsolidationModel(BinaryReader br) : base(br) { }
        public GraphAuditLogConsolidationModel(GraphAuditLogConsolidationModel model) : base(model) { }
        #endregion

        /**************************************************************/
        #region Methods
        protected override GraphAuditLogConsolidationItemModel CreateItemModel(GraphAuditLogTypes type)
        {
            // Factory hook: a new item needs only its GraphAuditLogTypes value, and the two
            // overloads below cover stream and copy construction, so items made through these
            // hooks all have this concrete type.
            return new GraphAuditLogConsolidationItemModel(type);
        }

        protected override GraphAuditLogConsolidationItemModel CreateItemModel(BinaryReader br)
        {
            return new GraphAuditLogConsolidationItemModel(br);
        }

        protected override GraphAuditLogConsolidationItemModel CreateItemModel(GraphAuditLogConsolidationItemModel model)
        {
            return new GraphAuditLogConsolidationItemModel(model);
        }
        #endregion

        /**************************************************************/
        #region ITemplateReferencesModel Implementation
        public bool References(TemplateModel model)
        {
            // Stops at the first sub-model that references the template, so later sub-models are
            // not queried.
            if (signInsModel.References(model))
                return true;

            if (auditLogsModel.References(model))
                return true;

            if (identityRiskModel.References(model))
                return true;

            return false;
        }

        public void RemoveReferences(TemplateModel model)
        {
            // All three sub-models are called unconditionally, because removal has no early exit
            // the way References does.
            signInsModel.RemoveReferences(model);
            auditLogsModel.RemoveReferences(model);
            identityRiskModel.RemoveReferences(model);
        }
        #endregion

        /**************************************************************/
        #region IFilterAssignment Implementation
        public IEnumerable<uint> GetReferencedFilterIds()
        {
            // Lazy iterator: each sub-model is enumerated only as the caller advances. An ID used
            // by two sub-models is yielded twice; for example, filter 5 used by sign-ins and
            // identity risk gives 5, 5.
            foreach (uint id in signInsModel.GetReferencedFilterIds())
                yield return id;

            foreach (uint id in auditLogsModel.GetReferencedFilterIds())
                yield return id;

            foreach (uint id in identityRiskModel.GetReferencedFilterIds())
                yield return id;
        }

        /// <summary>
        /// kvps maps old filter IDs to their replacement FilterModel, and the same map goes to each
        /// sub-model so that all three remap in the same way.
        /// </summary>
        public void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            signInsModel.ReplaceReferencedFilterIds(kvps);
            auditLogsModel.ReplaceReferencedFilterIds(kvps);
            identityRiskModel.ReplaceReferencedFilterIds(kvps);
        }

        /// <summary>
        /// Uses the same first-match rule as the template check: the result is true if any
        /// sub-model uses the filter.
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
        /// Each sub-model drops its own uses of the filter, and the combined model keeps no filter
        /// state of its own.
        /// </summary>
        public void RemoveReferences(FilterModel model)
        {
            signInsModel.RemoveReferences(model);
            auditLogsModel.RemoveReferences(model);
            identityRiskModel.RemoveReferences(model);
        }
        #endregion

        /**************************************************************/
        #region IActionAssignment Implementation
        public IEnumerable<uint> GetReferencedActionIds()
        {
            // Action IDs are gathered the same way as filter IDs, in sign-ins, audit-logs,
            // identity-risk order, with duplicates kept.
            foreach (uint id in signInsModel.GetReferencedActionIds())
                yield return id;

            foreach (uint id in auditLogsModel.GetReferencedActionIds())
                yield return id;

            foreach (uint id in identityRiskModel.GetReferencedActionIds())
                yield return id;
        }

        /// <summary>
        /// Each sub-model receives the same map from old action IDs to their ActionModel
        /// replacements.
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
    }
}
