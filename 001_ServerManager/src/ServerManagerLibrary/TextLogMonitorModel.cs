/*
 * Holds the text log monitor items of one template log collection and answers filter and action
 * reference questions by asking every item in turn. The factory overrides let the generic base
 * create its items by name, from a reader, or as copies. Each constructor except the parameterless
 * one records the owning collection in Parent.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class TextLogMonitorModel : FileSystemBaseModel<TextLogMonitorItemModel>, IFilterAssignment, IActionAssignment
    {
        /// <summary>
        /// Assigned in the constructor bodies, so it is still null while the base constructor reads
        /// from br or copies model.
        /// </summary>
        public BaseTemplateLogCollectionModel Parent { get; private set; }
        #region Constructor(s).

        public TextLogMonitorModel()
        {
        }

        public TextLogMonitorModel(BaseTemplateLogCollectionModel parent)
        {
            Parent = parent;
        }

        public TextLogMonitorModel(BaseTemplateLogCollectionModel parent, BinaryReader br)
            : base(br)
        {
            Parent = parent;
        }

        public TextLogMonitorModel(BaseTemplateLogCollectionModel parent, TextLogMonitorModel model)
            : base(model)
        {
            Parent = parent;
        }

        protected override TextLogMonitorItemModel CreateItemModel(string name)
        {
            return new TextLogMonitorItemModel(name);
        }

        protected override TextLogMonitorItemModel CreateItemModel(BinaryReader br)
        {
            return new TextLogMonitorItemModel(br);
        }

        protected override TextLogMonitorItemModel CreateItemModel(TextLogMonitorItemModel model)
        {
            return new TextLogMonitorItemModel(model);
        }
        #endregion Constructor(s).

        #region IFilterAssignment Members

        /// <summary>
        /// Concatenates each item's ids lazily, in item order, without removing duplicates.
        /// </summary>
        public IEnumerable<uint> GetReferencedFilterIds()
        {
            foreach (TextLogMonitorItemModel model in ItemModels)
                foreach (uint id in model.GetReferencedFilterIds())
                    yield return id;
        }

        public void ReplaceReferencedFilterIds(Dictionary<uint, FilterModel> kvps)
        {
            foreach (TextLogMonitorItemModel model in ItemModels)
                model.ReplaceReferencedFilterIds(kvps);
        }

        /// <summary>
        /// True as soon as any item references the filter; false for an empty collection.
        /// </summary>
        public bool References(FilterModel model)
        {
            foreach (TextLogMonitorItemModel itemModel in ItemModels)
                if (itemModel.References(model))
                    return true;
            return false;
        }

        /// <summary>
        /// Only items whose References returns true are asked to remove the filter.
        /// </summary>
        public void RemoveReferences(FilterModel model)
        {
            foreach (TextLogMonitorItemModel tlmiModel in ItemModels)
                if (tlmiModel.References(model))
                    tlmiModel.RemoveReferences(model);
        }
        #endregion IFilterAssignment Members

        #region IActionAssignment Members

        public IEnumerable<uint> GetReferencedActionIds()
        {
            foreach (TextLogMonitorItemModel model in ItemModels)
                foreach (uint id in model.GetReferencedActionIds())
                    yield return id;
        }

        public void ReplaceReferencedActionIds(Dictionary<uint, ActionModel> kvps)
        {
            foreach (TextLogMonitorItemModel model in ItemModels)
                model.ReplaceReferencedActionIds(kvps);
        }

        /// <summary>
        /// Stops at the first item that references the action.
        /// </summary>
        public bool References(ActionModel model)
        {
            foreach (TextLogMonitorItemModel itemModel in ItemModels)
                if (itemModel.References(model))
                    return true;
            return false;
        }

        /// <summary>
        /// Only items whose References returns true are asked to remove the action.
        /// </summary>
        public void RemoveReferences(ActionModel model)
        {
            foreach (TextLogMonitorItemModel tlmiModel in ItemModels)
                if (tlmiModel.References(model))
                    tlmiModel.RemoveReferences(model);
        }
        #endregion IActionAssignment Members
    }
}
